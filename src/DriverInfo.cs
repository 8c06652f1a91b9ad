/*
 * Driver profile popup that shows current/total counts for matches, stars, cars and achievements,
 * plus the driver name. Match and star counts are tallied once in Awake; car and achievement
 * counts are redone on each show. show and hide both stop tweens on trans first. hide plays a
 * close animation and waits on a timer tween before the base hide. Changing the name needs a VIP
 * level; otherwise the VIP shop tab opens.
 */
using UnityEngine;
using UnityEngine.UI;
using XUtils;

public class DriverInfo : BasePopupUI
{
    public InputField inputTxt;
    public Text careerTxt;
    public Text starTxt;
    public Text carTxt;
    public Text achieveTxt;
    public Text driverTxt;

    int curMatch = 0;
    int totalMatch = 0;
    int curStar = 0;
    int totalStar = 0;
    int curCar = 0;
    int totalCar = 0;
    int curAchieve = 0;
    int totalAchieve = 0;

    /// <summary>
    /// Each match counts as three possible stars, and a match counts as played when it has at least
    /// one star. These counters are only set here, so they reflect the saved stars at Awake time.
    /// </summary>
    void Awake()
    {
        XGameConfigs.Match[] matches = null;
        int matchStar = 0;
        for (int i = XGameConfigs.instance.matchLevels.Length - 1; i >= 0; --i)
        {
            matches = XGameConfigs.instance.matchLevels[i].matches;
            for (int j = matches.Length - 1; j >= 0; --j)
            {
                ++totalMatch;
                totalStar += 3;

                matchStar = LocalDB.getSubLevelStar(i, j);
                curStar += matchStar;
                if (matchStar > 0)
                {
                    ++curMatch;
                }
            }
        }
    }

    public override void show(System.Action showCompleteEvent = null)
    {
        if (isShow)
        {
            return;
        }
        base.show(showCompleteEvent);

        // Stops any tween on trans, such as the timer started by hide.
        Go.killAllTweensWithTarget(trans);

        trans.GetComponent<Animator>().Play("DriverInfoOpen");


        curCar = 0;
        totalCar = XGameConfigs.instance.cars.Count;
        for (int i = 0; i < totalCar; ++i)
        {
            if (LocalDB.isCarUnlocked(i))
            {
                ++curCar;
            }
        }

        // Called before curCompleteAchieveCount is read, so any count it updates is shown.
        XGlobal.instance.checkMissionProgress();
        curAchieve = XGlobal.curCompleteAchieveCount;
        totalAchieve = XGameConfigs.instance.achievements.Length;

        careerTxt.text = curMatch + "/" + totalMatch;
        starTxt.text = curStar + "/" + totalStar;
        carTxt.text = curCar + "/" + totalCar;
        achieveTxt.text = curAchieve + "/" + totalAchieve;

        driverTxt.text = LocalDB.getDriverName();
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

        Go.killAllTweensWithTarget(trans);

        trans.GetComponent<Animator>().Play("DriverInfoClose");

        // An empty 0.5 tween acts as a timer, so base.hide runs only after the close animation has
        // had time to play.
        Go.to(trans, 0.5f, new GoTweenConfig()).setOnCompleteHandler(c => {
            base.hide(hideCompleteEvent);
        });

        
    }

    public override void HideAnimationEnd()
    {
        base.HideAnimationEnd();
    }

    public void commonClick(GameObject btn)
    {
        switch (btn.name)
        {
            case "Btn-ChangeName":
                {
                    if (LocalDB.vipLv < 0)//change name for free required vip
                    {
                        MsgFacade.sendMsg(MsgFacade.MsgType.ShowShopDlg, ShopDlg.ShopTabState.Vip);
                    }
                    else
                    {
                        // With a VIP level, the trimmed input is used. Blank input leaves the name
                        // unchanged, but the field is still cleared.
                        string inputStr = inputTxt.text.Trim();
                        if (inputStr.Length > 0)
                        {
                            driverTxt.text = inputStr;
                            XGlobal.submitDriverName(inputStr);
                        }
                        inputTxt.text = string.Empty;
                    }
                    break;
                }
            case "Btn-Rank":
                {
                    MsgFacade.sendMsg(MsgFacade.MsgType.ShowRankDlg);
                    break;
                }
        }
    }
}
