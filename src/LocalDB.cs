using UnityEngine;

// The player's saved data, kept in PlayerPrefs.
public static class LocalDB
{
    // -1 without VIP.
    public static int vipLv => PlayerPrefs.GetInt("vipLv", -1);
    public static int gold => PlayerPrefs.GetInt("gold");
    public static int diamond => PlayerPrefs.GetInt("diamond");
    public static void updateGold(int delta) => PlayerPrefs.SetInt("gold", gold + delta);
    public static void updateDiamond(int delta) => PlayerPrefs.SetInt("diamond", diamond + delta);

    // The first car is the player's from the start.
    public static bool isCarUnlocked(int carIdx) => PlayerPrefs.GetInt("car" + carIdx, carIdx == 0 ? 1 : 0) == 1;
    public static void updateCarUnlocked(int carIdx, bool unlocked) => PlayerPrefs.SetInt("car" + carIdx, unlocked ? 1 : 0);
    public static int getSubLevelStar(int level, int match) => PlayerPrefs.GetInt("star" + level + "_" + match);
    public static string getDriverName() => PlayerPrefs.GetString("driverName", "Driver");
    public static void setDriverName(string name) => PlayerPrefs.SetString("driverName", name);

    // True until the fan-page reward is claimed.
    public static bool hasFaceBookReward() => PlayerPrefs.GetInt("faceBookReward", 1) == 1;
    public static void updateFaceBookReward(bool has) => PlayerPrefs.SetInt("faceBookReward", has ? 1 : 0);

    public static int freeCoinCount
    {
        get => PlayerPrefs.GetInt("freeCoinCount");
        set => PlayerPrefs.SetInt("freeCoinCount", value);
    }

    // Seconds since 1970 on the local clock, as FreeCoinDlg counts them.
    public static long getFreeCoinStartTime() => long.Parse(PlayerPrefs.GetString("freeCoinStartTime", "0"));
    public static void setFreeCoinStartTime(long seconds) => PlayerPrefs.SetString("freeCoinStartTime", seconds.ToString());
}
