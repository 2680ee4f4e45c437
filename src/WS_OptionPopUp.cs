/*
 * Runs the lobby options popup. ShowPopup reads the global sound flags into the BGM and effect
 * button sprites, raises BlockAlpha and drops Main in from y 900. Close slides it back up, and
 * TweenCompClose hides it. The private isTween flag is set while either slide runs and is cleared
 * by TweenComp or TweenCompClose; the BGM, effect, quit and help handlers return early while it is
 * set. The two toggles write c_gv.bBg_on and c_gv.bEff_on and persist them with saveOptionData,
 * while help and quit leave through a no-internet popup, a support page or a scene change.
 */
using UnityEngine;

public class WS_OptionPopUp : MonoBehaviour {

    public GameObject Switch;
    public GameObject Main; 
    public WSLobby _WSLobby;

    /// <summary>
    /// True from the start of an open or close slide until that slide's OnComplete callback runs,
    /// so overlapping tweens and clicks during a slide are refused.
    /// </summary>
    private bool isTween;

    public GameObject tTitle;
    public GameObject tTitle_kr;

    private bool isOption;

    public GameObject BgmObj;
    public GameObject BgmOffObj;

    public GameObject EffectObj;
    public GameObject EffectOffObj;

    public GameObject loginedObj;
    public GameObject logiutObj;
    public GameObject andLogout;

    /// <summary>
    /// Shows tTitle_kr when APP_COUNTY is "Kr" and tTitle otherwise. On every open it also shows
    /// logiutObj and hides loginedObj.
    /// </summary>
    void initText()
    {
        if (DorteRia.Global.GlobalVariable.c_gv.APP_COUNTY == "Kr")
        {
            tTitle.SetActive(false);

            tTitle_kr.SetActive(true);
        }
        else
        {
            tTitle.SetActive(true);
            
            tTitle_kr.SetActive(false);
        }

        logiutObj.SetActive(true);
        loginedObj.SetActive(false);
    }

    public void ShowPopup()
    {
        // This is set before the isTween check, so it becomes true even when a running slide makes
        // the call return early.
        DorteRia.Global.GlobalVariable.c_gv.bShowPopup = true;
        if (isTween == true)
            return;

        if (DorteRia.Global.GlobalVariable.c_gv.bEff_on)
            AudioController.Play(SoundCommon.ONPOPUPFADEIN);

        // Both buttons are synced to the stored flags on each open; an off flag shows the _off
        // sprite plus the matching overlay object.
        if (DorteRia.Global.GlobalVariable.c_gv.bBg_on)
        {
            BgmObj.GetComponent<tk2dSprite>().SetSprite("Bt_option3");
            BgmOffObj.SetActive(false);
        }
        else
        {
            BgmObj.GetComponent<tk2dSprite>().SetSprite("Bt_option3_off");
            BgmOffObj.SetActive(true);
        }

        if (DorteRia.Global.GlobalVariable.c_gv.bEff_on)
        {
            EffectObj.GetComponent<tk2dSprite>().SetSprite("Bt_option2");
            EffectOffObj.SetActive(false);
        }
        else
        {
            EffectObj.GetComponent<tk2dSprite>().SetSprite("Bt_option2_off");
            EffectOffObj.SetActive(true);
        }

        _WSLobby.BlockAlpha.SetActive(true);

        initText();

        POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_OPTION;

        isTween = true;
        // Main is placed 900 units above its rest position and Switch is enabled before any tween
        // starts, so the panel is visible as it falls.
        this.Main.transform.localPosition = new Vector3(0, 900, -30.4f);
        Switch.SetActive(true);
        // The 0.5 s drop starts at once. At 0.3 s a 0.05 s tween squashes the scale to (1.05,
        // 0.95), and at 0.4 s another restores (1, 1), so the bounce lands inside the EaseOutBack
        // fall. Only the position tween's completion clears isTween.
        Holoville.HOTween.HOTween.To(this.Main.transform, 0.05f, new Holoville.HOTween.TweenParms().Prop("localScale", new Vector3(1.05f, 0.95f, 1)).Ease(Holoville.HOTween.EaseType.EaseOutCirc).Delay(0.3f));
        Holoville.HOTween.HOTween.To(this.Main.transform, 0.05f, new Holoville.HOTween.TweenParms().Prop("localScale", new Vector3(1, 1, 1)).Ease(Holoville.HOTween.EaseType.EaseInCirc).Delay(0.4f));
        Holoville.HOTween.HOTween.To(this.Main.transform, 0.5f, new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(0, 0, -30.4f)).Ease(Holoville.HOTween.EaseType.EaseOutBack).OnComplete(TweenComp));
    }
    public void TweenComp()
    {
        isTween = false;
    }

    public void Close()
    {
        if (isTween == true)
            return;

        if (DorteRia.Global.GlobalVariable.c_gv.bEff_on)
            AudioController.Play(SoundCommon.ONPOPUPFADEOUT);

        isTween = true;
        // Slides Main back up to y 900 over 0.3 s; the popup stays active until TweenCompClose
        // runs.
        Holoville.HOTween.HOTween.To(this.Main.transform, 0.3f, new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(0, 900, -30.4f)).Ease(Holoville.HOTween.EaseType.EaseInBack).OnComplete(TweenCompClose));
    }
    public void TweenCompClose()
    {
        // BlockAlpha and bShowPopup are released only when POPUP_MANAGER is empty. A popup queued
        // before the slide ends, as ClickHelpButton does, keeps the screen blocked.
        if (POPUP_DEFINE.POPUP_MANAGER.Count == 0)
        {
            _WSLobby.BlockAlpha.SetActive(false);
            DorteRia.Global.GlobalVariable.c_gv.bShowPopup = false;
        }
        // POPUP_STATE returns to 0 whether or not other popups are queued.
        POPUP_DEFINE.POPUP_STATE = 0;
        isTween = false;
        Switch.SetActive(false);
    }

    public void rankingButton()
    {
    }
    public void upjukButton()
    {
    }
    public void gamecenterButton()
    {
        Close();
    }

    public void ClickBGMButton()
    {
        if (isTween == true)
            return;

        if (DorteRia.Global.GlobalVariable.c_gv.bEff_on)
            AudioController.Play(SoundCommon.ONBUTTONCLICK);

        // Turning music off stops every AudioController sound, not only the BGM. Turning it on
        // restarts LOBBYBGM.
        if (DorteRia.Global.GlobalVariable.c_gv.bBg_on)
        {
            AudioController.StopAll();
            DorteRia.Global.GlobalVariable.c_gv.bBg_on = false;
            BgmObj.GetComponent<tk2dSprite>().SetSprite("Bt_option3_off");
            BgmOffObj.SetActive(true);
        }
        else
        {
            DorteRia.Global.GlobalVariable.c_gv.bBg_on = true;

            if (DorteRia.Global.GlobalVariable.c_gv.bBg_on)
                AudioController.Play(SoundCommon.LOBBYBGM);

            BgmObj.GetComponent<tk2dSprite>().SetSprite("Bt_option3");
            BgmOffObj.SetActive(false);
        }
        // This runs after either branch, so the saved option always matches the new button state.
        DorteRia.Data.c_data.saveOptionData();
    }

    public void ClickEffectButton()
    {
        if (isTween == true)
            return;

        // The click uses the old flag value, so switching effects off still plays a click and
        // switching them on does not.
        if (DorteRia.Global.GlobalVariable.c_gv.bEff_on)
            AudioController.Play(SoundCommon.ONBUTTONCLICK);

        if (DorteRia.Global.GlobalVariable.c_gv.bEff_on)
        {
            DorteRia.Global.GlobalVariable.c_gv.bEff_on = false;
            EffectObj.GetComponent<tk2dSprite>().SetSprite("Bt_option2_off");
            EffectOffObj.SetActive(true);
        }
        else
        {
            DorteRia.Global.GlobalVariable.c_gv.bEff_on = true;
            EffectObj.GetComponent<tk2dSprite>().SetSprite("Bt_option2");
            EffectOffObj.SetActive(false);
        }
        DorteRia.Data.c_data.saveOptionData();
    }




    public void ClickQuitButton()
    {
        if (isTween == true)
            return;

        if (DorteRia.Global.GlobalVariable.c_gv.bEff_on)
            AudioController.Play(SoundCommon.ONBUTTONCLICK);

        // This leaves for MainScene without the close slide. bShowPopup is cleared here because no
        // TweenCompClose follows.
        DorteRia.Global.GlobalVariable.c_gv.bMoveToMain = true;
        DorteRia.Global.GlobalVariable.c_gv.bShowPopup = false;
        c_scenemanager.instance.MoveToScene("MainScene", 1);
    }

    public void ClickHelpButton()
    {
        if (isTween == true)
            return;

        if (DorteRia.Global.GlobalVariable.c_gv.bEff_on)
            AudioController.Play(SoundCommon.ONBUTTONCLICK);

        // An offline-login session is handled like having no network: the popup slides out and
        // POPUP_NOINTERNET is queued, which keeps BlockAlpha on when the close completes.
        if (DorteRia.Global.GlobalVariable.c_gv.isOfflineLogin)
        {
            Close();
            POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
            return;
        }

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Close();
            POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
        }
        else
        {
             // With a network, the support page opens in the system browser and this popup stays
             // open.
             Application.OpenURL("https://support.example/hc/en-us/categories/204616048-Water-Splash");
        }
    }
}
