/*
 * Shows a car sale offer in one of three panels and handles buying it. updateContent picks the
 * panel from where the dialog was opened, fills in the prices, and stores the car in curCarIdx and
 * the amount to charge in carPriceNum; commonClick then uses both. Coin and diamond offers go
 * through doBuy, which spends the local balance and unlocks the car on success. The level offer is
 * passed to XGlobal.DoBilling after a short delay. Every path except a failed purchase returns to
 * the garage.
 */
using UnityEngine;
using UnityEngine.UI;
using XUtils;

public class CarSaleDlg : BaseUI
{
	public enum CarSaleFrom
	{
		SelectMatch,
		TestDrive,
		LastLevel,
	}

	public Transform onlyCarPanel;
	public Transform testDrivePanel;
	public Transform levelCarPanel;

	/// <summary>
	/// This is the amount doBuy charges. It is -1 for the level offer, which never goes through
	/// doBuy.
	/// </summary>
	int carPriceNum = -1;

	int curCarIdx;

	public override void show(System.Action showCompleteEvent = null)
	{
		base.show(showCompleteEvent);
	}

	/// <summary>
	/// All panels are hidden first so only the one for from is shown. The carIdx argument is used
	/// only for SelectMatch; the other cases read the car from config.
	/// </summary>
	public void updateContent(CarSaleFrom from, int carIdx = 0)
	{
		onlyCarPanel.gameObject.SetActive(false);
		testDrivePanel.gameObject.SetActive(false);
		levelCarPanel.gameObject.SetActive(false);
		float off = 0f;
		// A negative vipLv applies no factor. Otherwise the level's carBuyOff scales the price by
		// (1 + off), truncated to int, so 1000 with off 0.1 gives 1100.
		if (LocalDB.vipLv >= 0)
		{
			off = XGlobal.instance.vipSet[LocalDB.vipLv].carBuyOff;
		}
		switch (from)
		{
			case CarSaleFrom.LastLevel:
                {
                    carIdx = XGameConfigs.instance.matchLevels[XGlobal.curBigLv].saleCarIdx;
                    carPriceNum = -1;

                    levelCarPanel.gameObject.SetActive(true);
                    levelCarPanel.Find("PriceBefore").GetComponent<Text>().text = XGameConfigs.instance.matchLevels[XGlobal.curBigLv].saleCarOldPrice.ToString();
                    levelCarPanel.Find("PriceAfter").GetComponent<Text>().text = XGameConfigs.instance.matchLevels[XGlobal.curBigLv].saleCarNewPrice.ToString();

                    break;
                }
			case CarSaleFrom.SelectMatch:
				{
					carPriceNum = (int)(XGameConfigs.instance.cars[carIdx].unlockPrice.price * (1f + off));

					onlyCarPanel.gameObject.SetActive(true);
					if (XGameConfigs.instance.cars[carIdx].unlockPrice.priceType == XGameConfigs.PriceType.Diamond)
					{
						onlyCarPanel.Find("IconDiamond").gameObject.SetActive(true);
						onlyCarPanel.Find("IconGold").gameObject.SetActive(false);
					}
					else
					{
						onlyCarPanel.Find("IconDiamond").gameObject.SetActive(false);
						onlyCarPanel.Find("IconGold").gameObject.SetActive(true);
					}
					onlyCarPanel.Find("PriceAfter").GetComponent<Text>().text = carPriceNum.ToString();
					break;
				}
			case CarSaleFrom.TestDrive:
				{
					carIdx = XGlobal.instance.curCfgMatch.needCarIdx;
					carPriceNum = (int)(XGameConfigs.instance.cars[carIdx].unlockPrice.price * (1f + off));

					testDrivePanel.gameObject.SetActive(true);
					if (XGameConfigs.instance.cars[carIdx].unlockPrice.priceType == XGameConfigs.PriceType.Diamond)
					{
						testDrivePanel.Find("IconDiamond").gameObject.SetActive(true);
						testDrivePanel.Find("IconGold").gameObject.SetActive(false);
					}
					else
					{
						testDrivePanel.Find("IconDiamond").gameObject.SetActive(false);
						testDrivePanel.Find("IconGold").gameObject.SetActive(true);
					}
					testDrivePanel.Find("PriceBefore").GetComponent<Text>().text = carPriceNum.ToString();
                    // The test-drive price is 80% of the VIP-adjusted price, which is first shown
                    // as the old price. For example, 1100 becomes 880.
                    carPriceNum = (int)(carPriceNum * 0.8f);
					testDrivePanel.Find("PriceAfter").GetComponent<Text>().text = carPriceNum.ToString();

					break;
				}
		}
		// Saved for commonClick, which buys or bills this car.
		curCarIdx = carIdx;
	}

	/// <summary>
	/// CQB prices are paid from gold and Diamond prices from diamonds. Each is checked and deducted
	/// as the truncated int price before buySuccess runs. Too small a balance opens the shop and
	/// then runs buyFailed; any other price type only runs buyFailed.
	/// </summary>
	void doBuy(XGameConfigs.PriceType priceType, float price, System.Action buySuccess, System.Action buyFailed)
	{
		bool accept = false;
		if (priceType == XGameConfigs.PriceType.CQB)
		{
			if (LocalDB.gold >= (int)price)
			{
				accept = true;
				LocalDB.updateGold(-(int)price);
			}
			else
			{
				MsgFacade.sendMsg(MsgFacade.MsgType.ShowShopDlg);
			}
		}
		else if (priceType == XGameConfigs.PriceType.Diamond)
		{
			if (LocalDB.diamond >= (int)price)
			{
				accept = true;
				LocalDB.updateDiamond(-(int)price);
			}
			else
			{
				MsgFacade.sendMsg(MsgFacade.MsgType.ShowShopDlg);
			}
		}
		if (accept)
		{
			if (buySuccess != null)
				buySuccess();
		}
		else
		{
			if (buyFailed != null)
				buyFailed();
		}
	}

	public void commonClick(GameObject btn)
	{
		switch (btn.name)
		{
			case "Btn-NotBuy":
				MsgFacade.sendMsg(MsgFacade.MsgType.ShowGarage);
				break;
			case "OnlyCar":
			case "TestCar":
				{
					// The price type comes from config and the amount from carPriceNum. The car is
					// unlocked only after the balance has been charged.
					doBuy(XGameConfigs.instance.cars[curCarIdx].unlockPrice.priceType, carPriceNum, () =>
					{
						LocalDB.updateCarUnlocked(curCarIdx, true);
						MsgFacade.sendMsg(MsgFacade.MsgType.ShowGarage);
					}, null);
					break;
				}
			case "LevelCar":
                {
                    // The car is matched in order against the sale cars of match levels 0 to 3.
                    // The first match picks the billing argument, and no match means no billing.
                    // The garage message below is sent at once, before this delayed callback runs.
                    DelayInvoke.delayDo(() =>
                    {
                        if (curCarIdx == XGameConfigs.instance.matchLevels[0].saleCarIdx)
                        {
                            XGlobal.DoBilling(15);
                        }
                        else if (curCarIdx == XGameConfigs.instance.matchLevels[1].saleCarIdx)
                        {
                            XGlobal.DoBilling(16);
                        }
                        else if (curCarIdx == XGameConfigs.instance.matchLevels[2].saleCarIdx)
                        {
                            XGlobal.DoBilling(17);
                        }
                        else if (curCarIdx == XGameConfigs.instance.matchLevels[3].saleCarIdx)
                        {
                            XGlobal.DoBilling(18);
                        }
                    }, 0.2f);
                    MsgFacade.sendMsg(MsgFacade.MsgType.ShowGarage);

                    break;
                }
		}
	}
}
