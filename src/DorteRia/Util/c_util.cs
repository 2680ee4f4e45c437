/*
 * Small static helpers: tagged debug logging for network and flow traces, a timestamp taken from
 * the local clock, and invariant-culture thousands grouping.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace DorteRia.Util {
    public static class c_util {
        public static DateTime CollectTime;

        public static void N_LOG(string text) { Debug.Log("[NET] " + text); }
        public static void F_LOG(string text) { Debug.Log("[FLOW] " + text); }
        public static void SetCollectTime() { CollectTime = DateTime.Now; }
        // 1234567 -> "1,234,567"
        public static string SetCommaText(int number) { return number.ToString("#,0", CultureInfo.InvariantCulture); }
    }
}
