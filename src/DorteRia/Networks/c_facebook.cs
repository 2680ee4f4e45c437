// Callers that import DorteRia write Networks.c_facebook / Networks.c_xml / Networks.c_network.
global using Networks = DorteRia.Networks;

using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Facebook.Unity;
using DorteRia.Define;
using DorteRia.Global.GlobalVariable;

namespace DorteRia.Networks
{
    // Inside DorteRia, a bare FB would name the namespace DorteRia.FB.
    using FB = global::Facebook.Unity.FB;

    /// <summary>
    /// The game's wrapper around the Facebook SDK: sign-in, permissions, app events, app requests
    /// and feed / open-graph posts. App requests are reported to the game server, whose reply
    /// raises the c_network events the friend popups wait on.
    /// </summary>
    public static class c_facebook
    {
        public static string s_userAccessToken = string.Empty;
        public static bool isInit = false;
        public static bool isPermissionPublishAction = false;
        public static bool isPermissionUserFriends = false;
        public static Action PostPublishPermissionProcess;

        static readonly string[] readPermissions = { "public_profile", "email", "user_friends" };

        public static void InitSDKRetry()
        {
            // The flag takes the SDK's state only after Init reports back. A failed init leaves it
            // false, so this can be called again.
            if (FB.IsInitialized)
                isInit = true;
            else
                FB.Init(() => isInit = FB.IsInitialized);
        }

        public static bool IsInitialized()
        {
            return FB.IsInitialized;
        }

        // MainTitle.Update polls this and then sends the token to the game server (GAME_INFO, type 0).
        public static bool CheckFacebookLogin()
        {
            // This stays false after the SDK login until OnLogin has stored the access token.
            return FB.IsLoggedIn && !string.IsNullOrEmpty(s_userAccessToken);
        }

        public static void loginToFacebook()
        {
            FB.LogInWithReadPermissions(readPermissions, OnLogin);
        }

        static void OnLogin(ILoginResult result)
        {
            // On an error, a cancel or no session, loading stops and the login and guest buttons
            // come back so the user can try again. The Title object exists only in the title
            // scene.
            if (result.Error != null || result.Cancelled || !FB.IsLoggedIn)
            {
                c_gv.bLoading = false;
                GameObject title = GameObject.Find("Title");
                if (title != null)
                {
                    title.GetComponent<MainTitle>().g_LoginBtn.SetActive(true);
                    title.GetComponent<MainTitle>().g_GuestBtn.SetActive(true);
                }
                return;
            }
            // The token is stored before the permission check so that the check reads the token
            // just granted.
            s_userAccessToken = AccessToken.CurrentAccessToken.TokenString;
            c_gv.bLogin = true;
            checkUserFirendsPermissions();

            // A guest who signs in from the lobby or a level goes back to the title, whose Update
            // then loads the Facebook account from the server.
            if (c_gv.iGameState == STATE.LOBBY || c_gv.iGameState == STATE.INGAME)
            {
                c_gv.bMoveToMain = false;
                c_scenemanager.instance.MoveToScene("MainScene", 1);
            }
        }

        public static void Logout()
        {
            FB.LogOut();
            s_userAccessToken = string.Empty;
            c_gv.bLogin = false;
            isPermissionPublishAction = false;
            isPermissionUserFriends = false;
        }

        public static void checkUserFirendsPermissions()
        {
            isPermissionUserFriends = HasPermission("user_friends");
            isPermissionPublishAction = HasPermission("publish_actions");
        }

        static bool HasPermission(string permission)
        {
            // IsLoggedIn is checked first, so the access token is only read while a session
            // exists.
            return FB.IsLoggedIn && AccessToken.CurrentAccessToken.Permissions.Contains(permission);
        }

        public static void LoginUserFriendsPermission()
        {
            // The flags are refreshed whatever the result, so after a cancel they still match the
            // current token.
            FB.LogInWithReadPermissions(new[] { "user_friends" }, result => checkUserFirendsPermissions());
        }

        public static void LoginPublishPermission()
        {
            FB.LogInWithPublishPermissions(new[] { "publish_actions" }, result =>
            {
                checkUserFirendsPermissions();
                // The follow-up runs only once publishing is actually granted. It is not cleared,
                // so it runs again after each later grant.
                if (isPermissionPublishAction && PostPublishPermissionProcess != null)
                    PostPublishPermissionProcess();
            });
        }

        public static void AppEvent_Launch(string eventName, int type = 0, int value = 0)
        {
            FB.LogAppEvent(eventName, null, new Dictionary<string, object> { { "type", type }, { "value", value } });
        }

        public static void AppEvent_PurcahseJewel(int coin, int jewel, string price, string product)
        {
            FB.LogAppEvent("Purchase Jewel", jewel, new Dictionary<string, object>
                { { "coin", coin }, { "jewel", jewel }, { "price", price }, { "product", product } });
        }

        public static void SendGDPREvent(string k1, string v1, string k2, string v2, string k3, string v3, string k4, string v4)
        {
            // The four keys must be distinct and non-null, or the dictionary initializer throws.
            FB.LogAppEvent("GDPR", null, new Dictionary<string, object> { { k1, v1 }, { k2, v2 }, { k3, v3 }, { k4, v4 } });
        }

        // Friends who don't play yet, for the invite list (two per row in WS_InviteFriendSlot).
        public static void CallInvitavleFriend()
        {
            FB.API("me/invitable_friends?fields=id,first_name", HttpMethod.GET, result =>
            {
                if (result.Error != null) return;
                var list = new Dictionary<int, Dictionary<string, string>>();
                // Expects "data" to be a list of objects with string "id" and "first_name". The
                // keys are 0..n-1 in response order.
                foreach (object o in (List<object>)result.ResultDictionary["data"])
                {
                    var friend = (Dictionary<string, object>)o;
                    list[list.Count] = new Dictionary<string, string> { { "uid", (string)friend["id"] }, { "first_name", (string)friend["first_name"] } };
                }
                // An error leaves both the count and the previous list untouched.
                c_gv.iInviteFriends = list.Count;
                c_xml.inviteObj = list;
            });
        }

        public static void InviteFriendsAppRequest(string to)
        {
            AppRequest(to, "Come and play with me!", "invite", 25);
        }

        public static void InviteNonUserFriendsAppRequest()
        {
            FB.AppRequest("Come and play with me!", null, new object[] { "app_non_users" }, null, null, "invite", "Invite friends",
                result => ReportRequest(result, "invite", 25));
        }

        public static void RequestLifeAppRequest(string to)
        {
            AppRequest(to, "I'm out of lives! Can you send me one?", "life_request", 69);
        }

        public static void RequestMovesAppRequest1(string to)
        {
            AppRequest(to, "Can you send me some extra moves?", "booster_request", 69);
        }

        public static void RequestKeyAppRequest(string to)
        {
            AppRequest(to, "Help me open the next stage with a key!", "key_request", 69);
        }

        public static void SendLifeAppRequest2(string uid)
        {
            FB.AppRequest("Here is a life for you!", new[] { uid }, null, null, null, "life_send", "Send a life", result =>
            {
                if (result.Error != null || result.Cancelled) return;
                var post = new Dictionary<string, string> { { "access_token", s_userAccessToken }, { "fid", uid },
                    { "request_id", result.RequestID }, { "device", "android" }, { "userversion", "162" } };
                c_network.setPost(c_url.ITEM_SEND, post, 51, false);
            });
        }

        static void AppRequest(string to, string message, string data, int replyType)
        {
            // "to" is a comma-separated list of ids with empty pieces dropped. For example,
            // "1,,2," sends to "1" and "2".
            FB.AppRequest(message, to.Split(',').Where(s => s.Length > 0).ToArray(), null, null, null, data, "Play with me",
                result => ReportRequest(result, data, replyType));
        }

        // The server records the request; its reply (type 25 or 69) closes the ask popup.
        static void ReportRequest(IAppRequestResult result, string data, int replyType)
        {
            // After an error or a cancel nothing is posted, so no server reply and no c_network
            // event follows.
            if (result.Error != null || result.Cancelled) return;
            var post = new Dictionary<string, string> { { "access_token", s_userAccessToken }, { "fids", string.Join(",", result.To) },
                { "request_type", data }, { "request_id", result.RequestID }, { "device", "android" }, { "userversion", "162" } };
            if (data == "key_request")
                post.Add("tid", (c_gv.levelZone - 1).ToString());
            c_network.setPost(c_url.INVITE, post, replyType, false);
        }

        public static void OpenGraphForClearLevel(int level, int score, int star)
        {
            Publish("me/game:clear", new Dictionary<string, string> { { "level", level.ToString() }, { "score", score.ToString() }, { "star", star.ToString() } });
        }

        public static void OpenGraphForSuccessBossLevel(int level, int star)
        {
            Publish("me/game:defeat", new Dictionary<string, string> { { "boss_level", level.ToString() }, { "star", star.ToString() } });
        }

        public static void OpenGraphForFailBossLevel(int level)
        {
            Publish("me/game:fail", new Dictionary<string, string> { { "boss_level", level.ToString() } });
        }

        public static void OpenGraphForItemUnlock(string item)
        {
            Publish("me/game:unlock", new Dictionary<string, string> { { "item", item } });
        }

        public static void OpenGraphForStageUnlock(int stage)
        {
            Publish("me/game:unlock", new Dictionary<string, string> { { "stage", stage.ToString() } });
        }

        public static void PostItemUnlock(string item)
        {
            Publish("me/feed", new Dictionary<string, string> { { "message", "I unlocked " + item + "!" }, { "link", c_url.APP_URL } });
        }

        public static void PostStageUnlock(string stage)
        {
            Publish("me/feed", new Dictionary<string, string> { { "message", "I opened stage " + stage + "!" }, { "link", c_url.APP_URL } });
        }

        public static void postFirstSuccessGame(string star, string level)
        {
            Publish("me/feed", new Dictionary<string, string> { { "message", "I cleared level " + level + " with " + star + " stars!" }, { "link", c_url.APP_URL } });
        }

        // Feed and open-graph posts need the publish permission.
        static void Publish(string path, Dictionary<string, string> fields)
        {
            // Without the permission the post is dropped with no error and no callback to the
            // caller.
            if (!HasPermission("publish_actions")) return;
            FB.API(path, HttpMethod.POST, null, fields);
        }
    }
}
