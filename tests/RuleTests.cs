/*
 * Covers the refusal paths and price rules behind the same screens: bad or reused input, too
 * little currency, VIP and test-drive discounts, real-money billing and claim limits. Each case
 * starts from a fresh install, so gold is zero, the name is Driver and no car is unlocked until a
 * pref or match command changes that.
 */
using Xunit;

public class RuleTests : PlayerTest
{
    [Fact]
    public void EmptyOrInvalidTextIsRefused()
    {
        // Four refusals come from an empty code, a code ending in a space, an empty name and a
        // name with '!'. The toast count must be exactly 4, nothing is saved, Confirm stays
        // clickable and the name dialog stays open.
        string shown = play("show CDKeyDlg", "click CDKeyDlg Confirm", "type CDKeyDlg PITSTOP ", "click CDKeyDlg Confirm", "dump CDKeyDlg",
            "show ChangeNameDlg", "click ChangeNameDlg Submit", "type ChangeNameDlg Bob!", "click ChangeNameDlg Submit", "dump ChangeNameDlg");
        Assert.Equal(4, count(shown, "Toast: Invalid input!"));
        Assert.Contains("Confirm [active] interactable=True", shown);
        Assert.Contains("ChangeNameDlg [active]", shown);
        Assert.Equal(0, LocalDB.gold);
        Assert.Equal("Driver", LocalDB.getDriverName());
    }

    [Fact]
    public void UnknownAndUsedCodesAreRefused()
    {
        // NOSUCHCODE is rejected and NEWDRIVER grants 500. After the 1.1 second lock, using
        // NEWDRIVER again is rejected, which gives two toasts and 500 gold.
        string shown = play("show CDKeyDlg", "type CDKeyDlg NOSUCHCODE", "click CDKeyDlg Confirm", "wait 1.1",
            "type CDKeyDlg NEWDRIVER", "click CDKeyDlg Confirm", "wait 1.1", "click CDKeyDlg Confirm");
        Assert.Equal(2, count(shown, "Toast: Invalid code!"));
        Assert.Equal(500, LocalDB.gold);
    }

    [Fact]
    public void ACarIsPaidInItsOwnCurrencyOrTheShopOpens()
    {
        // 2999 gold is one short of the 3000 price, so the shop opens and the car stays locked.
        string shown = play("pref gold 2999", "show CarSaleDlg SelectMatch 1", "click CarSaleDlg OnlyCar");
        Assert.Contains("msg ShowShopDlg", shown);
        Assert.False(LocalDB.isCarUnlocked(1));
        // The car for match 3 is priced in diamonds: 100 - 40 = 60 is spent and gold is untouched.
        shown = play("pref diamond 100", "show CarSaleDlg SelectMatch 3", "dump CarSaleDlg", "click CarSaleDlg OnlyCar");
        Assert.Contains("IconDiamond [active]", shown);
        Assert.Equal(40, LocalDB.diamond);
        Assert.Equal(2999, LocalDB.gold);
        Assert.True(LocalDB.isCarUnlocked(3));
    }

    [Fact]
    public void TheVipOffAndTheTestDriveOfferSetThePrice()
    {
        // With vipLv 0 the 3000 price drops by 12.5% to 2625, which leaves 375 gold.
        Assert.Contains("PriceAfter [active] text=\"2625\"", play("pref gold 3000", "pref vipLv 0", "show CarSaleDlg SelectMatch 1", "dump CarSaleDlg", "click CarSaleDlg OnlyCar"));
        Assert.Equal(375, LocalDB.gold);
        // With vipLv -1 the test-drive offer lists 7999 and charges 6399, which is 7999 × 0.8 =
        // 6399.2 rounded down, so 7000 - 6399 = 601.
        string shown = play("pref vipLv -1", "pref gold 7000", "match 1 2", "show CarSaleDlg TestDrive", "dump CarSaleDlg", "click CarSaleDlg TestCar");
        Assert.Contains("PriceBefore [active] text=\"7999\"", shown);
        Assert.Contains("PriceAfter [active] text=\"6399\"", shown);
        Assert.Equal(601, LocalDB.gold);
    }

    [Fact]
    public void TheLevelCarUnlocksOnlyWhenPaid()
    {
        // The level car costs 2.99 in real money; ShowGarage prints before the unpaid billing
        // result, and an unpaid result unlocks nothing.
        string shown = play("match 2 0", "show CarSaleDlg LastLevel", "dump CarSaleDlg", "click CarSaleDlg LevelCar", "wait 0.3");
        Assert.Contains("PriceAfter [active] text=\"2.99\"", shown);
        Assert.True(shown.IndexOf("msg ShowGarage") < shown.IndexOf("Billing 17: unpaid"));
        Assert.False(LocalDB.isCarUnlocked(3));
        // Setting Billing.paid makes the next purchase succeed, so the same click then unlocks car
        // 3.
        Billing.paid = true;
        play("click CarSaleDlg LevelCar", "wait 0.3");
        Assert.True(LocalDB.isCarUnlocked(3));
    }

    [Fact]
    public void RenamingNeedsVipAndAName()
    {
        // Before vipLv is set, the rename button opens the VIP shop; with vipLv 0, text of only
        // spaces is ignored, so the name stays Driver.
        string shown = play("show DriverInfo", "type DriverInfo Speedy", "click DriverInfo Btn-ChangeName",
            "pref vipLv 0", "type DriverInfo   ", "click DriverInfo Btn-ChangeName", "dump DriverInfo");
        Assert.Contains("msg ShowShopDlg Vip", shown);
        Assert.Contains("Driver [active] text=\"Driver\"", shown);
        Assert.Equal("Driver", LocalDB.getDriverName());
    }

    [Fact]
    public void AfterFiveClaimsTheButtonStaysDisabled()
    {
        // freeCoinCount 4 plus one claim reaches five, after which Watch stays disabled and no
        // countdown is shown.
        string shown = play("pref freeCoinCount 4", "show FreeCoinDlg", "click FreeCoinDlg Watch", "show FreeCoinDlg", "dump FreeCoinDlg");
        Assert.Contains("Watch [active] interactable=False", shown);
        Assert.Contains("Time [inactive]", shown);
    }

    [Fact]
    public void LikeGrantsItsCoinsOnce()
    {
        // All three Like clicks open the page, but gold ends at 1000, so only one click grants
        // coins; the final dump must show Image active.
        string shown = play("show FreeCoinDlg", "click FreeCoinDlg Like", "click FreeCoinDlg Like", "wait 2.1", "click FreeCoinDlg Like", "wait 2.1", "dump FreeCoinDlg");
        Assert.Equal(3, count(shown, "OpenURL"));
        Assert.Equal(1000, LocalDB.gold);
        Assert.Contains("Image [active]", shown);
    }
}
