/*
 * Runs the lobby popup that appears before a level starts. ShowPopup records the chosen level,
 * rebuilds the booster slots (ItemInit), the labels (initText) and the mission and star panel
 * (LevelPopupInit), then slides the popup in with HOTween; TweenComp runs when the slide ends to
 * open tutorials and start the start-button pulse. Booster clicks toggle selection flags kept in
 * GlobalVariable.c_gv and GameDefine and keep a running cost in useCoin, which only changes the
 * coin figure on screen. LevelStart slides the popup out, and GoGame then spends a heart and posts
 * the chosen boosters for the level. The isTween flag makes input handlers return early while a
 * slide runs, and the matching completion callback clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DorteRia;
using DorteRia.Data;
using DorteRia.Global;
using DorteRia.Model;
using DorteRia.Networks;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using GlobalVariable = DorteRia.Global.GlobalVariable;

public class WS_GameStartPopUp : MonoBehaviour
{
    /// <summary>
    /// Lobby owner that supplies the input-blocking BlockAlpha layer, the tutorial skip button and
    /// the heart manager used by GoGame.
    /// </summary>
    public WSLobby _WSLobby;

    /// <summary>
    /// Popup body; it sits at y=900 when hidden and is tweened to y=0 when shown.
    /// </summary>
    public GameObject Main;
    /// <summary>
    /// Exactly one of FriendsBar and LoginBar is animated, chosen by bLogin; each rests at y=0 when
    /// shown and leaves to y=-900.
    /// </summary>
    public GameObject FriendsBar;
    public GameObject LoginBar;
    /// <summary>
    /// Enabled when the popup opens and disabled again by TweenCompClose and gameStartL once the
    /// exit slide finishes.
    /// </summary>
    public GameObject Switch;

    public GameObject _levelText;
    public GameObject _star1;
    public GameObject _star2;
    public GameObject _star3;
    /// <summary>
    /// Markers for boosters 1–4 that are shown while the matching booster is selected.
    /// </summary>
    public GameObject _BoostItem1;
    public GameObject _BoostItem2;
    public GameObject _BoostItem3;
    public GameObject _BoostItem4;
    /// <summary>
    /// Lock covers. ItemInit hides covers 1–3 once the player's level reaches the unlock level, and
    /// it shows or hides cover 4 by login state.
    /// </summary>
    public GameObject _ItemLcok1;
    public GameObject _ItemLcok2;
    public GameObject _ItemLcok3;
    public GameObject _ItemLcok4;
    /// <summary>
    /// Labels that show the unlock level while a slot is still locked; the _kr variants are used
    /// instead when APP_COUNTY is "Kr".
    /// </summary>
    public GameObject _itemUnLockLevel1;
    public GameObject _itemUnLockLevel2;
    public GameObject _itemUnLockLevel3;
    /// <summary>
    /// Price labels, shown only when a slot can be bought with coins.
    /// </summary>
    public GameObject _itemCost1;
    public GameObject _itemCost2;
    public GameObject _itemCost3;
    /// <summary>
    /// Shows add3MoveCount, the remaining stock of booster 4.
    /// </summary>
    public GameObject _Add3CountText;
    public GameObject _Add3CountTextBg;

    /// <summary>
    /// True while an open, close or start slide is running; ShowPopup, CloseButton, LevelStart and
    /// the four item clicks return at once while it is set.
    /// </summary>
    bool isTween = false;
    /// <summary>
    /// Booster codes sent as special_ball_1..4. Slot n holds "n" when that booster is selected and
    /// "0" when it is not.
    /// </summary>
    string[] ItemInUse = new string[] { "0", "0", "0", "0" };
    /// <summary>
    /// Codes sent as ad_free_ball_1..3. Slot n holds "n" when the ad reward for booster n applies
    /// to SelectLevel and "0" otherwise; SetFreeItemInUse refreshes it.
    /// </summary>
    string[] FreeItemInUse = new string[] { "0", "0", "0" };


    /// <summary>
    /// Level shown in the popup, treated as 1-based: LevelPopupInit reads gameInfoObj[SelectLevel -
    /// 1].
    /// </summary>
    int SelectLevel = 0;

    public GameObject ScoreMissionObj;
    public GameObject etcMissionObj;
    public GameObject MissionTest;
    public GameObject MissionTest_kr;

    public GameObject loginButtonObj;

    public LobbyTopUI _lobbyTopUI;
    public WS_RankingFriend _WS_RankingFriend;


    /// <summary>
    /// Popup-local copy of the booster 4 stock taken from itemModel leftCount. Selecting booster 4
    /// reserves one unit by lowering this copy; the model itself is lowered only in GoGame.
    /// </summary>
    int add3MoveCount;

    /// <summary>
    /// Whether each slot accepts clicks. ItemInit sets these, and they are false while a slot is
    /// locked or is covered by an ad reward.
    /// </summary>
    bool isClick1 = false;
    bool isClick2 = false;
    bool isClick3 = false;
    bool isClick4 = false;

    /// <summary>
    /// Whether booster 4 is selected inside the popup. ClickBoostItem4 uses it to toggle.
    /// </summary>
    bool isItem4 = false;

    /// <summary>
    /// Sum of the prices of the selected paid boosters: 2000 for slot 1, 3000 for slot 2 and 4000
    /// for slot 3. The top bar shows coin minus this sum; the coin balance itself is not changed in
    /// this class.
    /// </summary>
    int useCoin = 0;

    public GameObject StartTuto;
    public GameObject Level5Tuto;
    public GameObject Level8Tuto;
    public GameObject Level13Tuto;
    /// <summary>
    /// When true, it suppresses every tutorial overlay opened from this popup.
    /// </summary>
    public bool isSkip = false;

    public GameObject _unlockBg1;
    public GameObject _unlockBg2;
    public GameObject _unlockBg3;
    public GameObject _unlockBg4;

    //Text
    public GameObject tTitle;
    /// <summary>
    /// tStartButtonFrame is the object that TweenComp pulses without end; the others are
    /// tk2dTextMesh labels used when APP_COUNTY is not "Kr".
    /// </summary>
    public GameObject tSelectBoost;
    public GameObject tStartButton;
    public GameObject tStartButtonFrame;
    public GameObject tAddButton;

    /// <summary>
    /// EasyFontTextMesh counterparts of the labels above, shown only when APP_COUNTY is "Kr".
    /// </summary>
    public GameObject tTitle_kr;
    public GameObject tSelectBoost_kr;
    public GameObject tStartButton_kr;
    public GameObject tAddButton_kr;

    public GameObject _itemUnLockLevel1_kr;
    public GameObject _itemUnLockLevel2_kr;
    public GameObject _itemUnLockLevel3_kr;
    /// <summary>
    /// ObjFBLogin and reWardObj are shown to players who are not logged in, and FriendObj to
    /// players who are; ShowPopup switches them.
    /// </summary>
    public GameObject ObjFBLogin;
    public GameObject reWardObj;
    public GameObject FriendObj;

    //Free Item
    public GameObject FreeItemSelected1;
    /// <summary>
    /// Only slots 1 and 2 have an ad button; slot 3 can show a received free item but never offers
    /// an ad.
    /// </summary>
    public GameObject FreeItemSelected2;
    public GameObject FreeItemSelected3;
    public GameObject FreeItemAdButton1;
    public GameObject FreeItemAdButton2;

    // MetaBingo Level
    public GameObject MetaBingoLevelNotice;
    /// <summary>
    /// Parts of the bingo notice. ShowPopup hides and repositions them, TweenComp slides the notice
    /// in, and NoticeTweenComp reveals the balloon and ticket.
    /// </summary>
    public GameObject MetaBingoLevelNoticeBallon;
    public GameObject MetaBingoLevelNoticeBoader;
    public GameObject MetaBingoLevelNoticeTicket;
    /// <summary>
    /// Set in ShowPopup for the chosen level. GoGame reads it to add game_type=bingo to the
    /// request.
    /// </summary>
    bool IsMetaBingoLevel = false;


    /// <summary>
    /// Picks one of two label sets by APP_COUNTY and activates it while deactivating the other, so
    /// only one font system is visible. Both sets read text entries 13, 14, 16 and 17 from
    /// s_XMLData.gameTextObj.
    /// </summary>
    void initText()
    {
        if (GlobalVariable.c_gv.APP_COUNTY == "Kr")
        {
            tTitle.SetActive(false);
            tSelectBoost.SetActive(false);
            tStartButton.SetActive(false);
            tAddButton.SetActive(false);

            tTitle_kr.SetActive(true);
            tSelectBoost_kr.SetActive(true);
            tStartButton_kr.SetActive(true);
            tAddButton_kr.SetActive(true);

            tTitle_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[13]["text"];
            tSelectBoost_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[14]["text"];
            tStartButton_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[16]["text"];
            tAddButton_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[17]["text"];
        }
        else
        {
            tTitle.SetActive(true);
            tSelectBoost.SetActive(true);
            tStartButton.SetActive(true);
            tAddButton.SetActive(true);

            tTitle_kr.SetActive(false);
            tSelectBoost_kr.SetActive(false);
            tStartButton_kr.SetActive(false);
            tAddButton_kr.SetActive(false);

            tTitle.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[13]["text"];
            tSelectBoost.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[14]["text"];
            tStartButton.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[16]["text"];
            tAddButton.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[17]["text"];

            // Only for these three APP_COUNTY values is the add-button label drawn at 0.8 scale.
            if (GlobalVariable.c_gv.APP_COUNTY == "Ge" || GlobalVariable.c_gv.APP_COUNTY == "Fr" || GlobalVariable.c_gv.APP_COUNTY == "It")
            {
                tAddButton.GetComponent<tk2dTextMesh>().scale = new Vector3(0.8f, 0.8f, 0.8f);
            }
        }
    }


    /// <summary>
    /// Runs in two phases. First it walks itemModel and decides for each slot whether it is locked,
    /// covered by an ad reward, or for sale, which sets isClick1..4. Then it reapplies the
    /// selection flags kept in GlobalVariable.c_gv, rebuilds useCoin from zero and drops all paid
    /// boosters if their total exceeds the coin balance. It finishes by refreshing the ad-reward
    /// codes.
    /// </summary>
    void ItemInit()
    {
        useCoin = 0;

        // Slots are matched by the index field, not by array position. If no item with a given
        // index exists, that slot keeps whatever state it had the last time the popup opened.
        for (int i = 0; i < GlobalVariable.c_gv.itemModel.Length; i++)
        {
            if (GlobalVariable.c_gv.itemModel[i].index == 1)
            {
                // A slot unlocks when unlock_level is at most game_level. For example,
                // unlock_level 5 with game_level 5 counts as unlocked.
                if (GlobalVariable.c_gv.itemModel[i].unlock_level <= GlobalVariable.c_gv.myInfo.game_level)
                {
                    _ItemLcok1.SetActive(false);

                    // The free booster was already earned from an ad and applies to this level.
                    // The paid cross selection is cleared and clicks are disabled so the same
                    // booster is not also bought.
                    if (AdRewardManager.instance.IsBoost1Rewarded && AdRewardManager.instance.IsReachedLevel(SelectLevel))
                    {
                        FreeItemAdButton1.SetActive(false);
                        FreeItemSelected1.SetActive(true);

                        isClick1 = false;
                        GlobalVariable.c_gv.isSelectedCrossItem = false;
                    }
                    else
                    {
                        // IsAdRewardAvailable returns -1 when no reward is offered. Both reward
                        // ids are tried in turn, and either one being available makes the ad
                        // button appear.
                        int KeyID = AdRewardManager.instance.IsAdRewardAvailable((int)AdRewardManager.AdRewardID.FREE_BOOSTER_ITEM_CANDY_1, SelectLevel);
                        if (KeyID == -1) {
                            KeyID = AdRewardManager.instance.IsAdRewardAvailable((int)AdRewardManager.AdRewardID.FREE_BOOSTER_ITEM_CANDY_2, SelectLevel);
                        }

                        // An ad is on offer, so the paid path is closed; the player can only get
                        // this booster through ShowAdButtonClicked.
                        if (KeyID != -1)
                        {
                            isClick1 = false;
                            FreeItemAdButton1.SetActive(true);
                            FreeItemSelected1.SetActive(false);
                            GlobalVariable.c_gv.isSelectedCrossItem = false;
                        }
                        else
                        {
                            // No ad reward applies, so the slot works as a normal coin purchase
                            // with its price shown.
                            isClick1 = true;
                            _itemCost1.SetActive(true);
                            _itemUnLockLevel1.SetActive(false);
                            _itemUnLockLevel1_kr.SetActive(false);
                            _unlockBg1.SetActive(false);
                            FreeItemAdButton1.SetActive(false);
                            FreeItemSelected1.SetActive(false);
                        }
                    }
                }
                else
                {
                    // Locked slot: clicks are disabled and the label shows text entry 13 followed
                    // by the unlock level. For unlock_level 8 the label reads "<entry 13> 8".
                    isClick1 = false;
                    _itemCost1.SetActive(false);
                    if (GlobalVariable.c_gv.APP_COUNTY == "Kr")
                    {
                        _itemUnLockLevel1.SetActive(false);
                        _itemUnLockLevel1_kr.SetActive(true);
                        _itemUnLockLevel1_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[13]["text"] + " " + GlobalVariable.c_gv.itemModel[i].unlock_level.ToString();
                    }
                    else
                    {
                        _itemUnLockLevel1.SetActive(true);
                        _itemUnLockLevel1_kr.SetActive(false);
                        _itemUnLockLevel1.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[13]["text"] + " " + GlobalVariable.c_gv.itemModel[i].unlock_level.ToString();

                        if (GlobalVariable.c_gv.APP_COUNTY == "Fr" || GlobalVariable.c_gv.APP_COUNTY == "It")
                        {
                            _itemUnLockLevel1.GetComponent<tk2dTextMesh>().scale = new Vector3(0.8f, 0.8f, 0.8f);
                        }
                    }
                    _unlockBg1.SetActive(true);
                }

            }
            else if (GlobalVariable.c_gv.itemModel[i].index == 2)
            {
                if (GlobalVariable.c_gv.itemModel[i].unlock_level <= GlobalVariable.c_gv.myInfo.game_level)
                {
                    _ItemLcok2.SetActive(false);

                    if (AdRewardManager.instance.IsBoost2Rewarded && AdRewardManager.instance.IsReachedLevel(SelectLevel))
                    {
                        FreeItemAdButton2.SetActive(false);
                        FreeItemSelected2.SetActive(true);

                        isClick2 = false;
                        GlobalVariable.c_gv.isSelectedWildItem = false;
                    }
                    else
                    {
                        int KeyID = AdRewardManager.instance.IsAdRewardAvailable((int)AdRewardManager.AdRewardID.FREE_BOOSTER_ITEM_WILD_BALL_1, SelectLevel);
                        if (KeyID == -1)
                        {
                            KeyID = AdRewardManager.instance.IsAdRewardAvailable((int)AdRewardManager.AdRewardID.FREE_BOOSTER_ITEM_WILD_BALL_2, SelectLevel);
                        }
                        if (KeyID != -1)
                        {
                            isClick2 = false;
                            FreeItemAdButton2.SetActive(true);
                            FreeItemSelected2.SetActive(false);
                            GlobalVariable.c_gv.isSelectedWildItem = false;
                        }
                        else
                        {
                            isClick2 = true;
                            _itemCost2.SetActive(true);
                            _itemUnLockLevel2.SetActive(false);
                            _itemUnLockLevel2_kr.SetActive(false);
                            _unlockBg2.SetActive(false);
                            FreeItemAdButton2.SetActive(false);
                            FreeItemSelected2.SetActive(false);
                        }
                    }
                }
                else
                {
                    isClick2 = false;
                    _itemCost2.SetActive(false);
                    if (GlobalVariable.c_gv.APP_COUNTY == "Kr")
                    {
                        _itemUnLockLevel2.SetActive(false);
                        _itemUnLockLevel2_kr.SetActive(true);
                        _itemUnLockLevel2_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[13]["text"] + " " + GlobalVariable.c_gv.itemModel[i].unlock_level.ToString();
                    }
                    else
                    {
                        _itemUnLockLevel2.SetActive(true);
                        _itemUnLockLevel2_kr.SetActive(false);
                        _itemUnLockLevel2.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[13]["text"] + " " + GlobalVariable.c_gv.itemModel[i].unlock_level.ToString();

                        if (GlobalVariable.c_gv.APP_COUNTY == "Fr" || GlobalVariable.c_gv.APP_COUNTY == "It")
                        {
                            _itemUnLockLevel2.GetComponent<tk2dTextMesh>().scale = new Vector3(0.8f, 0.8f, 0.8f);
                        }
                    }
                    _unlockBg2.SetActive(true);
                }
            }
            else if (GlobalVariable.c_gv.itemModel[i].index == 3)
            {
                if (GlobalVariable.c_gv.itemModel[i].unlock_level <= GlobalVariable.c_gv.myInfo.game_level)
                {
                    _ItemLcok3.SetActive(false);
                    // Checks only the already-rewarded flag, because slot 3 has no ad lookup.
                    if (AdRewardManager.instance.IsBoost3Rewarded && AdRewardManager.instance.IsReachedLevel(SelectLevel))
                    {
                        FreeItemSelected3.SetActive(true);

                        isClick3 = false;
                        GlobalVariable.c_gv.isSelected5MoveItem = false;
                    }
                    else
                    {
                        isClick3 = true;
                        _itemCost3.SetActive(true);
                        _itemUnLockLevel3.SetActive(false);
                        _itemUnLockLevel3_kr.SetActive(false);
                        _unlockBg3.SetActive(false);

                        FreeItemSelected3.SetActive(false);
                    }
                }
                else
                {
                    isClick3 = false;
                    _itemCost3.SetActive(false);
                    if (GlobalVariable.c_gv.APP_COUNTY == "Kr")
                    {
                        _itemUnLockLevel3.SetActive(false);
                        _itemUnLockLevel3_kr.SetActive(true);
                        _itemUnLockLevel3_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[13]["text"] + " " + GlobalVariable.c_gv.itemModel[i].unlock_level.ToString();
                    }
                    else
                    {
                        _itemUnLockLevel3.SetActive(true);
                        _itemUnLockLevel3_kr.SetActive(false);
                        _itemUnLockLevel3.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[13]["text"] + " " + GlobalVariable.c_gv.itemModel[i].unlock_level.ToString();
                        if (GlobalVariable.c_gv.APP_COUNTY == "Fr" || GlobalVariable.c_gv.APP_COUNTY == "It")
                        {
                            _itemUnLockLevel3.GetComponent<tk2dTextMesh>().scale = new Vector3(0.8f, 0.8f, 0.8f);
                        }
                    }
                    _unlockBg3.SetActive(true);
                }
            }
            else if (GlobalVariable.c_gv.itemModel[i].index == 4)
            {
                if (GlobalVariable.c_gv.itemModel[i].unlock_level <= GlobalVariable.c_gv.myInfo.game_level)
                {
                    if (GlobalVariable.c_gv.bLogin)
                    {
                        _ItemLcok4.SetActive(false);

                        // Copies the stored stock into the popup counter and into add3MoveForApp;
                        // any reservation is then applied in the second phase below.
                        add3MoveCount = GlobalVariable.c_gv.itemModel[i].leftCount;
                        GlobalVariable.c_gv.add3MoveForApp = add3MoveCount;
                        _Add3CountText.GetComponent<tk2dTextMesh>().text = add3MoveCount.ToString();
                        isClick4 = true;
                        _unlockBg4.SetActive(false);
                    }
                    else
                    {
                        _ItemLcok4.SetActive(true);
                        _Add3CountTextBg.SetActive(false);
                        _unlockBg4.SetActive(true);
                    }
                }
            }
        }

        // Second phase. The selection flags live in GlobalVariable.c_gv and survive between
        // openings, so reopening restores earlier choices and their cost is added up again from
        // zero.
        if (GlobalVariable.c_gv.isSelectedCrossItem)
        {
            useCoin += 2000;
            _BoostItem1.SetActive(true);
            ItemInUse[0] = "1";
            GameDefine._isAddCrossItem = true;
        }
        else
        {
            _BoostItem1.SetActive(false);
            ItemInUse[0] = "0";
            GameDefine._isAddCrossItem = false;
        }

        if (GlobalVariable.c_gv.isSelectedWildItem)
        {
            useCoin += 3000;
            _BoostItem2.SetActive(true);
            ItemInUse[1] = "2";
            GameDefine._isAddWildItem = true;
        }
        else
        {
            _BoostItem2.SetActive(false);
            ItemInUse[1] = "0";
            GameDefine._isAddWildItem = false;
        }

        if (GlobalVariable.c_gv.isSelected5MoveItem)
        {
            useCoin += 4000;
            _BoostItem3.SetActive(true);
            ItemInUse[2] = "3";
            GameDefine._isAdd5Moves = true;
        }
        else
        {
            _BoostItem3.SetActive(false);
            ItemInUse[2] = "0";
            GameDefine._isAdd5Moves = false;
        }

        // A kept booster 4 selection reserves one unit again. For example, leftCount 2 shows 1. If
        // the stock is 0, the selection is dropped.
        if (GlobalVariable.c_gv.isSelected3MoveItem)
        {
            if (add3MoveCount > 0)
            {
                isItem4 = true;
                _BoostItem4.SetActive(true);
                ItemInUse[3] = "4";
                add3MoveCount--;
                _Add3CountText.GetComponent<tk2dTextMesh>().text = add3MoveCount.ToString();
                GameDefine._isAddSocial3MoveItem = true;
                GlobalVariable.c_gv.add3MoveForApp = add3MoveCount;
            }
            else
            {
                isItem4 = false;
                _BoostItem4.SetActive(false);
                GameDefine._isAddSocial3MoveItem = false;
                GlobalVariable.c_gv.isSelected3MoveItem = false;
                ItemInUse[3] = "0";
                _Add3CountText.GetComponent<tk2dTextMesh>().text = add3MoveCount.ToString();
            }
        }
        else
        {
            isItem4 = false;
            _BoostItem4.SetActive(false);
            GameDefine._isAddSocial3MoveItem = false;

            ItemInUse[3] = "0";
            _Add3CountText.GetComponent<tk2dTextMesh>().text = add3MoveCount.ToString();
        }

        // The affordability check covers only paid boosters 1–3, and all three are dropped
        // together rather than one at a time. For example, coin 5000 with boosters 1 and 3
        // selected gives 6000 > 5000, so both are cleared and useCoin returns to 0.
        if (useCoin > GlobalVariable.c_gv.myInfo.coin)
        {
            GlobalVariable.c_gv.isSelectedCrossItem = false;
            GlobalVariable.c_gv.isSelectedWildItem = false;
            GlobalVariable.c_gv.isSelected5MoveItem = false;

            _BoostItem1.SetActive(false);
            ItemInUse[0] = "0";
            GameDefine._isAddCrossItem = false;

            _BoostItem2.SetActive(false);
            ItemInUse[1] = "0";
            GameDefine._isAddWildItem = false;

            _BoostItem3.SetActive(false);
            ItemInUse[2] = "0";
            GameDefine._isAdd5Moves = false;

            useCoin = 0;
        }
        else
        {
            // The top bar shows the balance left after the pending costs. With coin 6000 and
            // useCoin 6000 it shows 0.
            _lobbyTopUI.SetCoinText((int)GlobalVariable.c_gv.myInfo.coin - useCoin);
        }

        // Runs after the paid flags are set, so an ad-rewarded booster turns its GameDefine flag
        // back on even when the paid selection was cleared above.
        SetFreeItemInUse();
    }

    /// <summary>
    /// A reward counts only when its Boost flag is set and IsReachedLevel accepts SelectLevel. In
    /// that case the GameDefine flag is set to true; otherwise the flag is left as the paid logic
    /// set it, and only the code in FreeItemInUse is zeroed.
    /// </summary>
    void SetFreeItemInUse()
    {
        if (AdRewardManager.instance.IsBoost1Rewarded && AdRewardManager.instance.IsReachedLevel(SelectLevel))
        {
            GameDefine._isAddCrossItem = true;
            FreeItemInUse[0] = "1";
        }
        else
        {
            FreeItemInUse[0] = "0";
        }
        
        if (AdRewardManager.instance.IsBoost2Rewarded && AdRewardManager.instance.IsReachedLevel(SelectLevel))
        {
            GameDefine._isAddWildItem = true;
            FreeItemInUse[1] = "2";
        }
        else
        {
            FreeItemInUse[1] = "0";
        }

        if (AdRewardManager.instance.IsBoost3Rewarded && AdRewardManager.instance.IsReachedLevel(SelectLevel))
        {
            GameDefine._isAdd5Moves = true;
            FreeItemInUse[2] = "3";
        }else{
            FreeItemInUse[2] = "0";
        }
    }

	/// <summary>
	/// Fills the panel for SelectLevel: the earned stars, the login button or the friends ranking,
	/// and the mission icon and text.
	/// </summary>
	void LevelPopupInit()
	{
		_star1.SetActive (false);
		_star2.SetActive (false);
		_star3.SetActive (false);

		// The friends ranking for this level is loaded only for logged-in players.
		if (GlobalVariable.c_gv.bLogin)
		{
			loginButtonObj.SetActive(false);
			_WS_RankingFriend.SetFriendsList (SelectLevel);
		}
		else
		{
			loginButtonObj.SetActive(true);
		}

		// Stars appear only for levels below game_level, that is, levels already passed. For
		// example, with game_level 10, level 7 shows its stars and level 10 shows none. A star
		// value outside 1–3 shows no stars.
		if (GlobalVariable.c_gv.myInfo.game_level > SelectLevel)
		{
			int getStar = DorteRia.Networks.c_xml.getUserLevelStarPoint(SelectLevel);
            if (getStar == 1)
            {
                _star1.SetActive(true);
			}
			if (getStar == 2)
			{
                _star1.SetActive(true);
                _star2.SetActive(true);
            }
            if (getStar == 3)
            {
                _star1.SetActive(true);
                _star2.SetActive(true);
                _star3.SetActive(true);
            }
		}

		// The mission field is compared with each MISSION_TYPE constant's ToString(). The checks
		// are independent, so a value that matches none leaves the mission panel as the previous
		// opening left it.
		if (DorteRia.Networks.c_xml.gameInfoObj [SelectLevel - 1] ["mission"] == GameDefine.MISSION_TYPE_SCORE.ToString())
		{
			ScoreMissionObj.SetActive (true);
			etcMissionObj.SetActive (false);

			if (GlobalVariable.c_gv.APP_COUNTY == "Kr")
			{
				MissionTest.SetActive (false);
				MissionTest_kr.SetActive (true);
				// star_point_1 is parsed with int.Parse, which throws on a non-numeric value, and
				// is formatted by SetCommaText. Score missions build their sentence here for each
				// APP_COUNTY, while the other mission types read text entries.
				MissionTest_kr.GetComponent<EasyFontTextMesh> ().Text = DorteRia.Util.c_util.SetCommaText (int.Parse (DorteRia.Networks.c_xml.gameInfoObj [SelectLevel - 1] ["star_point_1"])) + "점을 달성하세요!";
			}
			else
			{
				MissionTest.SetActive (true);
				MissionTest_kr.SetActive (false);

				if (GlobalVariable.c_gv.APP_COUNTY == "Fr")
				{
					MissionTest.GetComponent<tk2dTextMesh>().text = "Marquez " + DorteRia.Util.c_util.SetCommaText (int.Parse (DorteRia.Networks.c_xml.gameInfoObj [SelectLevel - 1] ["star_point_1"])) + " points!";
				}
				else if (GlobalVariable.c_gv.APP_COUNTY == "Du")
				{
					MissionTest.GetComponent<tk2dTextMesh>().text = "Scoor " + DorteRia.Util.c_util.SetCommaText (int.Parse (DorteRia.Networks.c_xml.gameInfoObj [SelectLevel - 1] ["star_point_1"])) + " punten!";
				}
				else if (GlobalVariable.c_gv.APP_COUNTY == "Ge")
				{
					MissionTest.GetComponent<tk2dTextMesh>().text = "Erziele " + DorteRia.Util.c_util.SetCommaText (int.Parse (DorteRia.Networks.c_xml.gameInfoObj [SelectLevel - 1] ["star_point_1"])) + " Punkte!";
				}
				else if (GlobalVariable.c_gv.APP_COUNTY == "It")
				{
					MissionTest.GetComponent<tk2dTextMesh>().text = "Ottieni " + DorteRia.Util.c_util.SetCommaText (int.Parse (DorteRia.Networks.c_xml.gameInfoObj [SelectLevel - 1] ["star_point_1"])) + " punti!";
				}
				else if (GlobalVariable.c_gv.APP_COUNTY == "Nr")
				{
					MissionTest.GetComponent<tk2dTextMesh>().text = "Ta " + DorteRia.Util.c_util.SetCommaText (int.Parse (DorteRia.Networks.c_xml.gameInfoObj [SelectLevel - 1] ["star_point_1"])) + " poeng!";
				}
				else
				{
					MissionTest.GetComponent<tk2dTextMesh>().text = "Score " + DorteRia.Util.c_util.SetCommaText (int.Parse (DorteRia.Networks.c_xml.gameInfoObj [SelectLevel - 1] ["star_point_1"])) + " points!";
				}
				
			}

		}
		if (DorteRia.Networks.c_xml.gameInfoObj[SelectLevel - 1]["mission"] == GameDefine.MISSION_TYPE_TILE.ToString())
		{
			ScoreMissionObj.SetActive(false);
			etcMissionObj.SetActive(true);
			// Each non-score mission swaps the sprite on etcMissionObj and shows its own text
			// entry: 8 here, then 10, 12, 11 and 9 below.
			etcMissionObj.GetComponent<tk2dSprite>().SetSprite("mud_1");

			if (GlobalVariable.c_gv.APP_COUNTY == "Kr")
			{
				MissionTest.SetActive (false);
				MissionTest_kr.SetActive (true);
				MissionTest_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[8]["text"];
			}
			else
			{
				MissionTest.SetActive (true);
				MissionTest_kr.SetActive (false);
				MissionTest.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[8]["text"];
			}


		}
        if (DorteRia.Networks.c_xml.gameInfoObj[SelectLevel - 1]["mission"] == GameDefine.MISSION_TYPE_BRINGDOWN.ToString())
        {
            ScoreMissionObj.SetActive(false);
            etcMissionObj.SetActive(true);
            etcMissionObj.GetComponent<tk2dSprite>().SetSprite("B08");

            if (GlobalVariable.c_gv.APP_COUNTY == "Kr")
            {
                MissionTest.SetActive (false);
                MissionTest_kr.SetActive (true);
                MissionTest_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[10]["text"];
            }
            else
            {
                MissionTest.SetActive (true);
                MissionTest_kr.SetActive (false);
                MissionTest.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[10]["text"];
            }

        }
        if (DorteRia.Networks.c_xml.gameInfoObj[SelectLevel - 1]["mission"] == GameDefine.MISSION_TYPE_COLLECT.ToString())
        {
            ScoreMissionObj.SetActive(false);
            etcMissionObj.SetActive(true);
            etcMissionObj.GetComponent<tk2dSprite>().SetSprite("B01");

            if (GlobalVariable.c_gv.APP_COUNTY == "Kr")
            {
                MissionTest.SetActive (false);
                MissionTest_kr.SetActive (true);
                MissionTest_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[12]["text"];
            }
            else
            {
                MissionTest.SetActive (true);
                MissionTest_kr.SetActive (false);
                MissionTest.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[12]["text"];

                if (GlobalVariable.c_gv.APP_COUNTY == "Fr")
                {
                    // The collect text is drawn at 0.7 scale only when APP_COUNTY is "Fr".
                    MissionTest.GetComponent<tk2dTextMesh>().scale = new Vector3(0.7f, 0.7f, 0.7f);
                }
            }

        }
        if (DorteRia.Networks.c_xml.gameInfoObj[SelectLevel - 1]["mission"] == GameDefine.MISSION_TYPE_SPLASH.ToString())
        {
            ScoreMissionObj.SetActive(false);
            etcMissionObj.SetActive(true);
            etcMissionObj.GetComponent<tk2dSprite>().SetSprite("splash_normal");

            if (GlobalVariable.c_gv.APP_COUNTY == "Kr")
            {
                MissionTest.SetActive (false);
                MissionTest_kr.SetActive (true);
                MissionTest_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[11]["text"];
            }
            else
            {
                MissionTest.SetActive (true);
                MissionTest_kr.SetActive (false);

                MissionTest.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[11]["text"];
            }

        }
        if (DorteRia.Networks.c_xml.gameInfoObj[SelectLevel - 1]["mission"] == GameDefine.MISSION_TYPE_BOSS.ToString())
        {
            ScoreMissionObj.SetActive(false);
            etcMissionObj.SetActive(true);
            etcMissionObj.GetComponent<tk2dSprite>().SetSprite("Icon_Boss");

            if (GlobalVariable.c_gv.APP_COUNTY == "Kr")
            {
                MissionTest.SetActive (false);
                MissionTest_kr.SetActive (true);
                MissionTest_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[9]["text"];
            }
            else
            {
                MissionTest.SetActive (true);
                MissionTest_kr.SetActive (false);

                MissionTest.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[9]["text"];
            }

        }
    }

    /// <summary>
    /// bShowPopup is set before the isTween check, so it is true even when a running slide makes
    /// this call return. SelectLevel must be assigned before ItemInit and LevelPopupInit, because
    /// both read it.
    /// </summary>
    public void ShowPopup(int _level)
    {
		GlobalVariable.c_gv.bShowPopup = true;
        if (isTween)
        {
            return;
        }

        if (GlobalVariable.c_gv.bEff_on)
        {
            AudioController.Play(SoundCommon.ONPOPUPFADEIN);
        }
        POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_LEVELINFO;
        GAME_DEFINE.SELECT_LEVEL = _level;
        SelectLevel = _level;

        // Bingo levels count only when the player is online; the same offline condition is checked
        // again before the notice is prepared.
        if (MetaGameManager.instance.IsMetaBingoGameLevel(SelectLevel) && !GlobalVariable.c_gv.isOfflineLogin)
        {
            IsMetaBingoLevel = true;
        }else{
            IsMetaBingoLevel = false;
        }

        if (IsMetaBingoLevel && !GlobalVariable.c_gv.isOfflineLogin)
        {
            // The notice starts hidden at x=-450 with its border at 0.95 scale. TweenComp slides
            // it to x=-217, and NoticeTweenComp grows the border to 1.
            if (MetaBingoLevelNotice != null)
            {
                MetaBingoLevelNotice.SetActive(false);
                MetaBingoLevelNoticeBallon.SetActive(false);
                MetaBingoLevelNoticeTicket.SetActive(false);

                MetaBingoLevelNotice.transform.localPosition = new Vector3(-450f, -397f, -200f);
                MetaBingoLevelNoticeBoader.transform.localScale = new Vector3(0.95f, 0.95f, 1f);
            }
        }else{
            if (MetaBingoLevelNotice != null)
            {
                MetaBingoLevelNotice.SetActive(false);
            }
        }

        // Blocks input behind the popup. It is turned off only in TweenCompClose, and only when no
        // other popup is queued.
        _WSLobby.BlockAlpha.SetActive (true);

        ItemInit ();
        initText ();

		Switch.SetActive (true);
        LevelPopupInit();
        // isTween is set only after all panels are built and is cleared at the end of TweenComp.
        isTween = true;

        // Places the body at the hidden position so that every opening slides in from the same
        // height.
        Main.transform.localPosition = new Vector3(0f, 900f, -50.4f);

        if (GlobalVariable.c_gv.bLogin)
        {
            FriendObj.SetActive(true);
            ObjFBLogin.SetActive(false);
        }
        else
        {
            FriendObj.SetActive(false);
            ObjFBLogin.SetActive(true);

            // Players who are not logged in see reWardObj only when isFBLogin is false.
            if (GlobalVariable.c_gv.isFBLogin)
            {
                reWardObj.SetActive(false);
            }
            else
            {
                reWardObj.SetActive(true);
            }
        }

        // The bar starts at y=-400 and rises to y=0 over 0.5s after a 0.5s delay, so it follows
        // the body.
        if (GlobalVariable.c_gv.bLogin)
		{
			FriendsBar.transform.localPosition = new Vector3 (320f, -400f, -50.4f);
		}
		else
		{
			LoginBar.transform.localPosition = new Vector3 (0f, -400f, -50.4f);
		}

		_levelText.GetComponent<tk2dTextMesh> ().text = _level.ToString();

        // The 0.5s EaseOutBack slide calls TweenComp when it ends; all later setup depends on that
        // callback.
        HOTween.To(Main.transform, 0.5f, new TweenParms().Prop("localPosition",
                new Vector3(0f, 0f, -50.4f)).Ease(EaseType.EaseOutBack).OnComplete(TweenComp));

        if (GlobalVariable.c_gv.bLogin)
		{
			HOTween.To(FriendsBar.transform, 0.5f, new TweenParms().Prop("localPosition",
				new Vector3(320f, 0f, -50.4f)).Ease(EaseType.EaseOutExpo).Delay(0.5f));
		}
		else
		{
			HOTween.To(LoginBar.transform, 0.5f, new TweenParms().Prop("localPosition",new Vector3(0f, 0f, -50.4f)).Ease(EaseType.EaseOutExpo).Delay(0.5f));
		}

		// A short squash: at 0.3s the body goes to 1.05 x 0.95 and at 0.4s returns to 1. The bar
		// gets the same kind of bounce at 0.8s and 0.9s.
		HOTween.To(Main.transform, 0.05f, new TweenParms().Prop("localScale",
                new Vector3(1.05f, 0.95f, 1f)).Ease(EaseType.EaseOutCirc).Delay(0.3f));
        HOTween.To(Main.transform, 0.05f, new TweenParms().Prop("localScale",
                new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseInCirc).Delay(0.4f));

        if (GlobalVariable.c_gv.bLogin)
		{
			HOTween.To(FriendsBar.transform, 0.05f, new TweenParms().Prop("localScale",
				new Vector3(1f, 1.05f, 1f)).Ease(EaseType.EaseOutCirc).Delay(0.8f));
			HOTween.To(FriendsBar.transform, 0.05f, new TweenParms().Prop("localScale",
				new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseInBack).Delay(0.9f));
        }
        else
		{
			HOTween.To(LoginBar.transform, 0.05f, new TweenParms().Prop("localScale",
				new Vector3(1f, 1.05f, 1f)).Ease(EaseType.EaseOutCirc).Delay(0.8f));
			HOTween.To(LoginBar.transform, 0.05f, new TweenParms().Prop("localScale",
				new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseInBack).Delay(0.9f));
        }

    }

    /// <summary>
    /// Called when the entry slide ends. It opens tutorials only when the popup shows the player's
    /// current level and isSkip is false. Level 2 gets the start tutorial. Levels 5, 8 and 13 get
    /// booster tutorials only if the balance after pending costs can pay for booster 1, 2 or 3. For
    /// example, with coin 2500 and nothing selected at level 5, 2500 &gt;= 2000 opens it; with
    /// booster 1 already selected, 500 does not.
    /// </summary>
    public void TweenComp()
    {
        if (GlobalVariable.c_gv.myInfo.game_level == 2 && SelectLevel == GlobalVariable.c_gv.myInfo.game_level && !isSkip)
        {
            StartTuto.SetActive(true);
            _WSLobby._TutorialSkipButton.SetActive(true);
        }

        // Booster tutorials never open while offline. Logged-in players and guests use separate
        // once-only flags in c_data.
        if (!GlobalVariable.c_gv.isOfflineLogin) {
            if (GlobalVariable.c_gv.bLogin)
            {
            if (GlobalVariable.c_gv.myInfo.game_level == 5 && SelectLevel == GlobalVariable.c_gv.myInfo.game_level && GlobalVariable.c_gv.myInfo.coin - useCoin >= 2000L && !isSkip && c_data.getTuto5() == 0)
                {
                    // The flag is stored before the overlay is shown, so the tutorial does not
                    // open again even if the player closes the popup straight away.
                    c_data.setTuto5();
                    Level5Tuto.SetActive(true);
                    _WSLobby._TutorialSkipButton.SetActive(true);
                }
            if (GlobalVariable.c_gv.myInfo.game_level == 8 && SelectLevel == GlobalVariable.c_gv.myInfo.game_level && GlobalVariable.c_gv.myInfo.coin - useCoin >= 3000L && !isSkip && c_data.getTuto8() == 0)
                {
                    c_data.setTuto8();
                    Level8Tuto.SetActive(true);
                    _WSLobby._TutorialSkipButton.SetActive(true);
                }
            if (GlobalVariable.c_gv.myInfo.game_level == 13 && SelectLevel == GlobalVariable.c_gv.myInfo.game_level && GlobalVariable.c_gv.myInfo.coin - useCoin >= 4000L && !isSkip && c_data.getTuto13() == 0)
                {
                    c_data.setTuto13();
                    Level13Tuto.SetActive(true);
                    _WSLobby._TutorialSkipButton.SetActive(true);
                }
        }
        else
        {
            if (GlobalVariable.c_gv.myInfo.game_level == 5 && SelectLevel == GlobalVariable.c_gv.myInfo.game_level && GlobalVariable.c_gv.myInfo.coin - useCoin >= 2000L && !isSkip && c_data.getTuto5_guest() == 0)
                {
                    c_data.setTuto5_guest();
                    Level5Tuto.SetActive(true);
                    _WSLobby._TutorialSkipButton.SetActive(true);
                }
            if (GlobalVariable.c_gv.myInfo.game_level == 8 && SelectLevel == GlobalVariable.c_gv.myInfo.game_level && GlobalVariable.c_gv.myInfo.coin - useCoin >= 3000L && !isSkip && c_data.getTuto8_guest() == 0)
                {
                    c_data.setTuto8_guest();
                    Level8Tuto.SetActive(true);
                    _WSLobby._TutorialSkipButton.SetActive(true);
                }
            if (GlobalVariable.c_gv.myInfo.game_level == 13 && SelectLevel == GlobalVariable.c_gv.myInfo.game_level && GlobalVariable.c_gv.myInfo.coin - useCoin >= 4000L && !isSkip && c_data.getTuto13_guest() == 0)
                {
                    c_data.setTuto13_guest();
                    Level13Tuto.SetActive(true);
                    _WSLobby._TutorialSkipButton.SetActive(true);
                }
            }
        }

        // This loops with no end (int.MaxValue yoyo). The pulse left from an earlier open is
        // rewound to its starting scale and killed first, so each open starts from the same scale.
        HOTween.Rewind(tStartButtonFrame.transform);
        HOTween.Kill(tStartButtonFrame.transform);
        // Because of the rewind, the current scale is the rest scale, so the pulse always moves
        // between 1x and 1.07x, taking 0.7s each way.
        HOTween.To(tStartButtonFrame.transform, 0.7f, new TweenParms().Prop("localScale",
                tStartButtonFrame.transform.localScale*1.07f).Ease(EaseType.EaseInBack).Loops(int.MaxValue, LoopType.Yoyo));


        // Uses the same online bingo condition as ShowPopup. After the 0.1s slide in, the
        // coroutine waits 0.2s more before revealing the balloon and ticket.
        if (IsMetaBingoLevel && !GlobalVariable.c_gv.isOfflineLogin)
        {
            if (MetaBingoLevelNotice != null)
            {
                MetaBingoLevelNotice.SetActive(true);

                HOTween.To(MetaBingoLevelNotice.transform, 0.1f, new TweenParms().Prop("localPosition", new Vector3(-217f, -392f, -200f)).Ease(EaseType.Linear).OnComplete(() =>
                {
                    // Started by name, so StopAllCoroutines in gameStartL also stops it if the
                    // game starts first.
                    StartCoroutine("NoticeTweenComp");
                }));

                if (GlobalVariable.c_gv.bEff_on)
                {
                    AudioController.Play(SoundCommon.META_BINGO_LOBBY_NOTICE);
                }
            }
        }

        // Cleared last, so buttons respond only after the tutorials and the notice are set up.
        isTween = false;
    }

    /// <summary>
    /// Reveals the notice's balloon and ticket and springs the border from 0.95 to full size with
    /// an elastic ease.
    /// </summary>
    IEnumerator NoticeTweenComp()
    {
        yield return new WaitForSeconds(0.2f);

        MetaBingoLevelNoticeBallon.SetActive(true);
        MetaBingoLevelNoticeTicket.SetActive(true);

        HOTween.To(MetaBingoLevelNoticeBoader.transform, 0.6f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseOutElastic));
    }

    /// <summary>
    /// Besides the close button, the item click handlers call this before queuing another popup.
    /// Whenever the popup closes on the current level 2, the start tutorial is hidden and its
    /// finish event is logged. The top bar goes back to the full balance, but the selection flags
    /// stay in GlobalVariable.c_gv, so the next ShowPopup restores them.
    /// </summary>
    public void CloseButton()
    {
        if (isTween)
        {
            return;
        }

        if (GlobalVariable.c_gv.bEff_on)
        {
            AudioController.Play(SoundCommon.ONPOPUPFADEOUT);
        }

        isTween = true;

        if (GlobalVariable.c_gv.myInfo.game_level == 2 && SelectLevel == GlobalVariable.c_gv.myInfo.game_level)
        {
            StartTuto.SetActive(false);
            c_facebook.AppEvent_Launch("20. Tutorial : Lobby 2 Finished", 0, 0);
        }

        _lobbyTopUI.SetCoinText((int)GlobalVariable.c_gv.myInfo.coin);

        // A 0.3s slide back to y=900 that ends in TweenCompClose; the bar drops to y=-900 at the
        // same time.
        HOTween.To(Main.transform, 0.3f, new TweenParms().Prop("localPosition",
                new Vector3(0f, 900f, -50.4f)).Ease(EaseType.EaseInBack).OnComplete(TweenCompClose));
        if (GlobalVariable.c_gv.bLogin)
        {
            HOTween.To(FriendsBar.transform, 0.3f, new TweenParms().Prop("localPosition",
                    new Vector3(320f, -900f, -50.4f)).Ease(EaseType.EaseInCirc));
        }
        else
        {
            HOTween.To(LoginBar.transform, 0.3f, new TweenParms().Prop("localPosition",
                    new Vector3(0f, -900f, -50.4f)).Ease(EaseType.EaseInCirc));
        }
    }
    /// <summary>
    /// Item handlers add LEVELINFO and a follow-up popup to POPUP_MANAGER right after calling
    /// CloseButton, before this callback runs 0.3s later. In that case Count is not 0, so the
    /// blocking layer stays up for the next popup.
    /// </summary>
    public void TweenCompClose()
    {
        if (POPUP_DEFINE.POPUP_MANAGER.Count == 0)
        {
			GlobalVariable.c_gv.bShowPopup = false;
            _WSLobby.BlockAlpha.SetActive(false);
        }

        POPUP_DEFINE.POPUP_STATE = 0;
        isTween = false;
        Switch.SetActive(false);
    }

    /// <summary>
    /// Same exit slide as CloseButton, but it ends in gameStartL. The two sounds are both gated by
    /// bEff_on and play together.
    /// </summary>
    public void LevelStart()
    {
        if (isTween)
        {
            return;
        }

        if (GlobalVariable.c_gv.bEff_on)
        {
            AudioController.Play(SoundCommon.ONBUTTONCLICK);
        }

        if (GlobalVariable.c_gv.bEff_on)
        {
            AudioController.Play(SoundCommon.ONPOPUPFADEOUT);
        }

        // Hides the start tutorial and the skip button before the exit animation begins.
        StartTuto.SetActive(false);
        _WSLobby._TutorialSkipButton.SetActive(false);

        isTween = true;

        HOTween.To(Main.transform, 0.3f, new TweenParms().Prop("localPosition",
                new Vector3(0f, 900f, -50.4f)).Ease(EaseType.EaseInBack).OnComplete(gameStartL));
        if (GlobalVariable.c_gv.bLogin)
        {
            HOTween.To(FriendsBar.transform, 0.3f, new TweenParms().Prop("localPosition",
                    new Vector3(320f, -900f, -50.4f)).Ease(EaseType.EaseInCirc));
        }
        else
        {
            HOTween.To(LoginBar.transform, 0.3f, new TweenParms().Prop("localPosition",
                    new Vector3(0f, -900f, -50.4f)).Ease(EaseType.EaseInCirc));
        }
    }

    /// <summary>
    /// Resets the popup state before the request coroutine starts. StopAllCoroutines also ends a
    /// pending NoticeTweenComp.
    /// </summary>
    void gameStartL()
    {
        POPUP_DEFINE.POPUP_STATE = 0;
        isTween = false;
        Switch.SetActive(false);

        StopAllCoroutines();
        StartCoroutine(GoGame(SelectLevel));
    }

    /// <summary>
    /// Shows the loading image, takes one heart unless ONEDAY_UNLIMITE_HEART is set, and then posts
    /// the booster codes for the level. The codes go out twice: inside an encrypted JSON payload
    /// and again as plain fields.
    /// </summary>
    IEnumerator GoGame(int _level)
    {
        Loading.instance.ShowLoadingImage();
        GAME_DEFINE.SELECT_LEVEL = _level;

        if(!GlobalVariable.c_gv.ONEDAY_UNLIMITE_HEART) {
            _WSLobby._HeartManager.UseHeart();
        }

        Dictionary<string, string> parameters1 = new Dictionary<string, string>();
        parameters1.Add("special_ball_1", ItemInUse[0]);
        parameters1.Add("special_ball_2", ItemInUse[1]);
        parameters1.Add("special_ball_3", ItemInUse[2]);
        parameters1.Add("special_ball_4", ItemInUse[3]);
        parameters1.Add("ad_free_ball_1", FreeItemInUse[0]);
        parameters1.Add("ad_free_ball_2", FreeItemInUse[1]);
        parameters1.Add("ad_free_ball_3", FreeItemInUse[2]);
        parameters1.Add("gid", GAME_DEFINE.SELECT_LEVEL.ToString());

        // Needs an active object named SyncManager with a c_synchronize component. GameObject.Find
        // returns null otherwise, and the GetComponent call then throws.
        string tempS = GameObject.Find("SyncManager").GetComponent<c_synchronize>().MakeJson(parameters1);

        Dictionary<string, string> param = new Dictionary<string, string>();
        // The JSON built from parameters1 is encrypted with c_Encrypted_3DES using NETWORK_KEY,
        // and signed_key carries NETWORK_KEY_OR alongside it.
        param.Add("decrypt_param", DorteRia.Encrypt.c_Encrypted_3DES.EncryptString(tempS, false, GlobalVariable.c_gv.NETWORK_KEY));
        param.Add("signed_key", GlobalVariable.c_gv.NETWORK_KEY_OR);
        param.Add("special_ball_1", ItemInUse[0]);
        param.Add("special_ball_2", ItemInUse[1]);
        param.Add("special_ball_3", ItemInUse[2]);
        param.Add("special_ball_4", ItemInUse[3]);
        param.Add("ad_free_ball_1", FreeItemInUse[0]);
        param.Add("ad_free_ball_2", FreeItemInUse[1]);
        param.Add("ad_free_ball_3", FreeItemInUse[2]);
        param.Add("gid", GAME_DEFINE.SELECT_LEVEL.ToString());
        param.Add("device", "android");
        param.Add("userversion", 162.ToString());

        if (IsMetaBingoLevel)
        {
            param.Add("game_type", "bingo");
        }

        // Offline or without network, a local play packet holding the version and the level as
        // ushort is reserved in LocalSaveObj. The code then still goes on to post the request
        // below.
        if (GlobalVariable.c_gv.isOfflineLogin || Application.internetReachability == NetworkReachability.NotReachable)
        {
            localPacketGamePlay gp = new localPacketGamePlay();
            gp.ver = 162;
            gp.gid = (ushort)(GAME_DEFINE.SELECT_LEVEL);
            c_xml.LocalSaveObj.ReservationLocalPacketData(gp);
        }


 

        // Three ways to send: logged-in players post to GAME_PLAY with access_token; guests with
        // isFBLogin post to GAME_PLAY with unique_id, ccid and uid; other guests post to
        // GAME_PLAY_NF with unique_id and ccid. The last argument is 45 for GAME_PLAY and 44 for
        // GAME_PLAY_NF.
        if (GlobalVariable.c_gv.bLogin)
        {
            
            // The popup only lowered its local counter; here the stored leftCount of the index 4
            // item is lowered by one to match.
            if (GlobalVariable.c_gv.isSelected3MoveItem)
            {
                for (int i = 0; i < GlobalVariable.c_gv.itemModel.Length; i++)
                {
                    if (GlobalVariable.c_gv.itemModel[i].index == 4)
                    {
                        GlobalVariable.c_gv.itemModel[i].leftCount--;
                    }
                }
            }

            param.Add("access_token", c_facebook.s_userAccessToken);

            if (GlobalVariable.c_gv.isOfflineLogin || Application.internetReachability == NetworkReachability.NotReachable)
            {
                // Offline, a 0.2s pause runs before posting; the same pause appears in both guest
                // branches.
                yield return new WaitForSeconds(0.2f);
            }

            c_network.setPost(DorteRia.Define.c_url.GAME_PLAY, param, 45, false);

        }
        else
        {
            param.Add("unique_id", GlobalVariable.c_gv.sUnique_id);
            param.Add("ccid", GlobalVariable.c_gv.sCid);

            if (GlobalVariable.c_gv.isFBLogin)
            {
                param.Add("uid", GlobalVariable.c_gv.sGuest_uid);

                if (GlobalVariable.c_gv.isOfflineLogin || Application.internetReachability == NetworkReachability.NotReachable)
                {
                    yield return new WaitForSeconds(0.2f);
                }
                c_network.setPost(DorteRia.Define.c_url.GAME_PLAY, param, 45, false);

            }
            else
            {
                if (GlobalVariable.c_gv.isOfflineLogin || Application.internetReachability == NetworkReachability.NotReachable)
                {
                    yield return new WaitForSeconds(0.2f);
                }
                c_network.setPost(DorteRia.Define.c_url.GAME_PLAY_NF, param, 44, false);
            }
        }
    }
    

    /// <summary>
    /// Toggles paid booster 1. Offline or with no network, the popup closes and LEVELINFO then
    /// NOINTERNET are queued. Deselecting refunds 2000 from useCoin. Selecting needs coin &gt;=
    /// 2000 and enough coin for the new total.
    /// </summary>
    public void ClickBoostItem1()
    {
        if (isTween || !isClick1)
        {
            return;
        }

        if (GlobalVariable.c_gv.bEff_on)
        {
            AudioController.Play(SoundCommon.ONBUTTONCLICK);
        }

        if (GlobalVariable.c_gv.isOfflineLogin)
        {
            CloseButton();
            POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_LEVELINFO);
            POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
            return;
        }

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            CloseButton();
            POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_LEVELINFO);
            POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
            return;
        }

        if (GlobalVariable.c_gv.isSelectedCrossItem)
        {
            GlobalVariable.c_gv.isSelectedCrossItem = false;
            _BoostItem1.SetActive(false);
            useCoin -= 2000;
            _lobbyTopUI.SetCoinText((int)GlobalVariable.c_gv.myInfo.coin - useCoin);
            GameDefine._isAddCrossItem = false;
            ItemInUse[0] = "0";
        }
        else
        {
            if (GlobalVariable.c_gv.myInfo.coin >= 2000)
            {
                useCoin += 2000;

                // The price is added before this check. For example, coin 5000 with booster 3
                // selected (useCoin 4000) gives 6000 and 5000 - 6000 < 0, so the coin shop is
                // queued instead. useCoin is not reduced again here; the next ItemInit resets it
                // to 0.
                if ((int)GlobalVariable.c_gv.myInfo.coin - useCoin < 0)
                {
                    CloseButton();
                    POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_LEVELINFO);
                    POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_COINSHOP);
                }
                else
                {
                    GlobalVariable.c_gv.isSelectedCrossItem = true;
                    _BoostItem1.SetActive(true);
                    _lobbyTopUI.SetCoinText((int)GlobalVariable.c_gv.myInfo.coin - useCoin);
                    ItemInUse[0] = "1";
                    
                    GameDefine._isAddCrossItem = true;
                    // Selecting booster 1 while the level 5 booster tutorial is open finishes that
                    // tutorial, logs its event and brings back the start tutorial.
                    if (GlobalVariable.c_gv.myInfo.game_level == 5 && SelectLevel == GlobalVariable.c_gv.myInfo.game_level
                        && !isSkip && Level5Tuto.activeSelf)
                    {
                        Level5Tuto.SetActive(false);
                        c_facebook.AppEvent_Launch("25. Tutorial : Booster 1 Finished", 0, 0);
                        StartTuto.SetActive(true);
                    }
                }
            }
            else
            {
                CloseButton();
                POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_LEVELINFO);
                POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_COINSHOP);
            }
        }
    }

    /// <summary>
    /// Same toggle as ClickBoostItem1 for booster 2 at 3000 coins; it ends the level 8 tutorial.
    /// </summary>
    public void ClickBoostItem2()
    {
        if (isTween || !isClick2)
        {
            return;
        }

        if (GlobalVariable.c_gv.bEff_on)
        {
            AudioController.Play(SoundCommon.ONBUTTONCLICK);
        }

        if (GlobalVariable.c_gv.isOfflineLogin)
        {
            CloseButton();
            POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_LEVELINFO);
            POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
            return;
        }

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            CloseButton();
            POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_LEVELINFO);
            POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
            return;
        }
        if (GlobalVariable.c_gv.isSelectedWildItem)
        {
            GlobalVariable.c_gv.isSelectedWildItem = false;
            _BoostItem2.SetActive(false);
            useCoin -= 3000;
            _lobbyTopUI.SetCoinText((int)GlobalVariable.c_gv.myInfo.coin - useCoin);
            ItemInUse[1] = "0";
            GameDefine._isAddWildItem = false;
        }
        else
        {
            if (GlobalVariable.c_gv.myInfo.coin >= 3000)
            {
                useCoin += 3000;
                if ((int)GlobalVariable.c_gv.myInfo.coin - useCoin < 0)
                {
                    CloseButton();
                    POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_LEVELINFO);
                    POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_COINSHOP);
                }
                else
                {
                    GlobalVariable.c_gv.isSelectedWildItem = true;
                    _BoostItem2.SetActive(true);
                    _lobbyTopUI.SetCoinText((int)GlobalVariable.c_gv.myInfo.coin - useCoin);
                    ItemInUse[1] = "2";
                    GameDefine._isAddWildItem = true;
                    if (GlobalVariable.c_gv.myInfo.game_level == 8 && SelectLevel == GlobalVariable.c_gv.myInfo.game_level
                        && !isSkip && Level8Tuto.activeSelf)
                    {
                        Level8Tuto.SetActive(false);
                        c_facebook.AppEvent_Launch("29. Tutorial : Booster 2 Finished", 0, 0);
                        StartTuto.SetActive(true);
                    }
                }
            }
            else
            {
                CloseButton();
                POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_LEVELINFO);
                POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_COINSHOP);
            }
        }
    }

    /// <summary>
    /// Same toggle as ClickBoostItem1 for booster 3 at 4000 coins; it ends the level 13 tutorial.
    /// </summary>
    public void ClickBoostItem3()
    {
        if (isTween || !isClick3)
        {
            return;
        }

        if (GlobalVariable.c_gv.bEff_on)
        {
            AudioController.Play(SoundCommon.ONBUTTONCLICK);
        }

        if (GlobalVariable.c_gv.isOfflineLogin)
        {
            CloseButton();
            POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_LEVELINFO);
            POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
            return;
        }

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            CloseButton();
            POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_LEVELINFO);
            POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
            return;
        }
        if (GlobalVariable.c_gv.isSelected5MoveItem)
        {
            GlobalVariable.c_gv.isSelected5MoveItem = false;
            _BoostItem3.SetActive(false);
            useCoin -= 4000;
            _lobbyTopUI.SetCoinText((int)GlobalVariable.c_gv.myInfo.coin - useCoin);
            ItemInUse[2] = "0";
            GameDefine._isAdd5Moves = false;
        }
        else
        {
            if (GlobalVariable.c_gv.myInfo.coin >= 4000)
            {
                useCoin += 4000;
                if ((int)GlobalVariable.c_gv.myInfo.coin - useCoin < 0)
                {
                    CloseButton();
                    POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_LEVELINFO);
                    POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_COINSHOP);
                }
                else
                {
                    GlobalVariable.c_gv.isSelected5MoveItem = true;
                    _BoostItem3.SetActive(true);
                    _lobbyTopUI.SetCoinText((int)GlobalVariable.c_gv.myInfo.coin-useCoin);
                    ItemInUse[2] = "3";
                    GameDefine._isAdd5Moves = true;
                    if (GlobalVariable.c_gv.myInfo.game_level == 13 && SelectLevel == GlobalVariable.c_gv.myInfo.game_level
                        && !isSkip && Level13Tuto.activeSelf)
                    {
                        Level13Tuto.SetActive(false);
                        c_facebook.AppEvent_Launch("39. Tutorial : Booster 3 Finished", 0, 0);
                        StartTuto.SetActive(true);
                    }
                }
            }
            else
            {
                CloseButton();
                POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_LEVELINFO);
                POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_COINSHOP);
            }
        }
    }

    /// <summary>
    /// Booster 4 costs no coins and uses the add3MoveCount stock instead. With stock left, isItem4
    /// decides the toggle: selecting takes one unit, and deselecting gives it back. At stock 0, a
    /// selection that used the last unit is undone. For example, stock 1 selected becomes 0, and
    /// the next click returns it to 1. With no selection at stock 0, the popup closes and
    /// ASKFORMOVES is queued.
    /// </summary>
    public void ClickBoostItem4()
    {
        if (isTween || !isClick4)
        {
            return;
        }

        if (GlobalVariable.c_gv.bEff_on)
        {
            AudioController.Play(SoundCommon.ONBUTTONCLICK);
        }

        if (GlobalVariable.c_gv.isOfflineLogin)
        {
            CloseButton();
            POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_LEVELINFO);
            POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
            return;
        }

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            CloseButton();
            POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_LEVELINFO);
            POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
            return;
        }
        if (add3MoveCount > 0)
        {
            // Deselect path: the unit reserved earlier is returned to the counter.
            if (isItem4)
            {
                GlobalVariable.c_gv.isSelected3MoveItem = false;
                GameDefine._isAddSocial3MoveItem = false;
                isItem4 = false;
                _BoostItem4.SetActive(false);
                add3MoveCount++;
                ItemInUse[3] = "0";
                _Add3CountText.GetComponent<tk2dTextMesh>().text = add3MoveCount.ToString();
            }
            else
            {
                GlobalVariable.c_gv.isSelected3MoveItem = true;
                GameDefine._isAddSocial3MoveItem = true;
                isItem4 = true;
                _BoostItem4.SetActive(true);
                ItemInUse[3] = "4";
                add3MoveCount--;
                _Add3CountText.GetComponent<tk2dTextMesh>().text = add3MoveCount.ToString();
                GlobalVariable.c_gv.add3MoveForApp = add3MoveCount;
            }
        }
        else
        {
            // Stock is 0 only because this selection holds the last unit, so clearing the
            // selection gives that unit back.
            if (GlobalVariable.c_gv.isSelected3MoveItem)
            {
                GlobalVariable.c_gv.isSelected3MoveItem = false;
                GameDefine._isAddSocial3MoveItem = false;
                add3MoveCount++;
                isItem4 = false;
                _BoostItem4.SetActive(false);
                ItemInUse[3] = "0";
                _Add3CountText.GetComponent<tk2dTextMesh>().text = add3MoveCount.ToString();
            }
            else
            {
                CloseButton();
                POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_LEVELINFO);
                POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_ASKFORMOVES);
            }
        }
    }

    /// <summary>
    /// Plays the click sound only; it changes no other state.
    /// </summary>
    public void ClickFaceBookLogin()
    {
        if (GlobalVariable.c_gv.bEff_on)
        {
            AudioController.Play(SoundCommon.ONBUTTONCLICK);
        }
    }

    /// <summary>
    /// Shows an ad and calls AddFreeBoostItem as its success callback; null is passed as the second
    /// argument.
    /// </summary>
    public void ShowAdButtonClicked()
    {
        AdRewardManager.instance.ShowAd(AddFreeBoostItem, null);
    }

    /// <summary>
    /// Maps RequestedAdRewardID to a slot: both CANDY ids go to slot 1 and both WILD_BALL ids to
    /// slot 2. It clears the paid selection flag for that slot, shows the received marker and sets
    /// the reward flag. SetFreeItemInUse then updates the codes and GameDefine flags, which apply
    /// only if IsReachedLevel accepts SelectLevel.
    /// </summary>
    void AddFreeBoostItem()
    {
        if (AdRewardManager.instance.RequestedAdRewardID == (int)AdRewardManager.AdRewardID.FREE_BOOSTER_ITEM_CANDY_1)
        {
            GlobalVariable.c_gv.isSelectedCrossItem = false;
            FreeItemAdButton1.SetActive(false);
            FreeItemSelected1.SetActive(true);

            AdRewardManager.instance.IsBoost1Rewarded = true;
        }
        else if (AdRewardManager.instance.RequestedAdRewardID == (int)AdRewardManager.AdRewardID.FREE_BOOSTER_ITEM_CANDY_2)
        {
            GlobalVariable.c_gv.isSelectedCrossItem = false;
            FreeItemAdButton1.SetActive(false);
            FreeItemSelected1.SetActive(true);

            AdRewardManager.instance.IsBoost1Rewarded = true;
        }
        else if (AdRewardManager.instance.RequestedAdRewardID == (int)AdRewardManager.AdRewardID.FREE_BOOSTER_ITEM_WILD_BALL_1)
        {
            GlobalVariable.c_gv.isSelectedWildItem = false;
            FreeItemAdButton2.SetActive(false);
            FreeItemSelected2.SetActive(true);

            AdRewardManager.instance.IsBoost2Rewarded = true;
        }
        else if (AdRewardManager.instance.RequestedAdRewardID == (int)AdRewardManager.AdRewardID.FREE_BOOSTER_ITEM_WILD_BALL_2)
        {
            GlobalVariable.c_gv.isSelectedWildItem = false;
            FreeItemAdButton2.SetActive(false);
            FreeItemSelected2.SetActive(true);

            AdRewardManager.instance.IsBoost2Rewarded = true;
        }

        SetFreeItemInUse();
    }
}
