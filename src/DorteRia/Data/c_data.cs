/*
 * Keeps the device's settings and flags in PlayerPrefs under fixed key names, one getter and
 * setter pair per value. Most flags are ints that read 0 until set, and times go through GetTime
 * and SetTime as DateTime binary values written as text. The life count and the sound options are
 * also copied into c_gv fields, so reads of those see memory; loadLifeData and loadOptionData
 * bring the stored values into c_gv.
 */
using System;
using UnityEngine;
using DorteRia.Global.GlobalVariable;

namespace DorteRia.Data {
    public enum LocalUserType { GUser, FBUser }

    /// <summary>
    /// Persistent settings of the device, kept in PlayerPrefs.
    /// </summary>
    public static class c_data {
        /// <summary>
        /// Held only in memory, not in PlayerPrefs, so it starts false on each launch.
        /// </summary>
        public static bool IsFirstPlay { get; set; }

        /// <summary>
        /// Returns missing when the key was never set; a stored value that is not a whole number
        /// makes long.Parse throw. ToBinary keeps the DateTime Kind, so a UTC time comes back as
        /// UTC and a local one as local.
        /// </summary>
        static DateTime GetTime(string key, DateTime missing) {
            return PlayerPrefs.HasKey(key) ? DateTime.FromBinary(long.Parse(PlayerPrefs.GetString(key))) : missing;
        }
        static void SetTime(string key, DateTime time) { PlayerPrefs.SetString(key, time.ToBinary().ToString()); }

        /// <summary>
        /// These flags read 0 when the key is absent; setFirstLogin can only write 1.
        /// </summary>
        public static int isFirstLogin() { return PlayerPrefs.GetInt("FirstLogin", 0); }
        public static void setFirstLogin() { PlayerPrefs.SetInt("FirstLogin", 1); }
        public static int isFirstBtnLogin() { return PlayerPrefs.GetInt("FirstBtnLogin", 0); }
        public static void setFirstBtnLogin(int value) { PlayerPrefs.SetInt("FirstBtnLogin", value); }
        public static int getAgree1() { return PlayerPrefs.GetInt("Agree1", 0); }
        public static void setAgree1(int value) { PlayerPrefs.SetInt("Agree1", value); }
        public static int getAgree2() { return PlayerPrefs.GetInt("Agree2", 0); }
        public static void setAgree2(int value) { PlayerPrefs.SetInt("Agree2", value); }

        // The local user key names the user's local files: the user type followed by its id.
        public static string setLocalUserKey(LocalUserType type, string id) {
            // For example FBUser with id "123" gives the key "FBUser123"; the type, id and key are
            // written together.
            string key = type.ToString() + id;
            PlayerPrefs.SetInt("LocalUserType", (int)type);
            PlayerPrefs.SetString("LocalUserID", id);
            PlayerPrefs.SetString("LocalUserKey", key);
            return key;
        }
        public static string getLocalUserKey() { return PlayerPrefs.GetString("LocalUserKey", ""); }
        /// <summary>
        /// The type is stored as its int value, so an unset key reads as 0, which is GUser.
        /// </summary>
        public static LocalUserType getLocalUserType() { return (LocalUserType)PlayerPrefs.GetInt("LocalUserType", 0); }
        /// <summary>
        /// Returns null when no id was ever saved, while getLocalUserKey returns an empty string in
        /// the same case.
        /// </summary>
        public static string getLocaluserID() { return PlayerPrefs.HasKey("LocalUserID") ? PlayerPrefs.GetString("LocalUserID") : null; }

        public static void saveLifeData(int life) { c_gv.iLifeCnt = life; PlayerPrefs.SetInt("Life", life); }
        /// <summary>
        /// A player with no saved value starts with 5 lives.
        /// </summary>
        public static void loadLifeData() { c_gv.iLifeCnt = PlayerPrefs.GetInt("Life", 5); }
        /// <summary>
        /// Reads c_gv, not PlayerPrefs, so it shows the stored count only after loadLifeData or
        /// saveLifeData has run.
        /// </summary>
        public static int GetHeartCount() { return c_gv.iLifeCnt; }
        /// <summary>
        /// With no saved time, both heart times fall back to the current UTC time.
        /// </summary>
        public static DateTime GetLastHeartTime() { return GetTime("LastHeartTime", DateTime.UtcNow); }
        public static void SetLastHeartTime(DateTime time) { SetTime("LastHeartTime", time); }
        public static DateTime GetLastUnlimitHeartTime() { return GetTime("LastUnlimitHeartTime", DateTime.UtcNow); }
        public static void SetLastUnlimitHeartTime(DateTime time) { SetTime("LastUnlimitHeartTime", time); }
        public static int isUnlimited() { return PlayerPrefs.GetInt("Unlimited", 0); }
        public static void setUnlimited(int value) { PlayerPrefs.SetInt("Unlimited", value); }
        public static int GetUnlimitedHeartTimeInHour() { return PlayerPrefs.GetInt("UnlimitedHours", 0); }
        public static void SetUnlimitedHeartTimeInHour(int hours) { PlayerPrefs.SetInt("UnlimitedHours", hours); }

        public static void saveOptionData() {
            PlayerPrefs.SetInt("OptionBgm", c_gv.bBg_on ? 1 : 0);
            PlayerPrefs.SetInt("OptionEffect", c_gv.bEff_on ? 1 : 0);
        }
        public static void loadOptionData() {
            // Both sounds default to on (1) when no option has been saved.
            c_gv.bBg_on = PlayerPrefs.GetInt("OptionBgm", 1) == 1;
            c_gv.bEff_on = PlayerPrefs.GetInt("OptionEffect", 1) == 1;
        }

        public static int getReviewPoup() { return PlayerPrefs.GetInt("ReviewPopup", 0); }
        public static void setReviewPoup() { PlayerPrefs.SetInt("ReviewPopup", 1); }
        /// <summary>
        /// Each tutorial flag, and its guest twin under a separate key, only ever moves from 0 to 1
        /// here.
        /// </summary>
        public static int getTuto5() { return PlayerPrefs.GetInt("Tuto5", 0); }
        public static void setTuto5() { PlayerPrefs.SetInt("Tuto5", 1); }
        public static int getTuto8() { return PlayerPrefs.GetInt("Tuto8", 0); }
        public static void setTuto8() { PlayerPrefs.SetInt("Tuto8", 1); }
        public static int getTuto13() { return PlayerPrefs.GetInt("Tuto13", 0); }
        public static void setTuto13() { PlayerPrefs.SetInt("Tuto13", 1); }
        public static int getTuto5_guest() { return PlayerPrefs.GetInt("Tuto5_guest", 0); }
        public static void setTuto5_guest() { PlayerPrefs.SetInt("Tuto5_guest", 1); }
        public static int getTuto8_guest() { return PlayerPrefs.GetInt("Tuto8_guest", 0); }
        public static void setTuto8_guest() { PlayerPrefs.SetInt("Tuto8_guest", 1); }
        public static int getTuto13_guest() { return PlayerPrefs.GetInt("Tuto13_guest", 0); }
        public static void setTuto13_guest() { PlayerPrefs.SetInt("Tuto13_guest", 1); }

        /// <summary>
        /// The ad count starts at 5 when never saved.
        /// </summary>
        public static int GetAdCount() { return PlayerPrefs.GetInt("AdCount", 5); }
        public static void SetAdCount(int count) { PlayerPrefs.SetInt("AdCount", count); }
        /// <summary>
        /// Stores the local time, not UTC, at the moment of the call.
        /// </summary>
        public static void SetLastAdCompletedTime() { SetTime("LastAdCompletedTime", DateTime.Now); }

        public static int GetDontShowNoticeToday() { return PlayerPrefs.GetInt("DontShowNoticeToday", 0); }
        public static void SetDontShowNoticeToday(int value) { PlayerPrefs.SetInt("DontShowNoticeToday", value); }
        /// <summary>
        /// An unsaved notice time reads as DateTime.MinValue, the earliest possible date.
        /// </summary>
        public static DateTime GetLastNoticeTime() { return GetTime("LastNoticeTime", DateTime.MinValue); }
        public static void SetLastNoticeTime(DateTime time) { SetTime("LastNoticeTime", time); }

        public static int GetRetentionDay0() { return PlayerPrefs.GetInt("RetentionDay0", 0); }
        public static void SetRetentionDay0(int value) { PlayerPrefs.SetInt("RetentionDay0", value); }
        public static int GetRetentionDay1() { return PlayerPrefs.GetInt("RetentionDay1", 0); }
        public static void SetRetentionDay1(int value) { PlayerPrefs.SetInt("RetentionDay1", value); }
        public static int GetRetentionDay2() { return PlayerPrefs.GetInt("RetentionDay2", 0); }
        public static void SetRetentionDay2(int value) { PlayerPrefs.SetInt("RetentionDay2", value); }

        public static void setAppEventLaunch() { SetTime("AppEventLaunch", DateTime.Now); }
        /// <summary>
        /// Removes the key outright, so a later read of it sees it as never set.
        /// </summary>
        public static void resetLocalFreeKeyWaitingTime() { PlayerPrefs.DeleteKey("LocalFreeKeyTime"); }
    }
}
