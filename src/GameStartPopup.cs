/*
 * Shows the pre-level start popup. GameStartPopupInit stores the GameModel. init then fills in the
 * level label, the score goal and the mission icon and count slots for the mission type and
 * APP_COUNTY, and sets up the meta bingo notice. ShowPopupTween drops the popup in and blocks
 * touch; when the drop finishes, popupDelay starts a timed auto-close that shares one flag with
 * the tap handler, so only one close tween runs for each showing. Once the slide-out ends,
 * CloseStartPopUp restores play state and hands control back to Game.
 */
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using JsonFx.Json;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using DorteRia.Util;
using DorteRia.Global;
using GlobalVariable = DorteRia.Global.GlobalVariable;

public class GameStartPopup : MonoBehaviour {

    public GameObject _popup;
    public GameObject Switch;

    /// <summary>
    /// Set only by GameStartPopupInit, and dereferenced by init, popupDelay and WaitAndClose, so
    /// GameStartPopupInit must run before any of them.
    /// </summary>
    GameModel _gameModel;

    public GameObject _levelTxt;

    public GameObject _missionImg1;
    public GameObject _missionCount;
    public GameObject _missionText;
    public GameObject _missionText_kr;

    public GameObject _missionCount1;
    public GameObject _missionText1;
    public GameObject _missionText1_kr;
    public GameObject _missionCount2;
    public GameObject _missionImg2;
    public GameObject _missionCount3;
    public GameObject _missionImg3;
    public GameObject _missionCount4;
    public GameObject _missionImg4;

    public Game _game;

    public GameObject tLevel;
    public GameObject tLevel_kr;
    /// <summary>
    /// Filled only for collect missions: parallel arrays holding each goal's sprite name and count
    /// text, at the same index.
    /// </summary>
    string[] key;
    string[] GoalCount;

    public GameObject _bgNormal;
    public GameObject _bgForBoss;

    public GameObject MetaGameNotice;
    public GameObject MetaGameCharacter;
    public GameObject MetaGameDescription;
    public GameObject MetaGameDescription_kr;

    public GameObject MetaGameBossTextContainer;
    public GameObject MetaGameBossText;
    public GameObject MetaGameBossText_kr;
    #region initialize
    /// <summary>
    /// Only stores the model; nothing is drawn until init is called.
    /// </summary>
    public void GameStartPopupInit(GameModel __gameModel) {
        _gameModel = __gameModel;
    }

    /// <summary>
    /// Tap handler. It shares isClick_WaitAndClose with WaitAndClose, so whichever comes first, the
    /// tap or the timer, starts the close and the other does nothing.
    /// </summary>
    public void ClickStartPopup() {
        if (!isClick_WaitAndClose) {
            isClick_WaitAndClose = true;
            ClosePopupTween();
        }
    }

    public void init() {
        // Parks the popup above the screen at y = 1200, keeping its z, so ShowPopupTween can drop
        // it to y = 0.
        _popup.transform.position = new Vector3(0, 1200, _popup.transform.position.z);
        _levelTxt.GetComponent<tk2dTextMesh>().text = _gameModel.game_level.ToString();

        // This count always reads "X 1", whatever the mission.
        _missionCount.GetComponent<tk2dTextMesh>().text = "X 1";

        // Korean text goes through EasyFontTextMesh objects and every other locale through
        // tk2dTextMesh. Each branch switches both pairs, so only one pair is visible.
        if (GlobalVariable.c_gv.APP_COUNTY == "Kr") {
            tLevel.SetActive(false);
            _missionText.SetActive(false);

            tLevel_kr.SetActive(true);
            _missionText_kr.SetActive(true);

            tLevel_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[13]["text"];
            // star_point_1 is shown as the score goal, formatted by SetCommaText.
            _missionText_kr.GetComponent<EasyFontTextMesh>().Text = c_util.SetCommaText(_gameModel.star_point_1) + "점을 달성하세요!";
        }
        else {
            tLevel.SetActive(true);
            _missionText.SetActive(true);

            tLevel_kr.SetActive(false);
            _missionText_kr.SetActive(false);

            // Codes that match none of these branches fall through to the English sentence.
            if (GlobalVariable.c_gv.APP_COUNTY == "Fr") {
                _missionText.GetComponent<tk2dTextMesh>().text = "Marquez " + c_util.SetCommaText(_gameModel.star_point_1) + " points!";
            }
            else if (GlobalVariable.c_gv.APP_COUNTY == "Du") {
                _missionText.GetComponent<tk2dTextMesh>().text = "Scoor " + c_util.SetCommaText(_gameModel.star_point_1) + " punten!";
            }
            else if (GlobalVariable.c_gv.APP_COUNTY == "Ge") {
                _missionText.GetComponent<tk2dTextMesh>().text = "Erziele " + c_util.SetCommaText(_gameModel.star_point_1) + " Punkte!";
            }
            else if (GlobalVariable.c_gv.APP_COUNTY == "It") {
                _missionText.GetComponent<tk2dTextMesh>().text = "Ottieni " + c_util.SetCommaText(_gameModel.star_point_1) + " punti!";
            }
            else if (GlobalVariable.c_gv.APP_COUNTY == "Nr") {
                _missionText.GetComponent<tk2dTextMesh>().text = "Ta " + c_util.SetCommaText(_gameModel.star_point_1) + " poeng!";
            }
            else {
                _missionText.GetComponent<tk2dTextMesh>().text = "Score " + c_util.SetCommaText(_gameModel.star_point_1) + " points!";
            }

            // The level label reads gameTextObj entry 13, the same entry as in the Korean branch.
            tLevel.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[13]["text"];
        } 

        // The normal background is restored on every init. The boss background is only swapped in
        // by popupDelay after the drop, so the previous level's choice does not carry over.
        _bgNormal.SetActive(true);
        _bgForBoss.SetActive(false);

        // A score mission hides every secondary slot and leaves only the score goal text set
        // above.
        if (_gameModel.mission == GameDefine.MISSION_TYPE_SCORE) {
            _missionImg1.SetActive(false);
            _missionCount1.SetActive(false);

            _missionText1.SetActive(false);
            _missionText1_kr.SetActive(false);

            _missionImg2.SetActive(false);
            _missionCount2.SetActive(false);
            _missionImg3.SetActive(false);
            _missionCount3.SetActive(false);
            _missionImg4.SetActive(false);
            _missionCount4.SetActive(false);
        }

        // The tile, bring-down, splash and boss missions all use slot 1 alone. Each has a fixed
        // sprite and a text from gameTextObj: entries 8, 10, 11 and 9 respectively.
        if (_gameModel.mission == GameDefine.MISSION_TYPE_TILE) {
            _missionImg2.SetActive(false);
            _missionCount2.SetActive(false);
            _missionImg3.SetActive(false);
            _missionCount3.SetActive(false);
            _missionImg4.SetActive(false);
            _missionCount4.SetActive(false);

            _missionImg1.GetComponent<tk2dSprite>().SetSprite("mud_1");
            _missionCount1.GetComponent<tk2dTextMesh>().text = "X " + _gameModel.mission_count.ToString();

            if (GlobalVariable.c_gv.APP_COUNTY == "Kr")
            {
                _missionText1.SetActive(false);
                _missionText1_kr.SetActive(true);
                _missionText1_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[8]["text"];
            }
            else
            {
                _missionText1.SetActive(true);
                _missionText1_kr.SetActive(false);
                _missionText1.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[8]["text"];
            }
        }

        if (_gameModel.mission == GameDefine.MISSION_TYPE_BRINGDOWN) {
            _missionImg2.SetActive(false);
            _missionCount2.SetActive(false);
            _missionImg3.SetActive(false);
            _missionCount3.SetActive(false);
            _missionImg4.SetActive(false);
            _missionCount4.SetActive(false);

            _missionImg1.GetComponent<tk2dSprite>().SetSprite("B08");
            _missionCount1.GetComponent<tk2dTextMesh>().text = "X " + _gameModel.mission_count.ToString();

            if (GlobalVariable.c_gv.APP_COUNTY == "Kr")
            {
                _missionText1.SetActive(false);
                _missionText1_kr.SetActive(true);
                _missionText1_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[10]["text"];
            }
            else
            {
                _missionText1.SetActive(true);
                _missionText1_kr.SetActive(false);
				// Only the non-Korean bring-down text is scaled down to 80%.
				_missionText1.GetComponent<tk2dTextMesh> ().scale = new Vector3 (0.8f,0.8f,0.8f);
                _missionText1.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[10]["text"];
            }
        }

        if (_gameModel.mission == GameDefine.MISSION_TYPE_SPLASH) {
            _missionImg2.SetActive(false);
            _missionCount2.SetActive(false);
            _missionImg3.SetActive(false);
            _missionCount3.SetActive(false);
            _missionImg4.SetActive(false);
            _missionCount4.SetActive(false);

            _missionImg1.GetComponent<tk2dSprite>().SetSprite("splash_normal");
            _missionCount1.GetComponent<tk2dTextMesh>().text = "X " + _gameModel.mission_count.ToString();

            if (GlobalVariable.c_gv.APP_COUNTY == "Kr")
            {
                _missionText1.SetActive(false);
                _missionText1_kr.SetActive(true);
                _missionText1_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[11]["text"];
            }
            else
            {
                _missionText1.SetActive(true);
                _missionText1_kr.SetActive(false);
                _missionText1.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[11]["text"];
            }
        }

        if (_gameModel.mission == GameDefine.MISSION_TYPE_BOSS)
        {
            _missionImg2.SetActive(false);
            _missionCount2.SetActive(false);
            _missionImg3.SetActive(false);
            _missionCount3.SetActive(false);
            _missionImg4.SetActive(false);
            _missionCount4.SetActive(false);

            _missionImg1.GetComponent<tk2dSprite>().SetSprite("Icon_Boss");
            // The boss count is the fixed text "X 01" and does not use mission_count.
            _missionCount1.GetComponent<tk2dTextMesh>().text = "X 01";

            if (GlobalVariable.c_gv.APP_COUNTY == "Kr")
            {
                _missionText1.SetActive(false);
                _missionText1_kr.SetActive(true);
                _missionText1_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[9]["text"];
            }
            else
            {
                _missionText1.SetActive(true);
                _missionText1_kr.SetActive(false);
                _missionText1.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[9]["text"];
            }
        }

        if (_gameModel.mission == GameDefine.MISSION_TYPE_COLLECT) {
            _missionText1.SetActive(false);
            _missionText1_kr.SetActive(false);
            // collect_data holds "key:count" entries joined by '^'. For example, "A:10^B:5" gives
            // key {A, B}, GoalCount {10, 5} and length 2.
            string[] split = _gameModel.collect_data.Split('^');
            var length = split.Length;

            key = new string[length];
            GoalCount = new string[length];

            for (int i = 0; i < length; i++) {
                string[] split_1 = split[i].Split(':');
                // An empty entry, such as one after a trailing '^', leaves null at its index but
                // still counts toward length.
                if (split[i] != string.Empty) {
                    key[i] = split_1[0];
                    GoalCount[i] = split_1[1];
                }
            }

            // The slot layout depends on the goal count. One goal uses slot 1; two use slots 1 and
            // 3; three use slots 1 to 3; four use all slots. A count above 4 matches no branch, so
            // the slots keep their previous state.
            if (length == 1) {
                _missionImg1.GetComponent<tk2dSprite>().SetSprite(key[0]);
                _missionCount1.GetComponent<tk2dTextMesh>().text = "X" + GoalCount[0];

                _missionImg2.SetActive(false);
                _missionCount2.SetActive(false);
                _missionImg3.SetActive(false);
                _missionCount3.SetActive(false);
                _missionImg4.SetActive(false);
                _missionCount4.SetActive(false);
            }
            else if (length == 2) {
                _missionImg2.SetActive(false);
                _missionCount2.SetActive(false);
                _missionImg4.SetActive(false);
                _missionCount4.SetActive(false);

                _missionImg1.GetComponent<tk2dSprite>().SetSprite(key[0]);
                _missionCount1.GetComponent<tk2dTextMesh>().text = "X" + GoalCount[0];

                _missionImg3.GetComponent<tk2dSprite>().SetSprite(key[1]);
                _missionCount3.GetComponent<tk2dTextMesh>().text = "X" + GoalCount[1];
            }
            else if (length == 3) {
                _missionImg4.SetActive(false);
                _missionCount4.SetActive(false);

                _missionImg1.GetComponent<tk2dSprite>().SetSprite(key[0]);
                _missionCount1.GetComponent<tk2dTextMesh>().text = "X" + GoalCount[0];

                _missionImg2.GetComponent<tk2dSprite>().SetSprite(key[1]);
                _missionCount2.GetComponent<tk2dTextMesh>().text = "X" + GoalCount[1];

                _missionImg3.GetComponent<tk2dSprite>().SetSprite(key[2]);
                _missionCount3.GetComponent<tk2dTextMesh>().text = "X" + GoalCount[2];
            }
            else if (length == 4) {
                _missionImg1.GetComponent<tk2dSprite>().SetSprite(key[0]);
                _missionCount1.GetComponent<tk2dTextMesh>().text = "X" + GoalCount[0];

                _missionImg2.GetComponent<tk2dSprite>().SetSprite(key[1]);
                _missionCount2.GetComponent<tk2dTextMesh>().text = "X" + GoalCount[1];

                _missionImg3.GetComponent<tk2dSprite>().SetSprite(key[2]);
                _missionCount3.GetComponent<tk2dTextMesh>().text = "X" + GoalCount[2];

                _missionImg4.GetComponent<tk2dSprite>().SetSprite(key[3]);
                _missionCount4.GetComponent<tk2dTextMesh>().text = "X" + GoalCount[3];
            }
        }

        // The meta bingo notice appears only on a meta bingo level and never after an offline
        // login. Each time this runs, the level is recorded as played and the playing flag is set.
        if (MetaGameManager.instance.IsMetaBingoGameLevel(_gameModel.game_level) && !GlobalVariable.c_gv.isOfflineLogin)
        {
            MetaGameManager.instance.MetaBingoGamePlayedLevelList.Add(_gameModel.game_level);
            MetaGameManager.instance.IsMetaBingoLevelPlaying = true;

            MetaGameNotice.SetActive(true);
            if (GlobalVariable.c_gv.APP_COUNTY == "Kr")
            {
                // On a boss level, the character and description are hidden and only the boss text
                // object is turned on. Its container stays hidden until WaitAndClose reveals it.
                if (_gameModel.mission == GameDefine.MISSION_TYPE_BOSS)
                {
                    MetaGameCharacter.SetActive(false);
                    MetaGameDescription.SetActive(false);
                    MetaGameDescription_kr.SetActive(false);
                    MetaGameBossText.SetActive(false);
                    MetaGameBossText_kr.SetActive(true);
                }
                else
                {
                    MetaGameCharacter.SetActive(true);
                    MetaGameDescription.SetActive(false);
                    MetaGameDescription_kr.SetActive(true);
                }
            }
            else
            {
                if (_gameModel.mission == GameDefine.MISSION_TYPE_BOSS)
                {
                    MetaGameCharacter.SetActive(false);
                    MetaGameDescription.SetActive(false);
                    MetaGameDescription_kr.SetActive(false);
                    MetaGameBossText.SetActive(true);
                    MetaGameBossText_kr.SetActive(false);
                }
                else
                {
                    MetaGameCharacter.SetActive(true);
                    MetaGameDescription.SetActive(true);
                    MetaGameDescription_kr.SetActive(false);
                }
            }

            // The container starts hidden here in every meta case. WaitAndClose turns it on 1.3 s
            // after the drop finishes on boss levels.
            MetaGameBossTextContainer.SetActive(false);
        }
        else
        {
            MetaGameNotice.SetActive(false);
        }
    }
    /// <summary>
    /// Empty; the popup is shown through ShowPopupTween instead.
    /// </summary>
    public void showPopUp() {
    }
    /// <summary>
    /// The slide sound plays after 0.1 s, and only when sound effects are switched on.
    /// </summary>
    IEnumerator effectSound() {	
        yield return new WaitForSeconds(0.1f);

        if (GlobalVariable.c_gv.bEff_on){
            AudioController.Play(SoundCommon.ONSTARTSLIDE);
        }	
    }
    #endregion

    /// <summary>
    /// Sets the in-game state to popup and disables touch before any tween starts. CloseStartPopUp
    /// undoes both once the popup has left.
    /// </summary>
    public void ShowPopupTween() {

        Switch.SetActive(true);

        StartCoroutine("effectSound");

        GameDefine.INGAME_STATE = GameDefine.INGAME_POPUP;
        POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_INGAMESTART;

        GameDefine.isTouch = false;
        // Three tweens run on the same transform. The position tween moves it from y = 1200 to 0
        // over 0.7 s. Meanwhile, a squash to 1.05 x 0.95 starts at 0.3 s and a return to 1 x 1
        // starts at 0.4 s, each taking 0.05 s. popupDelay runs when the position tween completes.
        HOTween.To(_popup.transform, 
            0.05f, 
            new TweenParms().Prop("localScale", new Vector3(1.05f, 0.95f, 1f))
            .Ease(EaseType.EaseOutCirc)
            .Delay(0.3f)
            );
        HOTween.To(_popup.transform, 
            0.05f, 
            new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f))
            .Ease(EaseType.EaseInCirc)
            .Delay(0.4f)
            );

        HOTween.To(_popup.transform, 
            0.7f,
            new TweenParms().Prop("position", new Vector3(0f, 0f, _popup.transform.position.z))
            .Ease(EaseType.EaseOutBack)
            .OnComplete(popupDelay));
        
        // The flag is reset on each showing, so a tap or the timer can close this popup once.
        isClick_WaitAndClose = false;
    }
    /// <summary>
    /// Both locale branches do the same thing: a boss mission switches to the boss background once
    /// the popup has landed.
    /// </summary>
    void popupDelay() {
        if(GlobalVariable.c_gv.APP_COUNTY == "Kr")
        {
            if (_gameModel.mission == GameDefine.MISSION_TYPE_BOSS)
            {
                _bgNormal.SetActive(false);
                _bgForBoss.SetActive(true);
            }
        }
        else
        {
            //기획팀 요청으로 보스스테이지는 글로벌에서도 분리
            if (_gameModel.mission == GameDefine.MISSION_TYPE_BOSS)
            {
                _bgNormal.SetActive(false);
                _bgForBoss.SetActive(true);
            }
        }
        // The auto-close timer only starts after the drop finishes, so its delay counts from the
        // moment the popup lands.
        StartCoroutine("WaitAndClose");
    }

    /// <summary>
    /// Set by the first caller of ClosePopupTween, whether tap or timer, and cleared again by
    /// ShowPopupTween.
    /// </summary>
    private bool isClick_WaitAndClose = false;
    /// <summary>
    /// A boss level waits 1.3 s, reveals the boss text container, then waits 1.7 s more, 3 s in
    /// total. Any other level waits 1 s. Counting the 0.7 s drop, the auto-close starts about 3.7 s
    /// or 1.7 s after the popup is shown.
    /// </summary>
    IEnumerator WaitAndClose() {
        if (_gameModel.mission == GameDefine.MISSION_TYPE_BOSS)
        {
            yield return new WaitForSeconds(1.3f);
            MetaGameBossTextContainer.SetActive(true);
            yield return new WaitForSeconds(1.7f);
        }
        else
        {
            yield return new WaitForSeconds(1f);
        }

        // If the player tapped during the wait, the flag is already set and no second close tween
        // starts.
        if (!isClick_WaitAndClose) {
            isClick_WaitAndClose = true;
            ClosePopupTween();
        }
    }

    /// <summary>
    /// The slide-off sound plays at once, then the popup moves to y = -800 over 0.4 s with a back
    /// ease. CloseStartPopUp runs only when that tween ends.
    /// </summary>
    public void ClosePopupTween() {
        if (GlobalVariable.c_gv.bEff_on) {
            AudioController.Play(SoundCommon.ONSTARTSLIDEOFF);
        }
        HOTween.To(_popup.transform, 
            0.4f, 
            new TweenParms().Prop("position", new Vector3(0f, -800f, _popup.transform.position.z))
            .Ease(EaseType.EaseInBack)
            .OnComplete(CloseStartPopUp));   
    }

    /// <summary>
    /// Reverses what ShowPopupTween set: touch is restored, play state resumes and the popup state
    /// is cleared before _popup is deactivated.
    /// </summary>
    void CloseStartPopUp() {
        Switch.SetActive(false);
        GameDefine.isTouch = true;
        GameDefine.INGAME_STATE = GameDefine.INGAME_PLAY;
        POPUP_DEFINE.POPUP_STATE = 0;   
        _popup.SetActive(false);
        // Game then runs the item effect, the tutorial check and the linear popup check, in that
        // order, after the state is back to play.
        _game.ItemUseEffect();

        _game.CheckTutorial();
		_game.checkLinearPopUP ();
    }
}
