/*
 * Wraps AppsFlyer SDK calls in a lazily created Unity singleton. InitializeAppsFlyer sets the dev
 * key and app ID, and a shared static dictionary holds purchase parameters. The send methods
 * report purchase, day 0 to day 2 retention and level-clear events. Retention and level-clear
 * sends empty that dictionary first, so a later purchase carries no parameters unless
 * SetAppsFlyerParams runs again in between.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AppsFlyerManager : MonoBehaviour {
    static AppsFlyerManager _instance;

    public static AppsFlyerManager instance
    {
        get
        {
            // Reuses an instance already in the scene, else creates one under the object named
            // DontDestroy; that object must exist, as GameObject.Find then returns null and
            // reading .transform throws.
            if (_instance == null)
            {
                _instance = FindObjectOfType<AppsFlyerManager>();
                if (_instance == null)
                {
                    GameObject obj = new GameObject("AppsFlyerManager");
                    Transform donotDestroy = GameObject.Find("DontDestroy").transform;
                    obj.transform.SetParent(donotDestroy);
                    _instance = obj.AddComponent<AppsFlyerManager>(); ;
                }
            }
            return _instance;
        }
    }

    public static Dictionary<string, string> AppsFlyerParams = new Dictionary<string, string>();

    public void InitializeAppsFlyer(){
        AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY");
        AppsFlyer.setAppID("YOUR_APP_ID");
    }

    /// <summary>
    /// Replaces rather than merges: earlier keys are dropped before the new pairs are copied in.
    /// </summary>
    public void SetAppsFlyerParams(Dictionary<string, string> Params){
        AppsFlyerParams.Clear();

        foreach(KeyValuePair<string, string> p in Params){
            AppsFlyerParams.Add(p.Key, p.Value);
        }
    }

    public void SendAppsFlyerEventPurchase(int VerifiedCode){
        // Only code 1 sends the purchase event; any other value is just logged.
        if ( VerifiedCode == 1 ){
            Debug.Log("=====> Send Receipt Data to AppsFlyer (Code: " + VerifiedCode + ")");
            AppsFlyer.trackRichEvent("af_purchase",AppsFlyerParams);
        }else {
            Debug.Log("=====> Cannot Send Receipt Data to AppsFlyer (Code: " + VerifiedCode + ")");
        }
    }

    public void SendAppsFlyerEventRetention(DateTime StartPlayingDate){
        AppsFlyerParams.Clear();

        DateTime CurrentDate = System.DateTime.UtcNow;

        // Windows count from StartPlayingDate, which must be UTC to compare with UtcNow. A start
        // 30 hours ago fails the first test and passes the 24 to 48 hour test, so day 1 is sent if
        // its stored flag is still 0. After 72 hours nothing is sent.
        if ( ( StartPlayingDate.AddHours(24) >= CurrentDate ) && ( DorteRia.Data.c_data.GetRetentionDay0() == 0 ) ){
            Debug.Log("=====> Send Retention Day 0 to AppsFlyer");
            AppsFlyer.trackRichEvent("ca_retention_d0",AppsFlyerParams);
            DorteRia.Data.c_data.SetRetentionDay0(1);
        }else if (( StartPlayingDate.AddHours(24)  < CurrentDate ) && ( StartPlayingDate.AddHours(48)  >= CurrentDate ) && ( DorteRia.Data.c_data.GetRetentionDay1() == 0 ) ){
            Debug.Log("=====> Send Retention Day 1 to AppsFlyer");
            AppsFlyer.trackRichEvent("ca_retention_d1",AppsFlyerParams);
            DorteRia.Data.c_data.SetRetentionDay1(1);
        }else if (( StartPlayingDate.AddHours(48)  < CurrentDate ) && ( StartPlayingDate.AddHours(72)  >= CurrentDate ) && ( DorteRia.Data.c_data.GetRetentionDay2() == 0 ) ){
            Debug.Log("=====> Send Retention Day 2 to AppsFlyer");
            AppsFlyer.trackRichEvent("ca_retention_d2",AppsFlyerParams);
            DorteRia.Data.c_data.SetRetentionDay2(1);
        }
    }

    public void SendAppsFlyerEventLevelClear(int ClearedLevel){
        AppsFlyerParams.Clear();
        Debug.Log("=====> Send Cleared Level Number to AppsFlyer: " + ClearedLevel);
        // The level number becomes part of the event name, so level 7 sends level_clear_7 with an
        // emptied parameter set.
        AppsFlyer.trackRichEvent("level_clear_" + ClearedLevel.ToString(), AppsFlyerParams);
    }

}
