/*
 * Slides a two-tab panel in and out with HOTween and keeps each tab's on/off look and content
 * object in step with the selected index. SelectTab is the entry point: when the panel is closed
 * it picks the tab and slides the panel in, and when open it either slides it out (same tab) or
 * swaps contents in place (other tab). isTween makes show and close return early while a 0.5 s
 * slide runs. Tab 1 also reports being shown or hidden to ProfileFrameManager through its
 * ChangeTabState delegate, null-checked before each call.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class WS_BadgeBookPopUp : MonoBehaviour
{
    public GameObject Main;
    public GameObject virtualClick;

    public GameObject tTitle;
    public GameObject tTitle_kr;

    public List<GameObject> TabList;
    public List<GameObject> TabContentsList;

    /// <summary>
    /// Indexes both TabList and TabContentsList, so the two lists must be in the same tab order;
    /// starting at 0 makes Start show the tab 0 title.
    /// </summary>
    private int SelectedTabIndex = 0;

    /// <summary>
    /// Set when a slide starts, not when it ends, so a SelectTab during the slide already takes the
    /// open branch.
    /// </summary>
    private bool isOpen;
    /// <summary>
    /// True from the start of a slide until its OnComplete callback runs.
    /// </summary>
    private bool isTween;

    void Start()
    {
        InitText();
    }

    void InitText()
    {
        // Korean locale shows the EasyFontTextMesh title and hides the tk2d one, otherwise the
        // reverse; indexes other than 0 and 1 leave the title unchanged.
        switch (SelectedTabIndex)
        {
            case 0:
                if (DorteRia.Global.GlobalVariable.c_gv.APP_COUNTY == "Kr")
                {
                    tTitle.SetActive(false);
                    tTitle_kr.SetActive(true);

                    tTitle_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[106]["text"];
                }
                else
                {
                    tTitle.SetActive(true);
                    tTitle_kr.SetActive(false);
                    tTitle.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[106]["text"];
                }                
                break;
            case 1:
                if (DorteRia.Global.GlobalVariable.c_gv.APP_COUNTY == "Kr")
                {
                    tTitle.SetActive(false);
                    tTitle_kr.SetActive(true);

                    tTitle_kr.GetComponent<EasyFontTextMesh>().Text = "프로필";
                }
                else
                {
                    tTitle.SetActive(true);
                    tTitle_kr.SetActive(false);
                    tTitle.GetComponent<tk2dTextMesh>().text = "Profile";
                }
                break;
            default:
                break;
        }
    }

    public void ShowTabContents()
    {
        if (isTween)
            return;

        if (DorteRia.Global.GlobalVariable.c_gv.bEff_on)
            AudioController.Play(SoundCommon.ONPOPUPFADEIN);

        DorteRia.Global.GlobalVariable.c_gv.bShowPopup = true;
        WSLobby.instance.BlockAlpha.SetActive(true);
        POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_BADGEBOOK;

        isTween = true;

        // The start position is forced to the closed spot so every show runs the same 435-unit
        // slide left, from x -335 to -770, and restores z to -30.4 after a close left it at -0.1.
        Main.transform.localPosition = new Vector3(-335f, -660f, -30.4f);
        HOTween.To(Main.transform, 0.5f,
            new TweenParms().Prop("localPosition", new Vector3(-770f, -660f, -30.4f))
                .Ease(EaseType.EaseOutExpo).OnComplete(ShowTweenComplete));

        isOpen = true;
    }

    void ShowTweenComplete()
    {
        isTween = false;

        // virtualClick is enabled only once the panel has arrived and is disabled again at the end
        // of a close.
        virtualClick.SetActive(true);
    }

    public void CloseTabContents()
    {
        if (isTween)
            return;

        // The profile tab is told it is hidden before the tabs are reset.
        if((SelectedTabIndex == 1) && (ProfileFrameManager.instance.ChangeTabState != null))
        {
            ProfileFrameManager.instance.ChangeTabState(false);
        }
        // While closed, every tab button shows its "on" child.
        InitTabsState();

        if (DorteRia.Global.GlobalVariable.c_gv.bEff_on)
            AudioController.Play(SoundCommon.ONPOPUPFADEIN);

        // The shared state is cleared when the close starts; if another popup sets a new state
        // during the 0.5 s slide, CloseTweenComplete leaves bShowPopup and the lobby blocker on
        // for it.
        POPUP_DEFINE.POPUP_STATE = 0;

        isTween = true;

        Main.transform.localPosition = new Vector3(-770f, -660f, -30.4f);
        HOTween.To(Main.transform, 0.5f,
            new TweenParms().Prop("localPosition", new Vector3(-335f, -660f, -30.4f))
                .OnComplete(CloseTweenComplete));

        isOpen = false;
    }

    void CloseTweenComplete()
    {
        isTween = false;
        if (POPUP_DEFINE.POPUP_STATE == 0)
        {
            DorteRia.Global.GlobalVariable.c_gv.bShowPopup = false;
            WSLobby.instance.BlockAlpha.SetActive(false);
        }

        virtualClick.SetActive(false);

        // After closing, the panel rests at z -0.1 instead of the -30.4 used while shown.
        Main.transform.localPosition = new Vector3(-335f, -660f, -0.1f);
    }

    public void ClickedBadgeButton()
    {
        SelectTab(0);
    }

    public void ClickedProfileFrameButton()
    {
        SelectTab(1);
    }

    /// <summary>
    /// Example: closed on tab 0 and tab 1 clicked gives index 1, the profile content and a slide
    /// in; open on tab 1 and tab 1 clicked slides out; open on tab 0 and tab 1 clicked swaps
    /// contents with no slide.
    /// </summary>
    public void SelectTab(int NewIndex)
    {
        if (!isOpen)
        {
            if (SelectedTabIndex != NewIndex)
            {
                SelectedTabIndex = NewIndex;                
            }
            ShowSelectedTabContents();
            ShowTabContents();
        }
        else
        {
            if (SelectedTabIndex == NewIndex)
            {
                CloseTabContents();
            }
            else
            {
                // Leaving tab 1 reports it hidden before the index changes.
                if((SelectedTabIndex == 1) && (ProfileFrameManager.instance.ChangeTabState != null))
                {
                    ProfileFrameManager.instance.ChangeTabState(false);
                }
                SelectedTabIndex = NewIndex;
                ShowSelectedTabContents();
            }
        }
    }

    /// <summary>
    /// Each tab object needs children named "on" and "off"; Transform.Find returns null otherwise,
    /// and the .gameObject access then throws.
    /// </summary>
    void ShowSelectedTabContents()
    {
        InitText();

       for (int i = 0; i < TabList.Count; i++)
        {
            if(i != SelectedTabIndex)
            {
                TabList[i].transform.Find("on").gameObject.SetActive(false);
                TabList[i].transform.Find("off").gameObject.SetActive(true);
            }
            else
            {
                TabList[i].transform.Find("on").gameObject.SetActive(true);
                TabList[i].transform.Find("off").gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < TabContentsList.Count; i++)
        {
            if(i != SelectedTabIndex)
            {
                TabContentsList[i].gameObject.SetActive(false);
            }
            else
            {
                TabContentsList[i].gameObject.SetActive(true);

                // Only activating the tab 1 content reports it shown.
                if((SelectedTabIndex == 1) && (ProfileFrameManager.instance.ChangeTabState != null))
                {
                    ProfileFrameManager.instance.ChangeTabState(true);
                }
            }
        }
    }

    void InitTabsState()
    {
        for (int i = 0; i < TabList.Count; i++)
        {
            TabList[i].transform.Find("on").gameObject.SetActive(true);
            TabList[i].transform.Find("off").gameObject.SetActive(false);
        }
    }
}
