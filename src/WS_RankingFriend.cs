/*
 * Drives the friend ranking strip for a stage. Start localises the top-score and connect labels.
 * ClickFacebookLogin either starts a login or, without a network, closes the current popup and
 * adds a popup id plus POPUP_NOINTERNET to POPUP_MANAGER. SetFriendsList runs a coroutine that
 * clears the old slots and then adds slots in this order: the player's own entry, every other
 * entry in rankInfoObj order, and four filler slots whose scores come from the stage's one-star
 * threshold. Each slot is a Prefab_Friend_slot clone appended to Panel_Scroll's layout container
 * and filled through WS_Friend_slot.SetData.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;


public class WS_RankingFriend : MonoBehaviour {

    private bool isOpen = true;

    public GameObject Content;
    public tk2dUIScrollableArea Panel_Scroll;
    public GameObject btn_scroll;
    public tk2dUILayoutContainerSizer Friend_list;
    public GameObject Prefab_Friend_slot;

    public GameObject RightMask;
    public GameObject LeftMask;

    public GameObject Slot_friend_dummy01;

    public GameObject mObj;

    public int viewType;

    public GameObject MyItem;


    private GameObject cpyMyItem;
    
    public GameObject tTopScore;
    public GameObject tConnect;
    
    public GameObject tTopScore_kr;
    public GameObject tConnect_kr;

    /// <summary>
    /// Holds the running rebuild so SetFriendsList can stop it before starting a new one.
    /// </summary>
    private Coroutine friendListRoutine;

    /// <summary>
    /// Entry 15 of s_XMLData.gameTextObj fills whichever top-score label is active. Only the
    /// default tk2dTextMesh label gets the 0.7 scale, and only for "Fr"; the connect labels are
    /// only toggled.
    /// </summary>
    void Start()
    {
        if (DorteRia.Global.GlobalVariable.c_gv.APP_COUNTY == "Kr")
        {
            tTopScore.SetActive(false);
            tConnect.SetActive(false);
            
            tTopScore_kr.SetActive(true);
            tConnect_kr.SetActive(true);

            tTopScore_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[15]["text"];
        }
        else
        {
            tTopScore.SetActive(true);
            tConnect.SetActive(true);
            
            tTopScore_kr.SetActive(false);
            tConnect_kr.SetActive(false);
            
            tTopScore.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[15]["text"];
            
            if (DorteRia.Global.GlobalVariable.c_gv.APP_COUNTY == "Fr")
                tTopScore.GetComponent<tk2dTextMesh>().scale = new Vector3(0.7f, 0.7f, 0.7f);
        }
    }

    /// <summary>
    /// There are two identical ladders of cases, one for an offline-login session and one for no
    /// reachability. Each checks game state 2 first, then POPUP_STATE for quit, level info, game
    /// fail and game success. The first match closes that popup through its component, found by
    /// GameObject name, and adds two ids to POPUP_MANAGER. Any other state returns with nothing
    /// done.
    /// </summary>
    public void ClickFacebookLogin()
    {
        if (DorteRia.Global.GlobalVariable.c_gv.isOfflineLogin)
        {
            if (DorteRia.Global.GlobalVariable.c_gv.iGameState == 2) //gamestart
            {
                GameObject.Find("GameStartPopup").GetComponent<WS_GameStartPopUp>().CloseButton();
                // From the game-start popup, the id queued ahead of the no-internet popup is
                // POPUP_LEVELINFO.
                POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_LEVELINFO);
                POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
                return;
            }

            if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_INGAMEQUIT) //quit
            {
                GameObject.Find("GameQuitPopup").GetComponent<GameQuitPopup>().CloseButton();
                POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_INGAMEQUIT);
                POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
                return;
            }
            if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_LEVELINFO) //levelinfo
            {
                GameObject.Find("LevelInfoPopup").GetComponent<InGameLevelInfoPopup>().closePopup();
                POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_LEVELINFO);
                POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
                return;
            }
            if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_GAMEFAIL) //game failed
            {
                GameObject.Find("PopUp_End").GetComponent<GameEndPopup>().CloseFailedPopup();
                POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_GAMEFAIL);
                POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
                return;
            }
            if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_GAMESUCCESS) //game success
            {
                GameObject.Find("PopUp_End").GetComponent<GameEndPopup>().CloseFailedPopup();
                POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_GAMESUCCESS);
                POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
                return;
            }

            return;
        }

        // no internet일경우 아무것도 할수 없도록 한다.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            if (DorteRia.Global.GlobalVariable.c_gv.iGameState == 2) //gamestart
            {
                GameObject.Find("GameStartPopup").GetComponent<WS_GameStartPopUp>().CloseButton();
                POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_LEVELINFO);
                POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
                return;
            }

            if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_INGAMEQUIT) //quit
            {
                Debug.Log("quit!!!");
                GameObject.Find("GameQuitPopup").GetComponent<GameQuitPopup>().CloseButton();
                POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_INGAMEQUIT);
                POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
                return;
            }
            if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_LEVELINFO) //levelinfo
            {
                GameObject.Find("LevelInfoPopup").GetComponent<InGameLevelInfoPopup>().closePopup();
                POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_LEVELINFO);
                POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
                return;
            }
            if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_GAMEFAIL) //game failed
            {
                GameObject.Find("PopUp_End").GetComponent<GameEndPopup>().CloseFailedPopup();
                POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_GAMEFAIL);
                POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
                return;
            }
            if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_GAMESUCCESS) //game success
            {
                GameObject.Find("PopUp_End").GetComponent<GameEndPopup>().CloseFailedPopup();
                POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_GAMESUCCESS);
                POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
                return;
            }
            return;
        }

        // Login is attempted only when c_facebook reports it is initialised; otherwise the click
        // does nothing.
        if (DorteRia.Networks.c_facebook.isInit == true)
        {
            DorteRia.Networks.c_facebook.loginToFacebook();
        }
    }

    public void SetFriendsList(int _stageNum)
    {
        // Stopping the previous coroutine keeps two rebuilds from interleaving their Destroy and
        // Instantiate calls on the same container.
        if (friendListRoutine != null)
            StopCoroutine(friendListRoutine);
        friendListRoutine = StartCoroutine(SetFriendList(_stageNum));
    }
    public void ScrollOpenClose() // on/off bt
    {
        if (isOpen)
        {
            isOpen = false;
            
        }
    }

    /// <summary>
    /// _stageNum must be 1 or more, because gameInfoObj and rankInfoObj are indexed at _stageNum -
    /// 1. The rebuild starts 0.1 s after the request.
    /// </summary>
    public IEnumerator SetFriendList(int _stageNum)
    {
        yield return new WaitForSeconds(0.1f);

        // Unity defers Destroy to the end of the frame, so childCount stays fixed during this loop
        // and indexing by i reaches every child.
        for (int i = 0; i < Content.transform.childCount; i++)
        {
            Destroy(Content.transform.GetChild(i).gameObject);
        }

        // The layout list is emptied separately from the destroyed objects, so ItemCount starts
        // again from zero for the appends below.
        Panel_Scroll.ContentLayoutContainer.layoutItems.Clear();

        for (int i = 0; i < MyItem.transform.childCount; i++)
        {
            Destroy(MyItem.transform.GetChild(i).gameObject);
        }

        // star1Point is the stage's one-star score. lastPoint is the best_score of the final entry
        // in rankInfoObj and stays 0 when the stage has no ranked entries.
        int star1Point = int.Parse(DorteRia.Networks.c_xml.gameInfoObj[_stageNum - 1]["star_point_1"]);
        int lastPoint = 0;

        if (DorteRia.Networks.c_xml.rankInfoObj[_stageNum - 1].Count > 0)
            lastPoint = int.Parse(DorteRia.Networks.c_xml.rankInfoObj[_stageNum - 1][DorteRia.Networks.c_xml.rankInfoObj[_stageNum - 1].Count - 1]["best_score"]); //꼴찌 점수
        
        // Worked cases with star1Point 1000. Stage 1 gives 500 four times. lastPoint 0 gives 1300,
        // 1200, 1100, 1000. lastPoint 1300 (gap 300, at most 400) gives 1000 four times. lastPoint
        // 2000 (gap 1000) gives 1300, 1200, 1100, 1000 again. A lastPoint below star1Point also
        // has a gap of at most 400 and gets the flat scores.
        int[] dummysScores = null;
        if (_stageNum == 1)
        {
            dummysScores = new int[] { 500, 500, 500, 500 };
        }
        else if (lastPoint == 0) //3명 다 깼거나 혼자 깼을 경우
        {
            dummysScores = new int[] { star1Point + 300, star1Point + 200, star1Point + 100, star1Point };
        }
        else if (lastPoint - star1Point <= 400)
        {
            dummysScores = new int[] { star1Point, star1Point, star1Point, star1Point };
        }
        else
        {
            dummysScores = new int[] { star1Point + 300, star1Point + 200, star1Point + 100, star1Point };
        }
        
        // The first pass places only the player's own entry, so it is the top slot. The rank
        // passed is its position i + 1 in rankInfoObj, not its slot position.
        for (int i = 0; i < DorteRia.Networks.c_xml.rankInfoObj[_stageNum - 1].Count; i++)
        {
            if (DorteRia.Networks.c_xml.rankInfoObj[_stageNum - 1][i]["uid"] == DorteRia.Global.GlobalVariable.c_gv.myInfo.uid)
            {
                // Waiting one frame before each clone spreads instantiation across frames.
                yield return null;
                GameObject cloneGo = UnityEngine.Object.Instantiate(Prefab_Friend_slot) as GameObject;

                tk2dUILayout layOut = cloneGo.GetComponent<tk2dUILayout>();
                // The clone is appended at ItemCount, after every slot already added. Its z of -1
                // and unit scale are set after it joins the container.
                Panel_Scroll.ContentLayoutContainer.AddLayoutAtIndex(layOut, tk2dUILayoutItem.FixedSizeLayoutItem(), Panel_Scroll.ContentLayoutContainer.ItemCount);

                cloneGo.transform.localPosition = new Vector3(cloneGo.transform.localPosition.x, cloneGo.transform.localPosition.y, -1);
                cloneGo.transform.localScale = new Vector3(1, 1, 1);

                // The last two arguments are 0 for real entries; only the filler slots below pass
                // non-zero values.
                cloneGo.GetComponent<WS_Friend_slot>().SetData(_stageNum, i + 1, 0, 0);
            }
        }

        
        // The second pass adds every other entry in the same order, so the list runs: the player,
        // then the rest by rankInfoObj position.
        for (int i = 0; i < DorteRia.Networks.c_xml.rankInfoObj[_stageNum - 1].Count; i++)
        {
            
            if (DorteRia.Networks.c_xml.rankInfoObj[_stageNum - 1][i]["uid"] != DorteRia.Global.GlobalVariable.c_gv.myInfo.uid)
            {
                yield return null;
                GameObject cloneGo = UnityEngine.Object.Instantiate(Prefab_Friend_slot) as GameObject;

                tk2dUILayout layOut = cloneGo.GetComponent<tk2dUILayout>();
                Panel_Scroll.ContentLayoutContainer.AddLayoutAtIndex(layOut, tk2dUILayoutItem.FixedSizeLayoutItem(), Panel_Scroll.ContentLayoutContainer.ItemCount);

                cloneGo.transform.localPosition = new Vector3(cloneGo.transform.localPosition.x, cloneGo.transform.localPosition.y, -1);
                cloneGo.transform.localScale = new Vector3(1, 1, 1);

                cloneGo.GetComponent<WS_Friend_slot>().SetData(_stageNum, i + 1, 0, 0);
            }

        }

        // Four filler slots follow the real ones, created in a single frame with no yield. Example
        // with 3 ranked entries: i runs from 3 to 6, giving ranks 4 to 7, filler numbers 1 to 4
        // and scores dummysScores[0] to dummysScores[3].
        for (int i = DorteRia.Networks.c_xml.rankInfoObj[_stageNum - 1].Count; i < DorteRia.Networks.c_xml.rankInfoObj[_stageNum - 1].Count + 4; i++)
        {
            GameObject cloneGo = UnityEngine.Object.Instantiate(Prefab_Friend_slot) as GameObject;

            tk2dUILayout layOut = cloneGo.GetComponent<tk2dUILayout>();
            Panel_Scroll.ContentLayoutContainer.AddLayoutAtIndex(layOut, tk2dUILayoutItem.FixedSizeLayoutItem(), Panel_Scroll.ContentLayoutContainer.ItemCount);

            cloneGo.transform.localPosition = new Vector3(cloneGo.transform.localPosition.x, cloneGo.transform.localPosition.y, -1);
            cloneGo.transform.localScale = new Vector3(1, 1, 1);
            cloneGo.GetComponent<WS_Friend_slot>().SetData(_stageNum, i + 1, i - DorteRia.Networks.c_xml.rankInfoObj[_stageNum - 1].Count + 1, dummysScores[i - DorteRia.Networks.c_xml.rankInfoObj[_stageNum - 1].Count]);
        }
    }
}
