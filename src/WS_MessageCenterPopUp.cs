using UnityEngine;
using Holoville.HOTween;
using DorteRia.Global;
using DorteRia.Network;
using DorteRia.Network.Bridge;
using DorteRia.Networks;
using DorteRia.Define;
using DorteRia.Tool;
using GlobalVariable = DorteRia.Global.GlobalVariable;

#if UNITY_ANDROID
using SimpleJSON;

using BestHTTP;
#endif

public class WS_MessageCenterPopUp : MonoBehaviour {
    public GameObject Main;
    public GameObject Switch;

    public WSLobby _WSLobby;

    private bool isTween;

    public WS_MessageScroll _WS_MessageScroll;

    public GameObject tTitle;
    public GameObject tTitle_kr;

    // Use this for initialization
    void Start () {
    }
    
    // Update is called once per frame
    void Update () {

    }

    void initText()
    {
        if(GlobalVariable.c_gv.APP_COUNTY == "Kr")
        {
            tTitle.SetActive(false);
            tTitle_kr.SetActive(true);

            tTitle_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[86]["text"];
        }
        else
        {
            tTitle.SetActive(true);
            tTitle_kr.SetActive(false);

            tTitle.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[86]["text"];
        }
    }

    public void ShowPopUp()
    {
        GlobalVariable.c_gv.bShowPopup = true;
        if (isTween)
        {
            return;
        }
        initText();
        _WSLobby.BlockAlpha.SetActive(true);
        if (GlobalVariable.c_gv.bEff_on)
        {
            AudioController.Play(SoundCommon.ONPOPUPFADEIN);
        }
        POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_MESSAGECENTER;

        isTween = true;

        Main.transform.localPosition = new Vector3(0f, 900f, -30.4f);

        Switch.SetActive(true);

        _WS_MessageScroll.SetFriendsList();
        
        HOTween.To(Main.transform, 0.05f,
               new TweenParms().Prop("localScale", new Vector3(1.05f, 0.95f, 1f)).Ease(EaseType.EaseOutCirc).Delay(0.3f));
        HOTween.To(Main.transform, 0.05f,
                   new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseInCirc).Delay(0.4f));
        HOTween.To(Main.transform, 0.5f,
                   new TweenParms().Prop("localPosition", new Vector3(0f, 0f, -30.4f)).Ease(EaseType.EaseOutBack).OnComplete(TweenComp));

    }

    public void TweenComp()
    {
        isTween = false;
    }


    public void ClosePopUp()
    {
        if (isTween || POPUP_DEFINE.POPUP_STATE == 0)
        {
            return;
        }

        if (GlobalVariable.c_gv.bEff_on)
        {
            AudioController.Play(SoundCommon.ONPOPUPFADEOUT);
        }
       
        isTween = true;
        GlobalVariable.c_gv.isMessageFirst = false;
        HOTween.To(Main.transform, 0.3f,
                   new TweenParms().Prop("localPosition", new Vector3(0f, 900f, -30.4f)).Ease(EaseType.EaseInBack).OnComplete(TweenCompClose));

    }

    public void TweenCompClose()
    {
        POPUP_DEFINE.POPUP_STATE = 0;
        isTween = false;
        Switch.SetActive(false);
        if (POPUP_DEFINE.POPUP_MANAGER.Count == 0)
        {
            GlobalVariable.c_gv.bShowPopup = false;
            _WSLobby.BlockAlpha.SetActive(false);
        }
    }

}
