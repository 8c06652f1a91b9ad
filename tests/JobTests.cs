/*
 * Drives the gift code, rename, driver info, free coin, car sale and garage screens through typed
 * scene commands, then checks both the printed dumps and the values saved in LocalDB. Each case
 * starts as a fresh install, so any gold, stars or VIP level a test needs is set with pref
 * commands before the screen is shown. Wait commands move scene time forward to test locks,
 * countdowns and tweens. The CircleQueue cases use the buffer directly, with no scene.
 */
using Xunit;

public class JobTests : PlayerTest
{
    [Fact]
    public void AGiftCodeGrantsItsCoins()
    {
        // Confirm is clicked twice, yet gold ends at 2000 rather than 4000, because the second
        // click is refused while the button is locked.
        string shown = play("show CDKeyDlg", "type CDKeyDlg RACE2026", "click CDKeyDlg Confirm", "click CDKeyDlg Confirm");
        Assert.Equal(2000, LocalDB.gold);
        Assert.Contains("Toast: Get 2000 Coins", shown);
        Assert.Contains("Confirm can't be clicked now", shown);
        // Waiting 1.1 seconds lifts the lock; the dump comes after Btn-Close, so the dialog reads
        // inactive while its Confirm already reads interactable again.
        shown = play("wait 1.1", "click CDKeyDlg FaceBook", "click CDKeyDlg Btn-Close", "dump CDKeyDlg");
        Assert.Contains("OpenURL https://fanpage.example/racing-game/", shown);
        Assert.Contains("CDKeyDlg [inactive]", shown);
        Assert.Contains("Confirm [active] interactable=True", shown);
    }

    [Fact]
    public void ChangeNameStoresTheName()
    {
        // A name with non-Latin letters and a digit is accepted; submitting closes the dialog and
        // empties its input field.
        string shown = play("show ChangeNameDlg", "type ChangeNameDlg 车手7", "click ChangeNameDlg Submit", "dump ChangeNameDlg");
        Assert.Equal("车手7", LocalDB.getDriverName());
        Assert.Contains("ChangeNameDlg [inactive]", shown);
        Assert.Contains("InputField [active] text=\"\"", shown);
    }

    [Fact]
    public void DriverInfoShowsTheCountsAndClosesAfterItsTween()
    {
        // The two star prefs total 3 + 2 = 5, shown as Stars 5/36; with vipLv 0, Btn-ChangeName
        // saves the typed name and Btn-Rank only posts ShowRankDlg.
        string shown = play("pref star0_0 3", "pref star1_2 2", "pref car3 1", "pref vipLv 0", "show DriverInfo",
            "type DriverInfo Speedy", "click DriverInfo Btn-ChangeName", "click DriverInfo Btn-Rank", "dump DriverInfo");
        foreach (string line in new[] { "DriverInfo [active] state=DriverInfoOpen", "Career [active] text=\"2/12\"", "Stars [active] text=\"5/36\"",
            "Cars [active] text=\"2/5\"", "Achievements [active] text=\"1/4\"", "Driver [active] text=\"Speedy\"", "msg ShowRankDlg" })
        {
            Assert.Contains(line, shown);
        }
        Assert.Equal("Speedy", LocalDB.getDriverName());
        // The close tween is still running 0.4 seconds after hide and has finished by 0.6, when
        // the dialog is inactive.
        Assert.Contains("DriverInfo [active] state=DriverInfoClose", play("hide DriverInfo", "wait 0.4", "dump DriverInfo"));
        Assert.Contains("DriverInfo [inactive]", play("wait 0.2", "dump DriverInfo"));
    }

    [Fact]
    public void AVideoGrantsCoinsAndRestartsTheCountdown()
    {
        // One video adds 300 gold and counts one claim; on reopening, the countdown reads 00:09:5x
        // one second in, which means a ten-minute wait.
        string shown = play("show FreeCoinDlg", "click FreeCoinDlg Watch", "show FreeCoinDlg", "wait 1", "dump FreeCoinDlg");
        Assert.Equal(300, LocalDB.gold);
        Assert.Equal(1, LocalDB.freeCoinCount);
        Assert.Contains("Watch [active] interactable=False", shown);
        Assert.Contains("Time [active] text=\"00:09:5", shown);
        // After 600 more seconds the countdown has run out and Watch is enabled again.
        Assert.Contains("Watch [active] interactable=True", play("wait 600", "dump FreeCoinDlg"));
    }

    [Fact]
    public void ACarBoughtWithCoinsIsUnlocked()
    {
        // 5000 gold minus the 3000 price leaves 2000; the played lines must post ShowGarage twice
        // in total.
        string shown = play("pref gold 5000", "show CarSaleDlg SelectMatch 1", "dump CarSaleDlg", "click CarSaleDlg OnlyCar", "click CarSaleDlg Btn-NotBuy");
        Assert.Contains("PriceAfter [active] text=\"3000\"", shown);
        Assert.Equal(2000, LocalDB.gold);
        Assert.True(LocalDB.isCarUnlocked(1));
        Assert.Equal(2, count(shown, "msg ShowGarage"));
    }

    [Fact]
    public void TheCarIsCentredOnItsAxis()
    {
        string shown = play("wait 0.02", "dump Garage");
        // After one short frame the car sits at (-0.2, 0, -0.5), while CenterAxis stays at the
        // origin.
        Assert.Contains("Car [active] pos=(-0.20, 0.00, -0.50)", shown);
        Assert.Contains("CenterAxis [active] pos=(0.00, 0.00, 0.00)", shown);
    }

    [Fact]
    public void TheLightRayFacesTheCameraAndFadesAwayFromItsBeam()
    {
        Assert.Contains("LightRay [active] pos=(-0.20, 0.50, 1.50) fwd=(0.20, 0.98, 0.00) alpha=0.81", play("wait 0.02", "dump Garage"));
        // With the camera at (10, 0.5, 1.5) the ray points along x and fades out fully; the regex
        // accepts -0.00 because a tiny negative component prints with a minus sign.
        Assert.Matches(@"LightRay .* fwd=\(1\.00, -?0\.00, -?0\.00\) alpha=0\.00", play("camera 10 0.5 1.5", "wait 0.02", "dump Garage"));
    }
}

public class CircleQueueTests
{
    [Fact]
    public void ItemsLeaveInTheOrderPushed()
    {
        // The indexer counts from the oldest item, so queue[1] is the second push.
        CircleQueue<int> queue = new CircleQueue<int>(3);
        queue.Push(1);
        queue.Push(2);
        Assert.Equal(2, queue.Count);
        Assert.Equal(2, queue[1]);
        Assert.True(queue.Pop(out int first));
        Assert.Equal(1, first);
        Assert.Equal(2, queue.Pop());
        // Pop(out) returns false once the queue is empty.
        Assert.False(queue.Pop(out _));
        // Every slot is expected to read 0, so popped slots are reset to the default value.
        Assert.Equal("CircleQueue`1[System.Int32]{ 0, 0, 0 }", queue.ToString());
    }

    [Fact]
    public void PushingPastCapacityKeepsTheNewestInOrder()
    {
        CircleQueue<int> queue = new CircleQueue<int>(3);
        // Five pushes into three slots drop the two oldest, 1 and 2, which leaves 3 at the front
        // and 5 at the tail.
        for (int i = 1; i <= 5; ++i)
        {
            queue.Push(i);
        }
        Assert.Equal(3, queue.Count);
        Assert.Equal(new[] { 3, 4, 5 }, new[] { queue[0], queue[1], queue[2] });
        Assert.Equal(3, queue.FrontValue);
        Assert.Equal(5, queue.TailValue);
    }
}
