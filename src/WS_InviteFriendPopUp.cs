/*
 * Shows a friend list popup for one request kind: invite, ask for flags, lives or moves, or help
 * friends. The kind is given as a POPUP_DEFINE value. ShowPopup sets the title from gameTextObj,
 * sets POPUP_STATE, asks for the friends permission when needed, fills _WS_FriendScroll, and
 * slides the panel in. Close hides the loading indicator and slides it out. SelectAllButton
 * toggles a select-all flag, and CheckButton shows its state.
 */
using UnityEngine;

using Holoville.HOTween;
using DorteRia.Networks;

using Facebook;
using DorteRia.Global;
using GlobalVariable = DorteRia.Global.GlobalVariable;

public class WS_InviteFriendPopUp : MonoBehaviour
{
    public GameObject Switch;
    public GameObject Main;
    public GameObject CheckButton;
    public GameObject TitleText;
    public GameObject TitleText_kr;

    public WSLobby _WSLobby;
    private bool isTween = false;
    /// <summary>
    /// Select-all state, shown by CheckButton; Start applies the Inspector value, and
    /// SelectAllButton flips it.
    /// </summary>
    public bool isSelectAll = true;
    /// <summary>
    /// Request kind from the last ShowPopup call, passed on to the friend list.
    /// </summary>
    private int _type;
    public WS_FriendScroll _WS_FriendScroll;
    public GameObject tSelectAll;
    public GameObject tSend;
    public GameObject tSelectAll_kr;
    public GameObject tSend_kr;
    public GameObject buttonSend;
    

    void Start()
    {
        if(isSelectAll)
            CheckButton.SetActive(true);
        else
            CheckButton.SetActive(false);
    }
    /// <summary>
    /// Shows the _kr or the default objects. The default set also gets its texts from gameTextObj,
    /// with the select-all label shrunk to 0.9 for "Ge" and "Du".
    /// </summary>
    void initText(){
        if(GlobalVariable.c_gv.APP_COUNTY=="Kr"){
            
            TitleText.SetActive(false);
            tSelectAll.SetActive(false);
            tSend.SetActive(false);

            TitleText_kr.SetActive(true);
            tSelectAll_kr.SetActive(true);
            tSend_kr.SetActive(true);
        
        }else{  
            TitleText.SetActive(true);
            tSelectAll.SetActive(true);
            tSend.SetActive(true);

            TitleText_kr.SetActive(false);
            tSelectAll_kr.SetActive(false);
            tSend_kr.SetActive(false);

            tSelectAll.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[209]["text"];
            if(GlobalVariable.c_gv.APP_COUNTY=="Ge"){
                tSelectAll.GetComponent<tk2dTextMesh>().scale = new Vector3(0.9f,0.9f,0.9f);
            }
            if(GlobalVariable.c_gv.APP_COUNTY=="Du"){
                tSelectAll.GetComponent<tk2dTextMesh>().scale = new Vector3(0.9f,0.9f,0.9f);
            }
            tSend.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[85]["text"];
        }
    }

    /// <summary>
    /// The checks on __type are separate ifs, so a value that matches none of them leaves the title
    /// and POPUP_STATE unchanged.
    /// </summary>
    public void ShowPopup(int __type)
	{
        GlobalVariable.c_gv.bShowPopup = true;

        if (isTween == true)
        {
            return;
        }

        // The permission check runs first; the request branches below then read
        // isPermissionUserFriends.
        c_facebook.checkUserFirendsPermissions();

        string _buttonName = string.Empty;
        string _gaName = string.Empty;

        if (GlobalVariable.c_gv.bEff_on == true)
        {
            AudioController.Play(SoundCommon.ONPOPUPFADEIN);
        }
		initText();
        _type = __type;
        if (__type == POPUP_DEFINE.POPUP_INVITEFRIEND)
        {   
            if(GlobalVariable.c_gv.APP_COUNTY=="Kr")
                TitleText_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[77]["text"];
            else
                TitleText.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[77]["text"];
            POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_INVITEFRIEND;
            _buttonName = "Invite";
        }
		if (__type == POPUP_DEFINE.POPUP_ASKFORFLAGS)
		{
			if(GlobalVariable.c_gv.APP_COUNTY=="Kr"){
                TitleText_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[79]["text"];
            }else{
    			TitleText.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[79]["text"];
                if(GlobalVariable.c_gv.APP_COUNTY=="Ge"){
                    TitleText.GetComponent<tk2dTextMesh>().scale = new Vector3(0.9f,0.9f,0.9f);
                }
		    }
			POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_ASKFORFLAGS;
			_buttonName = "key_request";

            // When a logged-in user lacks the friends permission, the four request kinds ask for
            // it. The plain invite branch does not.
            if (GlobalVariable.c_gv.bLogin == true && c_facebook.isPermissionUserFriends == false)
            {
                c_facebook.LoginUserFriendsPermission();
            }
		}
		if (__type == POPUP_DEFINE.POPUP_ASKFORLIVES)
		{
			if(GlobalVariable.c_gv.APP_COUNTY=="Kr"){
                TitleText_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[78]["text"];
            }else{
    			TitleText.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[78]["text"];
		    }
			POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_ASKFORLIVES;
			_buttonName = "life_request";

            if (GlobalVariable.c_gv.bLogin == true && c_facebook.isPermissionUserFriends == false)
            {
                c_facebook.LoginUserFriendsPermission();
            }
		}
        if (__type == POPUP_DEFINE.POPUP_ASKFORMOVES)
        {
			 if(GlobalVariable.c_gv.APP_COUNTY=="Kr"){
                TitleText_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[80]["text"];
            }else{
                TitleText.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[80]["text"];
                if(GlobalVariable.c_gv.APP_COUNTY=="Du"){
                    TitleText.GetComponent<tk2dTextMesh>().scale = new Vector3(0.9f,0.9f,0.9f);
                }
                if(GlobalVariable.c_gv.APP_COUNTY=="Fr"){
                    TitleText.GetComponent<tk2dTextMesh>().scale = new Vector3(0.8f,0.8f,0.8f);
                }
                if(GlobalVariable.c_gv.APP_COUNTY=="En"){
                    TitleText.GetComponent<tk2dTextMesh>().scale = new Vector3(0.9f,0.9f,0.9f);
                }
                if(GlobalVariable.c_gv.APP_COUNTY=="Nr"){
                    TitleText.GetComponent<tk2dTextMesh>().scale = new Vector3(0.9f,0.9f,0.9f);
                }
                
		    }

			POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_ASKFORMOVES;
			_buttonName = "booster_request";

            if (GlobalVariable.c_gv.bLogin == true && c_facebook.isPermissionUserFriends == false)
            {
                c_facebook.LoginUserFriendsPermission();
            }
		}
        if (__type == POPUP_DEFINE.POPUP_HELPFRIENDS)
        {
			if(GlobalVariable.c_gv.APP_COUNTY=="Kr"){
                TitleText_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[77]["text"];
            }else{
                TitleText.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[77]["text"];
            }
            POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_HELPFRIENDS;
            _buttonName = "Help Friends";

            if (GlobalVariable.c_gv.bLogin == true && c_facebook.isPermissionUserFriends == false)
            {
                c_facebook.LoginUserFriendsPermission();
            }
        }

        // The overlay is shown only when iGameState is 2; TweenCompClose uses the same check
        // before hiding it.
        if (GlobalVariable.c_gv.iGameState == 2)
        {

            _WSLobby.BlockAlpha.SetActive(true);
            _gaName = "Lobby";
        }
        else
        {
            _gaName = "InGame";
        }

		

        isTween = true;
        Main.transform.localPosition = new Vector3(0, 900, -30.4f);
        Switch.SetActive(true);

		// The friend list is filled before the slide-in starts, so it is ready while the panel
		// moves.
		_WS_FriendScroll.SetFriendsList(_type);

        HOTween.To(Main.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1.05f, 0.95f, 1)).Ease(EaseType.EaseOutCirc).Delay(0.3f));
        HOTween.To(Main.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1)).Ease(EaseType.EaseInCirc).Delay(0.4f));
        HOTween.To(Main.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0, 0, -30.4f)).Ease(EaseType.EaseOutBack).OnComplete(TweenComp));
    }

    /// <summary>
    /// Ends the open animation and makes the send button pulse. Any earlier pulse is rewound and
    /// killed first, so the 1.07 scale is measured from the button's resting size.
    /// </summary>
    public void TweenComp()
    {
        HOTween.Rewind(buttonSend.transform);
        HOTween.Kill(buttonSend.transform);
        HOTween.To(buttonSend.transform, 0.7f, new TweenParms().Prop("localScale", buttonSend.transform.localScale*1.07f).Ease(EaseType.EaseInBack).Loops(int.MaxValue, LoopType.Yoyo));
        isTween = false;
    }

    /// <summary>
    /// Hides the loading indicator for the current text set before the slide-out.
    /// </summary>
    public void Close()
    {
        if (isTween == true)
        {
            return;
        }

		if(GlobalVariable.c_gv.APP_COUNTY == "Kr"){
			Loading.instance._Loading_k.SetActive(false);
		}else{
			Loading.instance._Loading.SetActive(false);
		}
        if (GlobalVariable.c_gv.bEff_on == true)
        {
            AudioController.Play(SoundCommon.ONPOPUPFADEOUT);
        }

        isTween = true;
        HOTween.To(Main.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0, 900, -30.4f)).Ease(EaseType.EaseInBack).OnComplete(TweenCompClose));
    }

    /// <summary>
    /// bShowPopup is cleared only when no other popups are queued. The overlay is also hidden only
    /// in that case and only when iGameState is 2, matching how ShowPopup showed it.
    /// </summary>
    public void TweenCompClose()
    {
        if (POPUP_DEFINE.POPUP_MANAGER.Count == 0)
        {
            GlobalVariable.c_gv.bShowPopup = false;

            if (GlobalVariable.c_gv.iGameState == 2)
            {
                _WSLobby.BlockAlpha.SetActive(false);
            }
        }

        POPUP_DEFINE.POPUP_STATE = 0;
        isTween = false;
        Switch.SetActive(false);
    }

    /// <summary>
    /// Flips isSelectAll and shows or hides CheckButton to match; a click sound plays if effects
    /// are on.
    /// </summary>
    public void SelectAllButton()
    {
        if (GlobalVariable.c_gv.bEff_on == true)
        {
            AudioController.Play(SoundCommon.ONBUTTONCLICK);
        }

        if (isSelectAll == true)
        {

            isSelectAll = false;
            CheckButton.SetActive(false);
        }
        else
        {
            isSelectAll = true;
            CheckButton.SetActive(true);
        }

    }

    public void InviteFriends()
    {
    }
}
