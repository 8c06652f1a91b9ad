namespace XUtils
{
    public static class DelayInvoke
    {
        // An empty tween serves as the timer, as in DriverInfo.hide, so the delay runs by frames.
        public static void delayDo(System.Action action, float seconds)
        {
            Go.to(action, seconds, new GoTweenConfig()).setOnCompleteHandler(c => action());
        }
    }
}
