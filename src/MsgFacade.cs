/*
 * A static message bus. The listeners of each type form one multicast delegate, and sendMsg calls
 * them in the order added with the optional param. A type with no listener is skipped.
 */
using System;
using System.Collections.Generic;

namespace XUtils
{
    public static class MsgFacade
    {
        public enum MsgType
        {
            ShowShopDlg,
            ShowGarage,
            ShowRankDlg,
            UpdateNums,
            HideCDKeyDlg,
            HideFreeCoinDlg,
        }

        static readonly Dictionary<MsgType, Action<object>> listeners = new Dictionary<MsgType, Action<object>>();

        /// <summary>
        /// GetValueOrDefault gives null for a new type, and null plus a listener is just that
        /// listener.
        /// </summary>
        public static void addListener(MsgType type, Action<object> listener) => listeners[type] = listeners.GetValueOrDefault(type) + listener;

        // A new scene starts without the listeners of the last one.
        public static void removeAllListeners() => listeners.Clear();

        public static void sendMsg(MsgType type, object param = null) => listeners.GetValueOrDefault(type)?.Invoke(param);
    }
}
