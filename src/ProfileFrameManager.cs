/*
 * Keeps the catalog of profile frames, the frames the player owns with the one selected, and each
 * friend's frame, all built by InitProfileFrame from data already parsed into c_xml. The other
 * methods read these lists, so InitProfileFrame must run first; it appends without clearing them.
 * Choosing a frame posts a server request, and only the completion callback changes the local
 * selection, refreshes the stage manager, plays a sound and raises ReorderContents. Lookups turn a
 * user or frame ID into a prefab name, "UserPhoto" plus a frame ID, falling back to frame 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProfileFrameManager : MonoBehaviour
{
    static ProfileFrameManager _instance;
    /// <summary>
    /// Lazy singleton that uses an existing component in the scene, or creates a GameObject with a
    /// new one on first access.
    /// </summary>
    public static ProfileFrameManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<ProfileFrameManager>();
                if (_instance == null)
                {
                    GameObject temp = new GameObject("ProfileFrameManager");
                    _instance = temp.AddComponent<ProfileFrameManager>();
                }
            }
            return _instance;
        }
    }

    public List<ProfileFrame> ProfileFrameList = new List<ProfileFrame>();

    public List<UserProfileFrame> UserProfileFrameList = new List<UserProfileFrame>();

    public List<FriendProfileFrame> FriendProfileFrameList = new List<FriendProfileFrame>();

    public System.Action<int> ProfileFrameUnlocked;

    public System.Action ReorderContents;

    public System.Action<bool> ChangeTabState;

    /// <summary>
    /// Holds the frame ID sent by the last request, so the completion handler knows which frame to
    /// mark selected; stays -1 until a request is sent.
    /// </summary>
    private int RequestFrameID = -1;

    public void InitProfileFrame()
    {
        if (DorteRia.Networks.c_xml.ProfileFrameInfoObj == null)
            return;
        for (var i = 0; i < DorteRia.Networks.c_xml.ProfileFrameInfoObj.Count; i++)
        {
            var profileFrame = new ProfileFrame();
            profileFrame.ID = int.Parse(DorteRia.Networks.c_xml.ProfileFrameInfoObj[i]["id"]);
            profileFrame.Version = int.Parse(DorteRia.Networks.c_xml.ProfileFrameInfoObj[i]["version"]);
            profileFrame.Description = DorteRia.Networks.c_xml.ProfileFrameInfoObj[i]["description"];
            // Only frames with version at most 162 enter the catalog. Owned and friend frames are
            // checked against this list, so frames skipped here drop out there too.
            if (profileFrame.Version <= 162)
            {
                ProfileFrameList.Add(profileFrame);
            }
        }

        // Keys are frame ID strings and values mark selection. Only "Y" counts as selected, and
        // keys missing from the catalog are ignored.
        foreach (var kvp in DorteRia.Networks.c_xml.UserProfileFrameInfoObj)
        {
            if (ProfileFrameList.Exists(item => item.ID == int.Parse(kvp.Key)))
            {
                var userProfileFrame = new UserProfileFrame();
                userProfileFrame.ID = int.Parse(kvp.Key);
                userProfileFrame.Selected = kvp.Value == "Y" ? true : false;
                UserProfileFrameList.Add(userProfileFrame);
            }
        }

        if (DorteRia.Networks.c_xml.FriendProfileFrameInfo != null && DorteRia.Networks.c_xml.FriendProfileFrameInfo.Count > 0)
        {
            foreach (var kvp in DorteRia.Networks.c_xml.FriendProfileFrameInfo)
            {
                var friendProfileFrame = new FriendProfileFrame();
                friendProfileFrame.FriendID = kvp.Key;
                // A friend frame missing from the catalog falls back to 1; for example, a value of
                // "999" with no frame 999 gives ProfileID 1.
                friendProfileFrame.ProfileID = ProfileFrameList.Exists(item => item.ID == int.Parse(kvp.Value)) ? int.Parse(kvp.Value) : 1;
                FriendProfileFrameList.Add(friendProfileFrame);
            }
        }
    }

    public void SetUserProfileFrameByFrameID(int FrameID)
    {
        // GetUserProfileFrameID returns 1 when nothing is selected, so asking for frame 1 in that
        // state sends no request.
        if (GetUserProfileFrameID() == FrameID)
            return;

        RequestSetProfileFrame(FrameID);
    }

    private void RequestSetProfileFrame(int FrameID)
    {
        RequestFrameID = FrameID;
        // Removing before adding keeps a single subscription across repeated requests, so the
        // handler runs once per completion.
        DorteRia.Networks.c_network.onCompleteSetProfileFrame -= OnCompleteSetProfileFrame;
        DorteRia.Networks.c_network.onCompleteSetProfileFrame += OnCompleteSetProfileFrame;
        var paramemter = new Dictionary<string, string>();
        // With bLogin the access token identifies the player. Otherwise the unique id and ccid are
        // sent, plus the guest uid when isFBLogin is set.
        if (DorteRia.Global.GlobalVariable.c_gv.bLogin)
        {
            paramemter.Add("access_token", DorteRia.Networks.c_facebook.s_userAccessToken);
        }
        else
        {
            paramemter.Add("unique_id", DorteRia.Global.GlobalVariable.c_gv.sUnique_id);
            paramemter.Add("ccid", DorteRia.Global.GlobalVariable.c_gv.sCid);
            if (DorteRia.Global.GlobalVariable.c_gv.isFBLogin)
                paramemter.Add("uid", DorteRia.Global.GlobalVariable.c_gv.sGuest_uid);
        }
        paramemter.Add("device", "android");
        paramemter.Add("userversion", 162.ToString());
        paramemter.Add("new_profile_frame_id", FrameID.ToString());

        DorteRia.Networks.c_network.setPost(DorteRia.Define.c_url.SET_PROFILE_FRAME, paramemter, (int)DorteRia.Networks.c_network.ServerAPI.SET_PROFILE_FRAME, true);
    }

    private void OnCompleteSetProfileFrame()
    {
        // Unsubscribes first so later completions from other callers do not rerun this. If
        // RequestFrameID matches no owned entry, every entry ends up unselected.
        DorteRia.Networks.c_network.onCompleteSetProfileFrame -= OnCompleteSetProfileFrame;
        for (var i=0; i<UserProfileFrameList.Count; i++)
        {
            if (UserProfileFrameList[i].ID == RequestFrameID)
            {
                UserProfileFrameList[i].Selected = true;
            }
            else
            {
                UserProfileFrameList[i].Selected = false;
            }
        }
        LB_StageManager.instance.SetCurrentLevel();
        if (DorteRia.Global.GlobalVariable.c_gv.bEff_on)
        {
            AudioController.Play(SoundCommon.PROFILE_FRAME_CHANGED);
        }
        
        if(ReorderContents != null)
        {
            ReorderContents();
        }
    }

    public int GetUserProfileFrameID()
    {
        // The first selected entry wins. With none selected, or an empty list, the result is 1.
        var ProfileFrameID = 1;
        for (int i = 0; i < UserProfileFrameList.Count; i++)
        {
            if(UserProfileFrameList[i].Selected)
            {
                ProfileFrameID = UserProfileFrameList[i].ID;
                break;
            }
        }
        return ProfileFrameID;
    }

    public bool IsSelectedUserProfileFrame(int FrameID)
    {
        var frame = UserProfileFrameList.Find(item => item.ID == FrameID);
        return frame.Selected ? true : false;
    }

    public string GetProfileFrameNameByUserID(string UserID)
    {
        string prefabName = "UserPhoto";
        string frameId = "1";
        string userId = string.Empty;
        // Picks the local player's ID in order: uid when bLogin, guest uid when isFBLogin, else
        // cid.
        if (DorteRia.Global.GlobalVariable.c_gv.bLogin)
        {
            userId = DorteRia.Global.GlobalVariable.c_gv.myInfo.uid;
        }
        else if (DorteRia.Global.GlobalVariable.c_gv.isFBLogin)
        {
            userId = DorteRia.Global.GlobalVariable.c_gv.sGuest_uid;
        }
        else
        {
            userId = DorteRia.Global.GlobalVariable.c_gv.sCid;
        }

        // Example: a friend "abc" stored with ProfileID 3 gives "UserPhoto3", and an unknown ID
        // gives "UserPhoto1".
        if (userId.Equals(UserID))
        {
            frameId = GetUserProfileFrameID().ToString();
        }
        else if (FriendProfileFrameList.Exists(item => item.FriendID == UserID))
        {
            frameId = FriendProfileFrameList.Find(item => item.FriendID == UserID).ProfileID.ToString();
        }

        return prefabName + frameId;
    }

    public string GetProfileFrameByFrameID(int FrameID)
    {
        string prefabName = "UserPhoto";
        // Example: frame 5 in the catalog gives "UserPhoto5"; an unknown frame gives "UserPhoto1".
        if (ProfileFrameList.Exists(item => item.ID == FrameID))
        {
            prefabName += FrameID.ToString();
        }
        else
        {
            prefabName += "1";
        }

        return prefabName;
    }

    public bool IsUserProfileFrame(int FrameID)
    {
        var isUser = false;
        if (UserProfileFrameList.Exists(item => item.ID == FrameID))
        {
            isUser = true;
        }
        return isUser;
    }

    public void AddUserProfileFrame(int FrameID)
    {
        // Frames not in the catalog are ignored and raise no event.
        if (!ProfileFrameList.Exists(item => item.ID == FrameID))
            return;

        // Keeps c_xml's dictionary in step with the list, which InitProfileFrame reads. An
        // existing entry keeps its value.
        if (!DorteRia.Networks.c_xml.UserProfileFrameInfoObj.ContainsKey(FrameID.ToString()))
        {
            DorteRia.Networks.c_xml.UserProfileFrameInfoObj.Add(FrameID.ToString(), "N");
        }

        if (!UserProfileFrameList.Exists(item => item.ID == FrameID))
        {
            var userProfileFrame = new UserProfileFrame();
            userProfileFrame.ID = FrameID;
            userProfileFrame.Selected = false;
            UserProfileFrameList.Add(userProfileFrame);
        }

        // Raised even when the frame was already owned.
        if(ProfileFrameUnlocked != null)
        {
            ProfileFrameUnlocked(FrameID);
        }
    }
}
