/*
 * Runs an in-game notice popup that drops in from above, lists notice entries from NoticeManager
 * as rows, and lets one row at a time expand its description. ShowPopup sets text, update button
 * and check icon, builds the rows once, then tweens Main down and marks the game and popup state
 * as showing the notice. Close tweens it back up, and TweenCompClose restores play state and
 * collapses and rescrolls the list. The shared isTween flag blocks ShowPopup and Close while an
 * open or close tween runs. SelectedItemIndex (-1 for none) drives row layout, scroll length and
 * scrolling.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Holoville.HOTween;

public class InGameNoticePopUp : MonoBehaviour {

    /// <summary>
    /// Row spacing and first-row Y for the list: rows sit at 100, -30, -160 and so on.
    /// </summary>
    private const int ItemHeight = 130;
    private const int ItemStartPosY = 100;
    private const int ItemBasicScrollRange = 71;
    private const int MaxItemCountInScreen = 3;
    /// <summary>
    /// Extra height an expanded row adds, so rows below the selected one are pushed down by this
    /// amount.
    /// </summary>
    private const float DescriptionBoxHeight = 328f;

    /// <summary>
    /// Index of the row whose description is open, or -1 when none is; SetContentLength,
    /// RearrangeNoticeItems and ScrollItemContents all read it.
    /// </summary>
    private int SelectedItemIndex = -1;
    public GameObject Switch;
    public GameObject Main;
    public Game _Game;
    // Title Text
    public GameObject TitleText;
    public GameObject MessageText;
    public GameObject TitleText_kr;
    public GameObject MessageText_kr;
    // CheckButton
    public GameObject CheckButton;
    public GameObject CheckIcon;
    // UpdateButton
    public GameObject UpdateButton;
    public GameObject UpdateText;
    public GameObject UpdateText_kr;
    // Contents
    public GameObject ItemScroll;
    public GameObject ItemContents;

    public GameObject NoticeItemObject;

    private int ItemScrollRange;
    private List<GameObject> NoticeItemObjectList;

    private bool isTween = false;
    /// <summary>
    /// Set once the rows are built, so reopening the popup reuses the same row objects instead of
    /// creating them again.
    /// </summary>
    private bool isItemSettingFinished = false;

    public void ShowPopup()
    {
        DorteRia.Global.GlobalVariable.c_gv.bShowPopup = true;
        NoticeManager.instance.IsNoticePopupOpened = true;

        // The global and notice-manager flags are set before this check, so they are set even when
        // a tween is already running.
        if(isTween) return;

        if(DorteRia.Global.GlobalVariable.c_gv.bEff_on)
            AudioController.Play(SoundCommon.ONPOPUPFADEIN);

        InitText();
        InitUpdateButton();
        InitDontShowNoticeToday();
        if(!isItemSettingFinished)
            SetNoticeItems();
        // Re-enables the check button, which WaitToClose disables after "don't show today" is
        // ticked.
        CheckButton.GetComponent<BoxCollider>().enabled = true;

        _Game.BlackBg.SetActive(true);

        GameDefine.INGAME_STATE = GameDefine.INGAME_POPUP;
        POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_NOTICE;

        isTween = true;
        // Starts the panel off-screen above (y = 900), and the last tween drops it to y = 0 over
        // 0.5s. The two scale tweens squash it to (1.05, 0.95) at 0.3s and restore it at 0.4s.
        Main.transform.localPosition = new Vector3(0 ,900f ,-30.4f);

        Switch.SetActive(true);
        Holoville.HOTween.HOTween.To( 
            Main.transform,
            0.05f,
            new TweenParms()
                .Prop ("localScale", new Vector3(1.05f,0.95f,1f))
                .Ease (EaseType.EaseOutCirc)
                .Delay(0.3f)
        );
        Holoville.HOTween.HOTween.To( 
            Main.transform,
            0.05f,
            new TweenParms()
                .Prop ("localScale", new Vector3(1f, 1f, 1f))
                .Ease (EaseType.EaseInCirc)
                .Delay(0.4f)
        );

        Holoville.HOTween.HOTween.To( 
            Main.transform,
            0.5f,
            new TweenParms()
                .Prop ("localPosition", new Vector3(0, 0, -30.4f))
                .Ease (EaseType.EaseOutBack)
                .OnComplete (TweenComp)
        );
    }

    private void TweenComp()
    {
        isTween = false;
    }

    public void Close()
    {
        if(isTween) return;

        if(DorteRia.Global.GlobalVariable.c_gv.bEff_on)
            AudioController.Play(SoundCommon.ONPOPUPFADEOUT);

        isTween = true;

        Holoville.HOTween.HOTween.To( 
            Main.transform,
            0.3f,
            new TweenParms()
                .Prop ("localPosition", new Vector3(0, 900f ,-30.4f))
                .Ease (EaseType.EaseInBack)
                .OnComplete (TweenCompClose)
        );
    }

    private void TweenCompClose()
    {
        // The black background and bShowPopup are cleared only when no other popup is registered
        // in POPUP_MANAGER.
        if (POPUP_DEFINE.POPUP_MANAGER.Count == 0)
        {
            _Game.BlackBg.SetActive(false);
            DorteRia.Global.GlobalVariable.c_gv.bShowPopup = false;
        }

        GameDefine.INGAME_STATE = GameDefine.INGAME_PLAY;
        POPUP_DEFINE.POPUP_STATE = 0;


        // Collapses any open description and scrolls back to the top, so the next open starts from
        // a clean list.
        ResetNoticeItemsPositon();

        isTween = false;

        Switch.SetActive(false);
    }

    private void ResetNoticeItemsPositon()
    {
        if (SelectedItemIndex != -1)
        {
            NoticeItemObjectList[SelectedItemIndex].GetComponent<WS_NoticeItem>().ShowHideDescription(false);
            SelectedItemIndex = -1;
            SetContentLength();
            RearrangeNoticeItems();
        }
        ItemScroll.GetComponent<tk2dUIScrollableArea>().Value = 0f;
        ItemScroll.GetComponent<tk2dUIScrollableArea>().enabled = true;
    }

    private void InitText()
    {
        // Shows only the "_kr" text objects when APP_COUNTY equals "Kr", and only the default ones
        // otherwise.
        if (DorteRia.Global.GlobalVariable.c_gv.APP_COUNTY == "Kr")
        {
            TitleText.SetActive(false);
            MessageText.SetActive(false);
            UpdateText.SetActive(false);

            TitleText_kr.SetActive(true);
            MessageText_kr.SetActive(true);
            UpdateText_kr.SetActive(true);
        }
        else
        {
            TitleText.SetActive(true);
            MessageText.SetActive(true);
            UpdateText.SetActive(true);

            TitleText_kr.SetActive(false);
            MessageText_kr.SetActive(false);
            UpdateText_kr.SetActive(false);
        }
    }

    private void InitUpdateButton()
    {
        UpdateButton.SetActive(NoticeManager.instance.IsUpdateNoticeExisted());
    }

    private void InitDontShowNoticeToday()
    {
        if(NoticeManager.instance.IsDontShowNoticeTodayChecked())
        {
            CheckIcon.SetActive(true);
        }
        else
        {
            CheckIcon.SetActive(false);
        }
    }

    private void SetNoticeItems()
    {
        NoticeItemObjectList = new List<GameObject>();
        ItemContents.transform.localPosition = new Vector3(0,0,0);
        for(int i = 0 ; i < NoticeManager.instance.NoticeItemList.Count ; i++)
        {
            GameObject NoticeItemObjectInstance = Instantiate(NoticeItemObject) as GameObject;
            NoticeItemObjectInstance.transform.SetParent(ItemContents.transform);
            // Row i is placed at 100 - 130*i, and its index lets WS_NoticeItem call
            // NoticeItemSelected back with its own position.
            NoticeItemObjectInstance.transform.localPosition = new Vector3(0, ItemStartPosY - ItemHeight * i, 0);
            NoticeItemObjectInstance.transform.localScale = new Vector3(1f,1f,1f);
            WS_NoticeItem NoticeItem = NoticeItemObjectInstance.GetComponent<WS_NoticeItem>();
            NoticeItem._InGameNoticePopUp = this;
            NoticeItem.Index = i;
            NoticeItem.Image = NoticeManager.instance.NoticeItemList[i].Image;
            NoticeItem.Description = NoticeManager.instance.NoticeItemList[i].Description;
            NoticeItem.LineCount = NoticeManager.instance.NoticeItemList[i].Lines;
            // The link is passed to the row only for entries of Type 2 with a non-empty Link.
            if (NoticeManager.instance.NoticeItemList[i].Type == 2
                && NoticeManager.instance.NoticeItemList[i].Link != string.Empty)
            {
                NoticeItem.OutLink = NoticeManager.instance.NoticeItemList[i].Link;
            }
            NoticeItemObjectList.Add(NoticeItemObjectInstance);
        }

        SetContentLength();

        isItemSettingFinished = true;
    }

    /// <summary>
    /// Sets how far the list can scroll. With 5 rows and none open: 71 + 130*(5-3-1) = 201, and
    /// with one open 201 + 328 = 529. With 3 or fewer rows it is 0 when none is open. With 2 rows
    /// and one open it is 71 + 130*1 = 201.
    /// </summary>
    private void SetContentLength()
    {
        if(NoticeItemObjectList.Count > MaxItemCountInScreen)
        {
            ItemScroll.GetComponent<tk2dUIScrollableArea>().ContentLength = 
                (SelectedItemIndex == -1)? 
                ItemBasicScrollRange + ItemHeight * (NoticeItemObjectList.Count - MaxItemCountInScreen - 1)
                :   ItemBasicScrollRange + ItemHeight * (NoticeItemObjectList.Count - MaxItemCountInScreen - 1) + DescriptionBoxHeight;
        }
        else
        {
            ItemScroll.GetComponent<tk2dUIScrollableArea>().ContentLength = 
                (SelectedItemIndex == -1)? 
                        0
                        :   ItemBasicScrollRange + ItemHeight * (NoticeItemObjectList.Count - 1);
        }
    }

    /// <summary>
    /// Opens the tapped row if none is open, closes it if it is already open, or moves the open
    /// description to the tapped row. It then recomputes scroll length and row positions and
    /// scrolls to the row. Dragging is disabled while a description is open.
    /// </summary>
    public void NoticeItemSelected(int Index)
    {
        if (SelectedItemIndex == -1)
        {
            NoticeItemObjectList[Index].GetComponent<WS_NoticeItem>().ShowHideDescription(true);
            SelectedItemIndex = Index;
        }
        else if(SelectedItemIndex == Index)
        {
            NoticeItemObjectList[Index].GetComponent<WS_NoticeItem>().ShowHideDescription(false);
            SelectedItemIndex = -1;
        }
        else
        {
            NoticeItemObjectList[Index].GetComponent<WS_NoticeItem>().ShowHideDescription(true);
            NoticeItemObjectList[SelectedItemIndex].GetComponent<WS_NoticeItem>().ShowHideDescription(false);
            SelectedItemIndex = Index;
        }
        SetContentLength();
        RearrangeNoticeItems();
        ScrollItemContents();
        ItemScroll.GetComponent<tk2dUIScrollableArea>().enabled = (SelectedItemIndex == -1)? true : false;
    }

    /// <summary>
    /// Rows up to and including the selected one keep their base positions, and later rows drop by
    /// 328. For example, with row 1 open, row 2 moves from -160 to 100 - (260 + 328) = -488.
    /// </summary>
    private void RearrangeNoticeItems()
    {
        for(int i = 0 ; i < NoticeItemObjectList.Count ; i++)
        {
            GameObject ItemObject = NoticeItemObjectList[i];
            if(SelectedItemIndex != -1)
            {
                if(i <= SelectedItemIndex)
                {
                    ItemObject.transform.localPosition = new Vector3(0, ItemStartPosY - ItemHeight * i, 0);
                }
                else
                {
                    ItemObject.transform.localPosition = new Vector3(0, ItemStartPosY - (ItemHeight * i + DescriptionBoxHeight), 0);
                }
            }
            else
            {
                ItemObject.transform.localPosition = new Vector3(0, ItemStartPosY - ItemHeight * i, 0);
            }
        }
    }

    private void ScrollItemContents()
    {
        if(SelectedItemIndex != -1)
        {
            // Converts the selected row's offset into a scroll fraction. For example, row 2 of 5
            // gives 260 / 529, about 0.49.
            ItemScroll.GetComponent<tk2dUIScrollableArea>().Value = SelectedItemIndex * ItemHeight / ItemScroll.GetComponent<tk2dUIScrollableArea>().ContentLength;
        }
    }

    public void CheckButtonClicked()
    {
        // SetDontShowNoticeToday is called on every click, whether the icon is being ticked or
        // unticked.
        NoticeManager.instance.SetDontShowNoticeToday();
        if(CheckIcon.activeSelf)
        {
            CheckIcon.SetActive(false);
        }
        else
        {
            CheckIcon.SetActive(true);
        }
        StartCoroutine(WaitToClose());
    }

    /// <summary>
    /// When the icon was just ticked, disables the button so it can't be toggled again. It then
    /// closes after 0.05s if the icon is still ticked.
    /// </summary>
    private IEnumerator WaitToClose()
    {
        if(CheckIcon.activeSelf)
        {
            CheckButton.GetComponent<BoxCollider>().enabled = false;
        }
        yield return new WaitForSeconds(0.05f);
        if(CheckIcon.activeSelf)
        {
            Close();
        }
    }

    public void UpdateButtonClicked()
    {
        Debug.Log("Android");
        // Opens a fixed store page URL in the platform browser or store app.
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.dorteria.watersplash");
    }
}
