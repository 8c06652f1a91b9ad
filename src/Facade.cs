using UnityEngine;

namespace XUtils
{
    public class Facade
    {
        public static readonly Facade Instance = new Facade();

        // isReward marks good news, such as coins granted; both kinds show alike here.
        public void Toast(string text, bool isReward = false) => Debug.Log("Toast: " + text);
    }
}
