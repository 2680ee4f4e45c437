/*
 * Shows a popup announcing a boost item unlocked at certain player levels, using either the Korean
 * or the default set of text objects. When the player is logged in, it also sends an item reward
 * request and a share story. ShowPopUp sets the shared popup flags, fills the texts through
 * initText and then initItem, and slides Main down from y 900 to 0. The isTween flag blocks
 * reopening or closing while a slide runs; TweenComp or TweenCompClose clears it. TweenComp starts
 * a looping pulse on the share button, which TweenCompClose rewinds and kills. ShareButton posts
 * the remembered item name through c_facebook, asking for publish permission first when needed,
 * and then closes the popup.
 */
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using DorteRia.Global;
using DorteRia.Networks;
using GlobalVariable = DorteRia.Global.GlobalVariable;

public class WS_BoostItemUnlockPopUp : MonoBehaviour
{
    public GameObject Main;
    public GameObject Switch;
    public WSLobby _WSLobby;
    
    /// <summary>
    /// True while an open or close slide is running; ShowPopUp and ClosePopUp return early while it
    /// is set, and the tween completion callbacks clear it.
    /// </summary>
    bool isTween = false;

    public GameObject _ItemName;
    public GameObject _ItemName_kr;
    public GameObject _ItemImg;

    public GameObject tTitle;
    public GameObject tdes1;
    public GameObject tdes2;
    public GameObject tPass;

    public GameObject tTitle_kr;
    public GameObject tdes1_kr;
    public GameObject tdes2_kr;
    public GameObject tPass_kr;

    public GameObject buttonShare;

    /// <summary>
    /// English item name that initItem sets for levels 5, 8 or 13, later passed to
    /// c_facebook.PostItemUnlock; at any other level it keeps its previous value.
    /// </summary>
    string itemNameText = string.Empty;

    /// <summary>
    /// APP_COUNTY == "Kr" picks which text set is visible: the _kr objects are written through
    /// EasyFontTextMesh.Text, the others through tk2dTextMesh.text. Both branches fill the title,
    /// the second description and the pass text from the same gameTextObj entries, leaving the item
    /// name and first description to initItem.
    /// </summary>
    void initText()
    {
        if (GlobalVariable.c_gv.APP_COUNTY == "Kr")
        {
            _ItemName.SetActive(false);
            tTitle.SetActive(false);
            tdes1.SetActive(false);
            tdes2.SetActive(false);
            tPass.SetActive(false);

            _ItemName_kr.SetActive(true);
            tTitle_kr.SetActive(true);
            tdes1_kr.SetActive(true);
            tdes2_kr.SetActive(true);
            tPass_kr.SetActive(true);

            tTitle_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[34]["text"];
            tdes2_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[41]["text"];
            tPass_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[203]["text"];
        }
        else
        {
            _ItemName.SetActive(true);
            tTitle.SetActive(true);
            tdes1.SetActive(true);
            tdes2.SetActive(true);
            tPass.SetActive(true);

            _ItemName_kr.SetActive(false);
            tTitle_kr.SetActive(false);
            tdes1_kr.SetActive(false);
            tdes2_kr.SetActive(false);
            tPass_kr.SetActive(false);

            tTitle.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[34]["text"];
            tdes2.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[41]["text"];
            tPass.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[203]["text"];
        }
    }

    public void ShowPopUp()
    {
        // bShowPopup is set before the isTween check, so it becomes true even when the call
        // returns early during a running slide.
        GlobalVariable.c_gv.bShowPopup = true;
        if (isTween == true) return;

        initText();
        // initItem runs after initText, so its pass text replaces the one initText just wrote.
        initItem();

        if (GlobalVariable.c_gv.bEff_on == true)
            AudioController.Play(SoundCommon.ONPOPUPFADEIN);

        _WSLobby.BlockAlpha.SetActive(true);
        // Marks this popup as the active one; TweenCompClose resets POPUP_STATE to 0.
        POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_BOOSTITEMUNLOCK;
        isTween = true;

        // Main is placed off-screen at y 900 before Switch is activated, so the panel is not drawn
        // at its resting spot for a frame.
        Main.transform.localPosition = new Vector3(0, 900, -30.4f);
        Switch.SetActive(true);

        // The three tweens run together. The slide takes 0.5 s, while the two 0.05 s scale tweens
        // are delayed to 0.3 s and 0.4 s, squashing to 1.05 by 0.95 and then back to 1 near the
        // end of the slide. Only the slide's OnComplete clears isTween.
        HOTween.To(Main.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1.05f, 0.95f, 1f)).Ease(EaseType.EaseOutCirc).Delay(0.3f));
        HOTween.To(Main.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseInCirc).Delay(0.4f));
        HOTween.To(Main.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0, 0, -30.4f)).Ease(EaseType.EaseOutBack).OnComplete(TweenComp));
    }

    /// <summary>
    /// Chooses the pass text by login state, then fills the name, description and icon for
    /// myInfo.game_level. At levels 5, 8 and 13, a logged-in player also triggers an ITEM_REWARD
    /// post with iid 1, 2 or 3 and an open graph story. The level tests are separate ifs with
    /// distinct values, so at most one block runs; at any other level the previous name, image and
    /// itemNameText stay unchanged.
    /// </summary>
    void initItem()
    {
        // Logged-in players get gameTextObj entry 203 and others get entry 21, written into
        // whichever text set initText made visible.
        if (GlobalVariable.c_gv.bLogin == true)
        {
            if (GlobalVariable.c_gv.APP_COUNTY == "Kr")
            {
                tPass_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[203]["text"];
            }
            else
            {
                tPass.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[203]["text"];
            }
        }
        else
        {
            if (GlobalVariable.c_gv.APP_COUNTY == "Kr")
            {
                tPass_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[21]["text"];
            }
            else
            {
                tPass.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[21]["text"];
            }
        }

        if (GlobalVariable.c_gv.myInfo.game_level == 5)
        {
            itemNameText = "Cross Balloon";

            if (DorteRia.Global.GlobalVariable.c_gv.APP_COUNTY == "Kr")
            {
                _ItemName_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[35]["text"];
                tdes1_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[38]["text"];
            }
            else
            {
                _ItemName.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[35]["text"];
                tdes1.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[38]["text"];
            }
            _ItemImg.GetComponent<tk2dSprite>().SetSprite("Icon_Item7");

            if (GlobalVariable.c_gv.bLogin == true)
            {
                // This request is sent each time ShowPopUp gets past its isTween check at this
                // level while logged in, with the current access token.
                Dictionary<string, string> sendParams = new Dictionary<string, string>();
                sendParams.Add("iid", "1");
                sendParams.Add("access_token", c_facebook.s_userAccessToken);
                c_network.setPost(DorteRia.Define.c_url.ITEM_REWARD, sendParams, POST_TYPE.REWARD_ITEM, false);

                c_facebook.OpenGraphForItemUnlock("Add Cross Balloon");
            }
        }
        if (GlobalVariable.c_gv.myInfo.game_level == 8)
        {
            itemNameText = "Color Balloon";

            if (DorteRia.Global.GlobalVariable.c_gv.APP_COUNTY == "Kr")
            {
                _ItemName_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[36]["text"];
                tdes1_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[39]["text"] ;
            }
            else
            {
                _ItemName.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[36]["text"];
                tdes1.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[39]["text"] ;
            }
            _ItemImg.GetComponent<tk2dSprite>().SetSprite("Icon_Item3");

            if (GlobalVariable.c_gv.bLogin == true)
            {
                Dictionary<string, string> sendParams = new Dictionary<string, string>();
                sendParams.Add("iid", "2");
                sendParams.Add("access_token", c_facebook.s_userAccessToken);
                c_network.setPost(DorteRia.Define.c_url.ITEM_REWARD, sendParams, POST_TYPE.REWARD_ITEM, false);

                c_facebook.OpenGraphForItemUnlock("Add Color Balloon");
            }
        }
        if (GlobalVariable.c_gv.myInfo.game_level == 13)
        {
            itemNameText = "5 Moves";

            if (DorteRia.Global.GlobalVariable.c_gv.APP_COUNTY == "Kr")
            {
                _ItemName_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[37]["text"];
                tdes1_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[40]["text"] ;
            }
            else
            {
                _ItemName.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[37]["text"];
                tdes1.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[40]["text"] ;
            }
            _ItemImg.GetComponent<tk2dSprite>().SetSprite("Icon_Item5");

            if (GlobalVariable.c_gv.bLogin == true)
            {
                Dictionary<string, string> sendParams = new Dictionary<string, string>();
                sendParams.Add("iid", "3");
                sendParams.Add("access_token", c_facebook.s_userAccessToken);
                c_network.setPost(DorteRia.Define.c_url.ITEM_REWARD, sendParams, POST_TYPE.REWARD_ITEM, false);

                c_facebook.OpenGraphForItemUnlock("Add 5 Moves");
            }
        }
    }

    /// <summary>
    /// Runs when the opening slide finishes. It starts an endless yoyo scaling the share button
    /// between its current scale and 1.07 times that, then clears isTween so the popup can be
    /// closed.
    /// </summary>
    public void TweenComp()
    {
        HOTween.To(buttonShare.transform, 0.7f, new TweenParms().Prop("localScale", buttonShare.transform.localScale * 1.07f).Ease(EaseType.EaseInBack).Loops(int.MaxValue, LoopType.Yoyo));
        isTween = false;
    }

    /// <summary>
    /// Ignored while a slide runs; otherwise slides Main back up to y 900 over 0.3 s, and
    /// TweenCompClose finishes the cleanup.
    /// </summary>
    public void ClosePopUp()
    {
        if (isTween == true) return;

        if (GlobalVariable.c_gv.bEff_on == true)
            AudioController.Play(SoundCommon.ONPOPUPFADEOUT);

        isTween = true;
        HOTween.To(Main.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0, 900, -30.4f)).Ease(EaseType.EaseInBack).OnComplete(TweenCompClose));
    }

    public void TweenCompClose()
    {
        // BlockAlpha is hidden only when POPUP_MANAGER holds no entries, while bShowPopup and
        // POPUP_STATE are reset in every case.
        if (POPUP_DEFINE.POPUP_MANAGER.Count == 0) _WSLobby.BlockAlpha.SetActive(false);
        GlobalVariable.c_gv.bShowPopup = false;

        POPUP_DEFINE.POPUP_STATE = 0;
        isTween = false;
        // Rewind returns the button to its starting scale before Kill stops the endless pulse, so
        // the next TweenComp pulses from the resting size.
        HOTween.Rewind(buttonShare.transform);
        HOTween.Kill(buttonShare.transform);
        Switch.SetActive(false);
    }

    /// <summary>
    /// When logged in with publish permission, this posts at once. Otherwise it clears any pending
    /// PostPublishPermissionProcess handler and subscribes PostFacebookFeed before requesting the
    /// permission, leaving only that handler waiting. The popup closes in every case without
    /// waiting for the post.
    /// </summary>
    public void ShareButton()
    {
        if (GlobalVariable.c_gv.bLogin == true)
        {
            if (c_facebook.isPermissionPublishAction == true)
            {
                PostFacebookFeed();
            }
            else
            {
                if (c_facebook.PostPublishPermissionProcess != null)
                    c_facebook.PostPublishPermissionProcess = null;

                c_facebook.PostPublishPermissionProcess += PostFacebookFeed;
                c_facebook.LoginPublishPermission();
            }
        }

        ClosePopUp();
    }

    /// <summary>
    /// Clearing the callback after posting keeps a later permission grant from posting the same
    /// item again.
    /// </summary>
    void PostFacebookFeed()
    {
        c_facebook.PostItemUnlock(itemNameText);
        c_facebook.PostPublishPermissionProcess = null;
    }
}
