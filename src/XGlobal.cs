/*
 * Game-wide state and reward actions on one MonoBehaviour, reached through the static instance
 * that Awake sets. Awake also hooks the two dialog-hiding messages to the dialog fields, so those
 * fields must be set before the object first turns active. A reward is added to LocalDB, then a
 * toast and an UpdateNums message follow. A car purchase goes through Billing and unlocks the sale
 * car only when paid.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using XUtils;

public class XGlobal : MonoBehaviour
{
    public class VipSet
    {
        // Added to 1 to scale a car's price, so a discount is negative.
        public float carBuyOff;
    }

    const int freeGoldReward = 300;

    public static XGlobal instance;
    public static int curBigLv;
    public static int curCompleteAchieveCount;

    public CDKeyDlg cdKeyDlg;
    public FreeCoinDlg freeCoinDlg;
    // curBigLv and curCfgMatch are set by the level screen.
    public XGameConfigs.Match curCfgMatch;

    public VipSet[] vipSet =
    {
        new VipSet { carBuyOff = -0.125f },
        new VipSet { carBuyOff = -0.25f },
        new VipSet { carBuyOff = -0.5f },
    };

    void Awake()
    {
        instance = this;
        // The lambdas read cdKeyDlg and freeCoinDlg when the message arrives, not now.
        MsgFacade.addListener(MsgFacade.MsgType.HideCDKeyDlg, param => cdKeyDlg.hide());
        MsgFacade.addListener(MsgFacade.MsgType.HideFreeCoinDlg, param => freeCoinDlg.hide());
    }

    // Only digits, English letters and Chinese characters.
    public static bool IsNumAndEnCh(string str) => Regex.IsMatch(str, @"^[0-9a-zA-Z\u4e00-\u9fa5]+$");

    public static void getCDKeyReward(string code)
    {
        // Only a positive count pays out; 0 or less just toasts an error.
        int coins = GiftCodeServer.redeem(code);
        if (coins > 0)
        {
            LocalDB.updateGold(coins);
            Facade.Instance.Toast("Get " + coins + " Coins", true);
            MsgFacade.sendMsg(MsgFacade.MsgType.UpdateNums);
        }
        else
        {
            Facade.Instance.Toast("Invalid code!");
        }
    }

    public static void submitDriverName(string name) => LocalDB.setDriverName(name);

    // The claim also restarts FreeCoinDlg's countdown.
    public static void getFreeGold()
    {
        RewardedVideo.show(() =>
        {
            LocalDB.updateGold(freeGoldReward);
            ++LocalDB.freeCoinCount;
            // ToLocalTime treats the unspecified 1970 date as UTC and moves it to local time, and
            // the integer division drops the part below one second.
            LocalDB.setFreeCoinStartTime((System.DateTime.Now.Ticks - new System.DateTime(1970, 1, 1).ToLocalTime().Ticks) / System.TimeSpan.TicksPerSecond);
            Facade.Instance.Toast("Get " + freeGoldReward + " Coins", true);
            MsgFacade.sendMsg(MsgFacade.MsgType.UpdateNums);
        });
    }

    // Billing ids 15–18 sell the sale cars of match levels 0–3.
    public static void DoBilling(int billingId)
    {
        Billing.pay(billingId, paid =>
        {
            if (paid)
            {
                // For example, id 17 unlocks matchLevels[2].saleCarIdx; when unpaid, nothing
                // changes.
                LocalDB.updateCarUnlocked(XGameConfigs.instance.matchLevels[billingId - 15].saleCarIdx, true);
            }
        });
    }

    // Counts the achievements whose needed stars the player's stars reach.
    public void checkMissionProgress()
    {
        int stars = 0;
        XGameConfigs.MatchLevel[] levels = XGameConfigs.instance.matchLevels;
        for (int i = 0; i < levels.Length; ++i)
        {
            for (int j = 0; j < levels[i].matches.Length; ++j)
            {
                stars += LocalDB.getSubLevelStar(i, j);
            }
        }
        // Reset before recounting, so repeated calls don't add up. For example, 7 stars against
        // needStar values 5 and 10 give a count of 1.
        curCompleteAchieveCount = 0;
        foreach (XGameConfigs.Achievement achievement in XGameConfigs.instance.achievements)
        {
            if (stars >= achievement.needStar)
            {
                ++curCompleteAchieveCount;
            }
        }
    }
}
