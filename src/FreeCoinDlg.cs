/*
 * Free-coin popup with a timed reward button and a one-time reward for visiting the fan page.
 * Unless freeCoinCount has reached 5, which keeps the button disabled, show works out how much
 * remains of a 600-second wait since the stored start time. While counting, Update lowers
 * remainTime and refreshes the countdown text until updateFreeCoinState switches the button to
 * ready.
 */
using UnityEngine;
using UnityEngine.UI;
using XUtils;

public class FreeCoinDlg : BasePopupUI
{
    public Button freeCoinBtn;

    private float remainTime;
    private bool counting;

    Text countDownTxt;
    GameObject btnTxtObj;

	void Update()
	{
        if (counting)
        {
            remainTime -= Time.deltaTime;
            // convertToHourTime is given the remaining time in milliseconds.
            countDownTxt.text = XUtils.Tools.convertToHourTime((int)(remainTime * 1000));
            if (remainTime < 0.01f)
            {
                updateFreeCoinState(true);
            }
        }
	}

	public override void show(System.Action showCompleteEvent = null)
	{
        if (isShow)
            return;

		base.show(showCompleteEvent);

        // Child lookups are done once, on the first show.
        if (countDownTxt == null)
        {
            countDownTxt = freeCoinBtn.transform.Find("Time").GetComponent<Text>();
            btnTxtObj = freeCoinBtn.transform.Find("Text").gameObject;
        }

        // The image is shown when the fan-page reward is no longer available.
        trans.Find("Like/Image").gameObject.SetActive(!LocalDB.hasFaceBookReward());

        if (LocalDB.freeCoinCount >= 5)
        {
            counting = false;
            countDownTxt.gameObject.SetActive(false);
            btnTxtObj.SetActive(true);
            freeCoinBtn.interactable = false;
        }
        else
        {
            // Whole seconds since the local-time epoch, less the stored start time.
            float interval = (System.DateTime.Now.Ticks - new System.DateTime(1970, 1, 1).ToLocalTime().Ticks) / System.TimeSpan.TicksPerSecond -
                LocalDB.getFreeCoinStartTime();
            // For example, 250 seconds since the start time leaves remainTime at 350 and starts
            // the countdown; 600 or more makes the button ready at once.
            remainTime = 600f - interval;
            if (remainTime > 0)
            {
                updateFreeCoinState(false);
            }
            else
            {
                updateFreeCoinState(true);
            }
        }
	}

    public override void ShowAnimationEnd()
    {
        base.ShowAnimationEnd();
    }
    
    public override void hide(System.Action hideCompleteEvent = null)
    {
        if (!isShow)
        {
            return;
        }
        base.hide(hideCompleteEvent);
    }

    public override void HideAnimationEnd()
    {
        base.HideAnimationEnd();
    }

    public void commonClick(GameObject btn)
    {
        switch (btn.name)
        {
            case "Btn-Close":
                {
                    MsgFacade.sendMsg(MsgFacade.MsgType.HideFreeCoinDlg);
                    break;
                }
            case "Like":
                {
                    Application.OpenURL("https://fanpage.example/racing-game/");

                    // The flag is cleared before the delayed grant, so clicks during the delay
                    // give no extra coins. After the delay, 1000 gold is added, the numbers
                    // refresh and the image is shown, with trans checked in case the popup is
                    // gone.
                    if (LocalDB.hasFaceBookReward())
                    {
                        LocalDB.updateFaceBookReward(false);
                        DelayInvoke.delayDo(() => {
                            LocalDB.updateGold(1000);
                            Facade.Instance.Toast("Get 1000 Coins", true);
                            MsgFacade.sendMsg(MsgFacade.MsgType.UpdateNums);

                            if (trans != null)
                            {
                                trans.Find("Like/Image").gameObject.SetActive(true);
                            }
                        }, 2);
                    }

                    break;
                }
            case "Watch":
                {
                    // Disabled first so a second click cannot call getFreeGold again before the
                    // dialog hides.
                    freeCoinBtn.interactable = false;
                    MsgFacade.sendMsg(MsgFacade.MsgType.HideFreeCoinDlg);
                    XGlobal.getFreeGold();

                    break;
                }
        }
    }

    /// <summary>
    /// true means the reward is ready: counting stops, and the button is clickable and shows its
    /// label. false hides the label and shows the running countdown.
    /// </summary>
    void updateFreeCoinState(bool state)
    {
        counting = !state;
        freeCoinBtn.interactable = state;
        countDownTxt.gameObject.SetActive(!state);
        btnTxtObj.SetActive(state);
    }
}
