// Stand-in for the rewarded-video ad service: the video always plays to its end, so the reward
// follows at once.
public static class RewardedVideo
{
    public static void show(System.Action onRewarded)
    {
        UnityEngine.Debug.Log("Rewarded video played");
        onRewarded();
    }
}
