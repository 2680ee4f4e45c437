/*
 * Runs the lobby popup that offers to open the next gate. ShowPopup drops the panel in with tweens
 * and sets the shared popup flags, then Close slides it back out. TweenCompClose clears those
 * flags unless POPUP_DEFINE.POPUP_MANAGER still holds queued popups. setUserPhoto looks up up to
 * three sender uids for a stage and asks WS_BufferManager for their pictures, and SetImg1 to
 * SetImg3 place each returned texture in its own slot. OpenNewStage subscribes CompleteOpen to
 * c_network.onCompleteOpenGateEvent before posting the request. On completion it marks the box
 * opened, tells LB_StageManager, queues the stage-unlock popup and closes. isTween blocks opening
 * or closing while a slide is still running.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

using DorteRia.Global;
using GlobalVariable = DorteRia.Global.GlobalVariable;

public class WS_OpenNewStageUnlock : MonoBehaviour
{
    public GameObject Switch;
    public GameObject Main;
    public WSLobby _WSLobby;
    private bool isTween = false;
    public GameObject photo1;
    public GameObject photo2;
    public GameObject photo3;
    public GameObject tTitle;
    public GameObject tdes1;
    public GameObject tdes2;
    public GameObject tPass;
    public GameObject tTitle_kr;
    public GameObject tdes1_kr;
    public GameObject tdes2_kr;
    public GameObject tPass_kr;
    public GameObject buttonOpen;

    private int _keyCount;

    /// <summary>
    /// Both language branches fill their text from the same gameTextObj entries, 44 to 47. Only the
    /// text renderer differs: EasyFontTextMesh for "Kr", tk2dTextMesh otherwise.
    /// </summary>
    void initText()
    {


        if (DorteRia.Global.GlobalVariable.c_gv.APP_COUNTY == "Kr")
        {
            tTitle.SetActive(false);
            tdes1.SetActive(false);
            tdes2.SetActive(false);
            tPass.SetActive(false);

            tTitle_kr.SetActive(true);
            tdes1_kr.SetActive(true);
            tdes2_kr.SetActive(true);
            tPass_kr.SetActive(true);

            tTitle_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[44]["text"];
            tdes1_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[45]["text"];
            tdes2_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[46]["text"];
            tPass_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[47]["text"];
        }
        else
        {
            tTitle.SetActive(true);
            tdes1.SetActive(true);
            tdes2.SetActive(true);
            tPass.SetActive(true);

            tTitle_kr.SetActive(false);
            tdes1_kr.SetActive(false);
            tdes2_kr.SetActive(false);
            tPass_kr.SetActive(false);

            tTitle.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[44]["text"];
            tdes1.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[45]["text"];
            tdes2.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[46]["text"];
            tPass.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[47]["text"];
            // For "Fr", the title and first description are scaled to 0.7.
            if(GlobalVariable.c_gv.APP_COUNTY == "Fr")
            {
                tTitle.GetComponent<tk2dTextMesh>().scale = new Vector3(0.7f, 0.7f, 0.7f);
                tdes1.GetComponent<tk2dTextMesh>().scale = new Vector3(0.7f, 0.7f, 0.7f);
            }
        }
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public void ShowPopup()
    {
        // _keyCount and bShowPopup are reset before the isTween check, so they change even when a
        // running tween makes this call return early.
        _keyCount = 0;

        DorteRia.Global.GlobalVariable.c_gv.bShowPopup = true;
        if (isTween)
        {
            return;
        }

        if (GlobalVariable.c_gv.bEff_on)
        {
            AudioController.Play(SoundCommon.ONPOPUPFADEIN);
        }
        _WSLobby.BlockAlpha.SetActive(true);
        initText();

        POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_OPENNEWSTAGE;
        isTween = true;
        // The panel starts 900 units above its rest position. It slides down in 0.5 s with an
        // overshoot, while two short scale tweens at 0.3 s and 0.4 s squash it and restore it as
        // it lands.
        Main.transform.localPosition = new Vector3(0f, 900f, -30.4f);
        Switch.SetActive(true);

        HOTween.To(Main.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1.05f, 0.95f, 1f)).Ease(EaseType.EaseOutCirc).Delay(0.3f));
        HOTween.To(Main.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseInCirc).Delay(0.4f));
        HOTween.To(Main.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0f, 0f, -30.4f)).Ease(EaseType.EaseOutBack).OnComplete(TweenComp));
    }

    public void TweenComp()
    {
        // Existing button tweens are rewound to the original scale and killed first. The pulse
        // below then always scales from the base size, and repeated openings do not stack pulses.
        HOTween.Rewind(buttonOpen.transform);
        HOTween.Kill(buttonOpen.transform);
        // Yoyo looping with int.MaxValue loops keeps the button growing to 1.07 times its size and
        // shrinking back for as long as the tween lives.
        HOTween.To(buttonOpen.transform, 0.7f, new TweenParms().Prop("localScale", buttonOpen.transform.localScale *1.07f).Ease(EaseType.EaseInBack).Loops(int.MaxValue, LoopType.Yoyo));
        isTween = false;
    }

    public void Close()
    {
        if (isTween)
            return;

        if (GlobalVariable.c_gv.bEff_on)
        {
            AudioController.Play(SoundCommon.ONPOPUPFADEOUT);
        }
        isTween = true;
        // The exit slide runs in 0.3 s, and TweenCompClose finishes the teardown once it ends.
        HOTween.To(Main.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0, 900f, -30.4f)).Ease(EaseType.EaseInBack).OnComplete(TweenCompClose));

        // Closing while levelZone is 2 also records an app launch event.
        if (DorteRia.Global.GlobalVariable.c_gv.levelZone == 2)
        {
            DorteRia.Networks.c_facebook.AppEvent_Launch("32. First Gate Unlocked", 0, 0);
        }
    }

    public void TweenCompClose()
    {
        // When another popup is still queued, for example the one CompleteOpen adds, the block
        // layer and bShowPopup stay on for it.
        if (POPUP_DEFINE.POPUP_MANAGER.Count == 0)
        {
            GlobalVariable.c_gv.bShowPopup = false;
            _WSLobby.BlockAlpha.SetActive(false);
        }
        POPUP_DEFINE.POPUP_STATE = 0;
        
        isTween = false;

        Switch.SetActive(false);
    }

    public void setUserPhoto(int _stage)
    {
        // Every slot starts as "-2". Without a login it stays that way, so no picture is
        // requested.
        string[] _photoArray = new string[] { "-2", "-2", "-2" };
        if (DorteRia.Global.GlobalVariable.c_gv.bLogin)
        {
            // Sender lists are indexed from _stage - 2; stage 3 reads entry 1. Each listed
            // sender's uid goes into the next slot.
            for (int i = 0; i < DorteRia.Networks.c_xml.keySenderInfoObj[_stage-2].Count; i++)
            {
                _photoArray[i] = DorteRia.Networks.c_xml.keySenderInfoObj[_stage-2][i]["uid"];
                Debug.Log(_photoArray[i]);
            }
        }

        // Slots holding "-1" or "-2" request nothing. Every other slot counts toward _keyCount and
        // asks for its picture with the callback for that position.
        if (_photoArray[0]=="-1" || _photoArray[0]=="-2")
        {
        }
        else
        {
            _keyCount += 1;
            WS_BufferManager.instance.GetImage(_photoArray[0], new WS_BufferManager.ResponseImgDelegate (SetImg1));

        }

        if (_photoArray[1] == "-1" || _photoArray[1] == "-2" )
        {
        }
        else
        {
            _keyCount += 1;
            WS_BufferManager.instance.GetImage(_photoArray[1], new WS_BufferManager.ResponseImgDelegate(SetImg2));
        }

        if (_photoArray[2] == "-1" || _photoArray[2] == "-2" )
        {
        }
        else
        {
            _keyCount += 1;
            WS_BufferManager.instance.GetImage(_photoArray[2], new WS_BufferManager.ResponseImgDelegate (SetImg3));
        }
    }

    void SetImg1(Texture2D img2D)
    {
        // A null texture leaves the photo1 placeholder visible instead of a picture.
        if (img2D != null)
        {
            // If the game state has moved away from WS_BufferManager.tmpTarget since the request,
            // the texture is dropped without building a sprite.
            if (GlobalVariable.c_gv.iGameState != WS_BufferManager.instance.tmpTarget) { return; }
            img2D.anisoLevel = 0;
            img2D.wrapMode = TextureWrapMode.Clamp;
            tk2dSpriteCollectionSize scs = tk2dSpriteCollectionSize.ForTk2dCamera();
            Rect rect = new Rect(0, 0, img2D.width, img2D.height);
            Vector2 anchor = new Vector2(rect.width / 2, rect.height / 2);
            // The anchor at half width and height centres the new tk2d sprite on its texture.
            GameObject ImgSpr = tk2dSprite.CreateFromTexture<tk2dSprite>(img2D, scs, rect, anchor);

            // The generated sprite collection is parented under this popup, and the sprite itself
            // under the object named "Popup_StageUnlock". Both then follow that hierarchy.
            ImgSpr.GetComponent<tk2dSprite>().Collection.transform.parent = gameObject.transform;
            ImgSpr.transform.parent = GameObject.Find("Popup_StageUnlock").transform;

            ImgSpr.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
            // Slot 1 is the left of three pictures that share the same y and depth. Slot 2 sits
            // near x 0, and slot 3 at x 138.
            ImgSpr.transform.localPosition = new Vector3(-140.869f, 120.6147f, -0.2020016f);
            ImgSpr.layer = LayerMask.NameToLayer("Picture");
            // The placeholder is hidden once the real picture is in place.
            photo1.SetActive(false);
        }
        else
        {
            photo1.SetActive(true);
        }
    }

    /// <summary>
    /// Same steps as SetImg1 for the middle slot and photo2.
    /// </summary>
    void SetImg2(Texture2D img2D)
    {
        if (img2D != null)
        {
            if (GlobalVariable.c_gv.iGameState != WS_BufferManager.instance.tmpTarget) { return; }
            img2D.anisoLevel = 0;
            img2D.wrapMode = TextureWrapMode.Clamp;
            tk2dSpriteCollectionSize scs = tk2dSpriteCollectionSize.ForTk2dCamera();
            Rect rect = new Rect(0, 0, img2D.width, img2D.height);
            Vector2 anchor = new Vector2(rect.width / 2, rect.height / 2);
            GameObject ImgSpr2 = tk2dSprite.CreateFromTexture<tk2dSprite>(img2D, scs, rect, anchor);

            ImgSpr2.GetComponent<tk2dSprite>().Collection.transform.parent = gameObject.transform;
            ImgSpr2.transform.parent = GameObject.Find("Popup_StageUnlock").transform;

            ImgSpr2.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
            ImgSpr2.transform.localPosition = new Vector3(-0.8113708f, 120.6147f, -0.2020016f);
            ImgSpr2.layer = LayerMask.NameToLayer("Picture");
            photo2.SetActive(false);
        }
        else
        {
            photo2.SetActive(true);
        }
    }

    /// <summary>
    /// Same steps as SetImg1 for the right slot and photo3.
    /// </summary>
    void SetImg3(Texture2D img2D)
    {
        if (img2D != null)
        {
            if (GlobalVariable.c_gv.iGameState != WS_BufferManager.instance.tmpTarget) { return; }
            img2D.anisoLevel = 0;
            img2D.wrapMode = TextureWrapMode.Clamp;
            tk2dSpriteCollectionSize scs = tk2dSpriteCollectionSize.ForTk2dCamera();
            Rect rect = new Rect(0, 0, img2D.width, img2D.height);
            Vector2 anchor = new Vector2(rect.width / 2, rect.height / 2);
            GameObject ImgSpr3 = tk2dSprite.CreateFromTexture<tk2dSprite>(img2D, scs, rect, anchor);

            ImgSpr3.GetComponent<tk2dSprite>().Collection.transform.parent = gameObject.transform;
            ImgSpr3.transform.parent = GameObject.Find("Popup_StageUnlock").transform;

            ImgSpr3.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
            ImgSpr3.transform.localPosition = new Vector3(137.9905f, 120.6147f, -0.2020016f);
            ImgSpr3.layer = LayerMask.NameToLayer("Picture");
            photo3.SetActive(false);
        }
        else
        {
            photo3.SetActive(true);
        }
    }

    public void OpenNewStage()
    {
        if (GlobalVariable.c_gv.bEff_on)
        {
            // The click sound plays even when a request already in flight makes this tap return
            // without doing anything.
            AudioController.Play(SoundCommon.ONBUTTONCLICK);
        }

        if (DorteRia.Global.GlobalVariable.c_gv.isNetworking)
        {
            return;
        }

        // Subscribed before posting; CompleteOpen removes it, and any earlier subscription is
        // dropped first so a repeat tap keeps a single handler.
        DorteRia.Networks.c_network.onCompleteOpenGateEvent -= CompleteOpen;
        DorteRia.Networks.c_network.onCompleteOpenGateEvent += CompleteOpen;

        Dictionary<string, string> dic = new Dictionary<string, string>();
        // The gate id sent is levelZone - 1; levelZone 3 sends "2".
        dic.Add("tid", (DorteRia.Global.GlobalVariable.c_gv.levelZone - 1).ToString());
        dic.Add("target_id", "1");
        // Logged-in users send their access token to OPEN_GATE. Others send unique_id and ccid,
        // plus uid to OPEN_GATE when isFBLogin is set, or to OPEN_GATE_NF when it is not.
        if (DorteRia.Global.GlobalVariable.c_gv.bLogin)
        {
            dic.Add("access_token", DorteRia.Networks.c_facebook.s_userAccessToken);
            DorteRia.Networks.c_network.setPost(DorteRia.Define.c_url.OPEN_GATE, dic, 13, false);
            int TotalStarPoint = 0;
            for(int s = 0; s < DorteRia.Networks.c_xml.gameInfoObj.Count; s++)
            {
                // TotalStarPoint adds the user's star points for each gameInfoObj entry whose
                // area_id equals the gate id posted above.
                if(DorteRia.Networks.c_xml.gameInfoObj[s]["area_id"] == (DorteRia.Global.GlobalVariable.c_gv.levelZone - 1).ToString())
                {
                    TotalStarPoint += DorteRia.Networks.c_xml.getUserLevelStarPoint(int.Parse(DorteRia.Networks.c_xml.gameInfoObj[s]["gid"]));
                }
            }
  
        }
        else
        {
            dic.Add("unique_id", DorteRia.Global.GlobalVariable.c_gv.sUnique_id);
            dic.Add("ccid", DorteRia.Global.GlobalVariable.c_gv.sCid);
            if (DorteRia.Global.GlobalVariable.c_gv.isFBLogin)
            {
                dic.Add("uid", DorteRia.Global.GlobalVariable.c_gv.sGuest_uid);
                DorteRia.Networks.c_network.setPost(DorteRia.Define.c_url.OPEN_GATE, dic, 13, false);
            }
            else
            {
                DorteRia.Networks.c_network.setPost(DorteRia.Define.c_url.OPEN_GATE_NF, dic, 13, false);
            }
        }

        // An offline login also stores the opened gate locally, alongside the post. The free-key
        // waiting time is reset on every path that reaches this point.
        if (DorteRia.Global.GlobalVariable.c_gv.isOfflineLogin)
        {
            DorteRia.Networks.c_xml.LocalSaveOpenGate(DorteRia.Global.GlobalVariable.c_gv.levelZone - 1);
        }        
        DorteRia.Data.c_data.resetLocalFreeKeyWaitingTime();
    }

    private void CompleteOpen()
    {
        // The handler removes itself first, so each completion event is handled once.
        DorteRia.Networks.c_network.onCompleteOpenGateEvent -= CompleteOpen;

        // The box index is levelZone - 2, one below the posted gate id: levelZone 3 posts "2" and
        // marks box 1 opened.
        DorteRia.Networks.c_xml.tBoxInfoObj[DorteRia.Global.GlobalVariable.c_gv.levelZone - 2]["opened"] = "true";
        LB_StageManager.instance.OpenNewStage();

        // The unlock popup is queued before Close. TweenCompClose then sees a non-empty
        // POPUP_MANAGER and leaves the block layer up for that popup.
        POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NEWSTAGEUNLOCK);
        Close();        
    }
}
