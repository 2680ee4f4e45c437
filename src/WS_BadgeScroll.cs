/*
 * Shows the badge stages in a scrollable list that reuses a fixed set of slot objects. Start waits
 * for the game info data and caches the camera, then SetFriendsList restarts the SetFriendList
 * coroutine. That coroutine lays out every child of Content, numbers them from stage 1, and sets
 * the scroll length from the screen ratio. OnScroll then recycles slots: it moves the slot at one
 * end to the other end and gives it a new stage number.
 */
using System;
using System.Collections;
using UnityEngine;

public class WS_BadgeScroll : MonoBehaviour
{

    public GameObject Content;
    public tk2dUIScrollableArea Panel_Scroll;
    public tk2dUILayoutContainerSizer Friend_list;

    public GameObject Prefab_Friend_slot;


    public GameObject MyItem;
    public WS_BadgeBookPopUp _WS_BadgeBookPopUp;

    /// <summary>
    /// Total spacing offset from the slots recycled so far; OnScroll compares Content's y position
    /// minus this value with one spacing step.
    /// </summary>
    float scrollAdjust = 0;

    /// <summary>
    /// One-based stage number shown by the first child of Content; it stays between 1 and MaxStage
    /// minus childCount plus 1.
    /// </summary>
    int currentIndex = 1;

    tk2dCamera _mainCamera;
    // Use this for initialization
    IEnumerator Start()
    {
        yield return new WaitUntil(() => DorteRia.Networks.c_xml.gameInfoObj != null);
        // The camera must be cached before SetFriendsList runs, because SetFriendList reads its
        // screen extents.
        _mainCamera= Camera.main.transform.GetComponent<tk2dCamera>(); ;

        SetFriendsList();
    }

    // Update is called once per frame
    void Update()
    {

    }




    public void SetFriendsList()
    {
        // Stopping and starting by name means only one SetFriendList coroutine runs at a time, so
        // a second call restarts the layout.
        StopCoroutine("SetFriendList");

        StartCoroutine("SetFriendList");
    }


    IEnumerator SetFriendList()
    {
        Panel_Scroll.ContentLayoutContainer.layoutItems.Clear();
        yield return new WaitWhile(() => Panel_Scroll.ContentLayoutContainer.layoutItems.Count > 0);

        int i = 0;
        for (i = 0; i < Content.transform.childCount; i++)
        {
            Transform tempBadge = Content.transform.GetChild(i);
            tempBadge.transform.localPosition = new Vector3(0f, 0f, -1f);
            tk2dUILayout layOut = tempBadge.GetComponent<tk2dUILayout>();
            Panel_Scroll.ContentLayoutContainer.AddLayout(layOut, tk2dUILayoutItem.FixedSizeLayoutItem());

            // Children are numbered in sibling order, so child 0 shows stage 1.
            tempBadge.GetComponent<WS_BadgeSlot>().setStage(i + 1);
            tempBadge.transform.localScale = Vector3.one;
        }

        Panel_Scroll.ContentLayoutContainer.Refresh();
	
	Panel_Scroll.ContentLength = (GAME_DEFINE.MaxStage * 132f) + 5;


        float screenRatio = (_mainCamera.ScreenExtents.width/ _mainCamera.ScreenExtents.height);

        // Equals compares the floats exactly; for example 1080/1920 gives 0.5625. Any ratio not
        // listed, even a very close one, uses the else branch.
        if(screenRatio.Equals(0.5625f))//9:16
        {
            Panel_Scroll.ContentLength = (GAME_DEFINE.MaxStage * 132f) - 110;
        }else if(screenRatio.Equals(0.5622189f)) //9:16
        {
            Panel_Scroll.ContentLength = (GAME_DEFINE.MaxStage * 132f) - 110;
        }else if(screenRatio.Equals(0.5633803f)) //9:16 안드로이드
        {
            Panel_Scroll.ContentLength = (GAME_DEFINE.MaxStage * 132f) - 80;
        }else if (screenRatio.Equals(0.6666667f)) //아이패드
        {
            Panel_Scroll.ContentLength = (GAME_DEFINE.MaxStage * 132f) + 75;
        }else
        {
            Panel_Scroll.ContentLength = (GAME_DEFINE.MaxStage * 132f) + 5;
        }

    }


    public void OnScroll()
    {
        // Example: with 5 slots, spacing s and currentIndex 1, a y above s moves child 0 down by
        // (s+1)*5, gives it stage 6 and sets currentIndex to 2. The second condition stops
        // recycling once the last slot would pass MaxStage.
        if (Content.transform.localPosition.y - scrollAdjust > Content.GetComponent<tk2dUILayoutContainerSizer>().spacing && currentIndex + Content.transform.childCount <= GAME_DEFINE.MaxStage)
        {
            scrollAdjust += Content.GetComponent<tk2dUILayoutContainerSizer>().spacing;

            Transform tmp = Content.transform.GetChild(0);
            tmp.localPosition = new Vector3(tmp.localPosition.x, tmp.localPosition.y - (Content.GetComponent<tk2dUILayoutContainerSizer>().spacing + 1f) * (Content.transform.childCount), -1f);
            tmp.SetAsLastSibling();

            tmp.GetComponent<WS_BadgeSlot>().setStage(currentIndex + Content.transform.childCount);
            currentIndex++;
        }
        else if (Content.transform.localPosition.y - scrollAdjust < 0 && currentIndex > 1)
        {
            scrollAdjust -= Content.GetComponent<tk2dUILayoutContainerSizer>().spacing;
            currentIndex--;

            Transform tmp = Content.transform.GetChild((Content.transform.childCount) - 1);
            tmp.localPosition = new Vector3(tmp.localPosition.x, tmp.localPosition.y + (Content.GetComponent<tk2dUILayoutContainerSizer>().spacing + 1f) * (Content.transform.childCount), -1f);
            tmp.SetAsFirstSibling();


            tmp.GetComponent<WS_BadgeSlot>().setStage(currentIndex);
        }

    }





}
