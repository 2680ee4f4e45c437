using DorteRia.Global;
using Holoville.HOTween;

using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GlobalVariable = DorteRia.Global.GlobalVariable;

public class WS_NoticePopUp : MonoBehaviour {
    public GameObject Switch;
    public GameObject Main;
    public WSLobby _WSLobby;

    public GameObject TitleText;
    public GameObject MessageText;

    public GameObject TitleText_kr;
    public GameObject MessageText_kr;

    public GameObject CheckButton;
    public GameObject CheckIcon;
    public GameObject UpdateButton;
    public GameObject UpdateText;
    public GameObject UpdateText_kr;
    public GameObject ItemScroll;
    public GameObject ItemContents;
    public GameObject NoticeItemObject;

    const int ItemHeight = 130;
    const int ItemStartPosY = 100;
    const int ItemBasicScrollRange = 71;
    int ItemScrollRange;

    const int MaxItemCountInScreen = 3;

    const float DescriptionBoxHeight = 328f;

    int SelectedItemIndex = -1;

    List<GameObject> NoticeItemObjectList;

    private bool isTween = false;
    bool isItemSettingFinished = false;

    public void ShowPopup()
    {
        GlobalVariable.c_gv.bShowPopup = true;
        NoticeManager.instance.IsNoticePopupOpened = true;

        if (isTween)
        {
            return;
        }

        if (GlobalVariable.c_gv.bEff_on)
        {
            AudioController.Play(SoundCommon.ONPOPUPFADEIN);
        }

        InitText();
        InitUpdateButton();
        InitDontShowNoticeToday();

        if (!isItemSettingFinished)
            SetNoticeItems();    

        CheckButton.GetComponent<BoxCollider>().enabled = true;
        _WSLobby.BlockAlpha.SetActive(true);
        POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_NOTICE;
        
        isTween = true;
        Main.transform.localPosition = new Vector3(0f, 900f, -30.4f);
        Switch.SetActive(true);

        HOTween.To(Main.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1.05f, 0.95f, 1f)).Ease(EaseType.EaseOutCirc).Delay(0.3f));
        HOTween.To(Main.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseInCirc).Delay(0.4f));
        HOTween.To(Main.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0f, 0f, -30.4f)).Ease(EaseType.EaseOutBack).OnComplete(TweenComp));
    }

    private void TweenComp()
    {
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
        HOTween.To(Main.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0, 900f, -30.4f)).Ease(EaseType.EaseInBack).OnComplete(TweenCompClose));
    }

    private void TweenCompClose()
    {
        if (POPUP_DEFINE.POPUP_MANAGER.Count == 0)
        {
            _WSLobby.BlockAlpha.SetActive(false);
            GlobalVariable.c_gv.bShowPopup = false;
        }

        POPUP_DEFINE.POPUP_STATE = 0;

        ResetNoticeItemsPositon();

        isTween = false;

        Switch.SetActive(false);
    }

    void ResetNoticeItemsPositon()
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

    void InitText()
    {
        if (GlobalVariable.c_gv.APP_COUNTY == "Kr")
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

    void InitUpdateButton()
    {
        UpdateButton.SetActive(NoticeManager.instance.IsUpdateNoticeExisted());        
    }

    void InitDontShowNoticeToday()
    {
        if (NoticeManager.instance.IsDontShowNoticeTodayChecked())
        {
            CheckIcon.SetActive(true);
        }

        else
        {
            CheckIcon.SetActive(false);
        }
    }

    void SetNoticeItems()
    {
        NoticeItemObjectList = new List<GameObject>();

        ItemContents.transform.localPosition = new Vector3(0f, 0f, 0f);

        for (int i=0; i<NoticeManager.instance.NoticeItemList.Count; i++)
        {
            GameObject NoticeItemClone = Instantiate(NoticeItemObject);
            NoticeItemClone.transform.SetParent(ItemContents.transform);
            NoticeItemClone.transform.localPosition = new Vector3(0f, ItemStartPosY - ItemHeight * i, 0f);
            NoticeItemClone.transform.localScale = new Vector3(1f, 1f, 1f);

            WS_NoticeItem item = NoticeItemClone.GetComponent<WS_NoticeItem>();
            item._WS_NoticePopUp = this;
            item.Index = i;
            item.Image = NoticeManager.instance.NoticeItemList[i].Image;
            item.Description = NoticeManager.instance.NoticeItemList[i].Description;
            item.LineCount = NoticeManager.instance.NoticeItemList[i].Lines;

            if (NoticeManager.instance.NoticeItemList[i].Type == 2 && NoticeManager.instance.NoticeItemList[i].Link != string.Empty)
            { 
                item.OutLink = NoticeManager.instance.NoticeItemList[i].Link;
            }

            NoticeItemObjectList.Add(NoticeItemClone);
        }

        SetContentLength();

        isItemSettingFinished = true;
    }

    void SetContentLength()
    {
        if (NoticeItemObjectList.Count > MaxItemCountInScreen)
        {
            ItemScroll.GetComponent<tk2dUIScrollableArea>().ContentLength = SelectedItemIndex == -1 ? ItemBasicScrollRange + (ItemHeight * (NoticeItemObjectList.Count - MaxItemCountInScreen - 1)) : ItemBasicScrollRange + (ItemHeight * (NoticeItemObjectList.Count - MaxItemCountInScreen - 1)) + DescriptionBoxHeight;
        }

        else
        {
            ItemScroll.GetComponent<tk2dUIScrollableArea>().ContentLength = SelectedItemIndex == -1 ? 0 : ItemBasicScrollRange + (ItemHeight * (NoticeItemObjectList.Count - 1));
        }
    }

    public void NoticeItemSelected(int Index)
    {
        if (SelectedItemIndex == -1)
        {
            NoticeItemObjectList[Index].GetComponent<WS_NoticeItem>().ShowHideDescription(true);
            SelectedItemIndex = Index;
        }

        else if (SelectedItemIndex == Index)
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

        ItemScroll.GetComponent<tk2dUIScrollableArea>().enabled = SelectedItemIndex == -1 ? true : false;
    }

    void RearrangeNoticeItems()
    {
        for (int i = 0; i < NoticeItemObjectList.Count; i++)
        {
            GameObject NoticeItemClone = NoticeItemObjectList[i];

            if (SelectedItemIndex != -1)
            {
                if (i <= SelectedItemIndex)
                {
                    NoticeItemClone.transform.localPosition = new Vector3(0f, ItemStartPosY - ItemHeight * i, 0f);
                }
                else
                {
                    NoticeItemClone.transform.localPosition = new Vector3(0f, ItemStartPosY - ((ItemHeight * i) + DescriptionBoxHeight), 0f);
                }
            }
            else
            {
                NoticeItemClone.transform.localPosition = new Vector3(0f, ItemStartPosY - ItemHeight * i, 0f);
            }
        }
    }

    void ScrollItemContents()
    {
        if (SelectedItemIndex != -1)
        {
            ItemScroll.GetComponent<tk2dUIScrollableArea>().Value = (SelectedItemIndex * ItemHeight) / ItemScroll.GetComponent<tk2dUIScrollableArea>().ContentLength;
        }
    }

    public void CheckButtonClicked()
    {
        NoticeManager.instance.SetDontShowNoticeToday();

        if (CheckIcon.activeSelf)
        {
            CheckIcon.SetActive(false);
        }

        else
        {
            CheckIcon.SetActive(true);
        }

        StartCoroutine(WaitToClose());
    }
    IEnumerator WaitToClose()
    {
        if (CheckIcon.activeSelf)
        {
            CheckButton.GetComponent<BoxCollider>().enabled = false;
        }

        yield return new WaitForSeconds(0.05f);

        if (CheckIcon.activeSelf)
        {
            Close();
        }
    }

    public void UpdateButtonClicked()
    {
        #if UNITY_ANDROID
        Debug.Log("Android");
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.dorteria.watersplash");
        #endif
    }
}
