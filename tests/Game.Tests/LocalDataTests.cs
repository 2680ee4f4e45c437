/*
 * These tests cover local persistence and packet encoding, each starting from EngineLoop.Reset on
 * a new temporary folder. User info saved under a local user key is read back after a second Reset
 * on the same folder, together with the user type and ID held in that key. A payload built by
 * c_synchronize.MakeJson must survive a 3DES round trip unchanged. Packets queued offline must
 * come back as a JSON array in the order they were queued, each tagged with a type code.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Xml;
using UnityEngine;
using Xunit;
using DorteRia.Data;
using DorteRia.Encrypt;
using DorteRia.Networks;

public class LocalDataTests
{
    static string NewDataFolder()
    {
        // A random name keeps each test's saved files apart.
        string dir = Path.Combine(Path.GetTempPath(), "localdata-" + Path.GetRandomFileName());
        Directory.CreateDirectory(dir);
        return dir;
    }

    [Fact]
    public void LocalUserInfoReadsBackAfterARestart()
    {
        string dir = NewDataFolder();
        EngineLoop.Reset(dir);
        // As the guest login saves it (c_xml.LoadMyInfo_nf).
        c_xml.userInfo = new Dictionary<string, string> { { "ccid", "4711" }, { "coin", "300" }, { "game_level", "7" } };
        // The key stores both the user type and the ID; both are checked after the restart.
        c_local.LocalUserKey = c_data.setLocalUserKey(LocalUserType.GUser, "4711");
        c_xml.LocalSaveObj.SaveUserInfo();

        // A new start: PlayerPrefs come back from the file, MainTitle.Start restores the key.
        EngineLoop.Reset(dir);
        // No key is set after this second Reset, so getLocalUserKey must recover it from the saved
        // prefs before the user info can be found.
        c_local.LocalUserKey = c_data.getLocalUserKey();
        XmlDocument doc = c_xml.LocalSaveObj.GetUserInfoXML();

        Assert.Equal("300", doc.DocumentElement.GetAttribute("coin"));
        Assert.Equal("7", doc.DocumentElement.GetAttribute("game_level"));
        Assert.Equal(LocalUserType.GUser, c_data.getLocalUserType());
        Assert.Equal("4711", c_data.getLocaluserID());
    }

    [Fact]
    public void GameStartPayloadDecryptsBackUnderTheNetworkKey()
    {
        EngineLoop.Reset(NewDataFolder());
        c_synchronize sync = new GameObject("SyncManager").AddComponent<c_synchronize>();
        // The fields WS_GameStartPopUp puts in decrypt_param.
        Dictionary<string, string> param = new Dictionary<string, string> {
            { "special_ball_1", "1" }, { "special_ball_2", "0" }, { "special_ball_3", "0" }, { "special_ball_4", "0" },
            { "ad_free_ball_1", "0" }, { "ad_free_ball_2", "1" }, { "ad_free_ball_3", "0" }, { "gid", "12" } };

        string json = sync.MakeJson(param);
        // The same flag and key are passed for both encryption and decryption.
        string cipher = c_Encrypted_3DES.EncryptString(json, false, "session-network-key");

        // The field names must not show in the ciphertext.
        Assert.DoesNotContain("special_ball", cipher);
        string plain = c_Encrypted_3DES.DecryptString(cipher, false, "session-network-key");
        // Values come back as JSON strings, for example "12" for gid.
        Assert.Equal(json, plain);
        using (JsonDocument doc = JsonDocument.Parse(plain))
        {
            Assert.Equal("12", doc.RootElement.GetProperty("gid").GetString());
            Assert.Equal("1", doc.RootElement.GetProperty("ad_free_ball_2").GetString());
        }
    }

    [Fact]
    public void QueuedOfflineGameEndReadsBackItsResultReason()
    {
        EngineLoop.Reset(NewDataFolder());
        c_local.LocalUserKey = c_data.setLocalUserKey(LocalUserType.GUser, "815");
        c_local local = c_xml.LocalSaveObj;
        // The packet stream is initialised before anything is queued.
        local.InitLocalPacketStream();

        local.ReservationLocalPacketData(new localPacketGameEnd { ver = 162, gid = 5, result = "fail", score = 1234, remainmoves = 2, result_reason = 3, star_point = 1 });
        local.ReservationLocalPacketData(new localPacketOpenGate { ver = 162, tid = 2 });

        using (JsonDocument doc = JsonDocument.Parse(local.GetLocalPacketJsonString()))
        {
            // Index 0 holds the game-end packet ("ge") and index 1 the gate packet ("ot"), so
            // queue order is kept.
            JsonElement end = doc.RootElement[0];
            Assert.Equal("ge", end.GetProperty("pt").GetString());
            Assert.Equal("fail", end.GetProperty("result").GetString());
            Assert.Equal(1234, end.GetProperty("score").GetInt32());
            // result_reason 3 and star_point 1 stay numeric after serialisation.
            Assert.Equal(3, end.GetProperty("result_reason").GetInt32());
            Assert.Equal(1, end.GetProperty("star_point").GetInt32());
            JsonElement gate = doc.RootElement[1];
            Assert.Equal("ot", gate.GetProperty("pt").GetString());
            Assert.Equal(2, gate.GetProperty("tid").GetInt32());
        }
    }
}
