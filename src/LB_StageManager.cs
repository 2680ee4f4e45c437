/*
 * Draws the lobby map as a vertical strip of stages, each 962 units tall, but keeps only a window
 * of about three pooled stage objects alive around the stage in view. The window shifts one stage
 * at a time as the player scrolls or jumps. Awake reads the player's progress and fills
 * levelBallPositions through Initialize, which stage builds and level ball redraws read. Start
 * waits for game info, steps progress back when the next tBoxInfoObj entry is not opened, builds
 * the window, waits for friend photo loads, redraws each level ball in the window, and marks the
 * player's level through SetCurrentLevel. OnMoveScroll and MoveToTargetStage drive MovingStage,
 * which spawns a stage at one end of stageList and despawns the other end. Taps reach the level
 * ball and unlock button handlers through OnDown and OnRelease.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using DorteRia.Global;
using DorteRia.Networks;
using DorteRia.Define;
using UnityEngine.UI;
using GlobalVariable = DorteRia.Global.GlobalVariable;

/// <summary>
/// The single instance is reached through instance. Progress (_currentStageNum, _currentLevelNum)
/// and window state (_viewedStageNum, _currentStageIndex, stageList) are fields shared by Start,
/// MovingStage, MoveToTargetStage and SetCurrentLevel, so changing one of them in a method means
/// checking the others.
/// </summary>
public class LB_StageManager : MonoBehaviour
{
    /// <summary>
    /// Stage the player has reached. Awake reads it from levelZone, Start clamps it to maxStage and
    /// may lower it by one, and OpenNewStage raises it. SetStage and SetCurrentLevel compare each
    /// stage with it to decide fades, and only the stage with this number gets the player's frame.
    /// </summary>
    private int _currentStageNum = 1;
    /// <summary>
    /// Player's level. Level balls at or below it are drawn as reached and keep their collider on;
    /// higher ones are drawn off. Start clamps it to maxLevel and may lower it by one together with
    /// _currentStageNum.
    /// </summary>
    private int _currentLevelNum = 1;
    /// <summary>
    /// Stage the window is centred on. It decides which neighbours MovingStage builds, whether the
    /// home button shows and what uiStarGauge receives.
    /// </summary>
    private int _viewedStageNum = 1;
    
    public Transform stagePrefab;
    public Transform levelBallPrefab;
    public Transform starPrefab;
    /// <summary>
    /// Scroll area for the whole strip. Start sets its ContentLength to cover every stage, and
    /// MoveToTargetStage disables it while it moves the content directly.
    /// </summary>
    public tk2dUIScrollableArea scrollableArea;
    /// <summary>
    /// Parent of every stage transform. Its local y decides which part of the strip is on screen,
    /// since Start and MoveToTargetStage set it to minus a stage's local y.
    /// </summary>
    public GameObject contentContainer;
    /// <summary>
    /// Placeholder shown in each photo slot of a locked unlock button before key senders fill the
    /// first slots.
    /// </summary>
    public Sprite unlockNextStageUserSprite;
    /// <summary>
    /// Shown in slots whose key sender uid is -1 or -2, and in every slot once the tBoxInfoObj
    /// entry reads opened.
    /// </summary>
    public Sprite userPhotoSprite;

    /// <summary>
    /// Shown while the view is away from the player's own stage; HomeButton brings the view back
    /// there.
    /// </summary>
    public GameObject buttonHomeObject;

    /// <summary>
    /// Both limits are overwritten from GAME_DEFINE in Start after game info loads, before any
    /// stage is built, so inspector values are not what the stage code reads.
    /// </summary>
    public int maxStage;
    public int maxLevel;

    /// <summary>
    /// Found by type in Start. Each newly viewed stage is passed to setStageQuest, from Start and
    /// from every MovingStage call.
    /// </summary>
    private WS_UIStarGauge uiStarGauge;
    
    /// <summary>
    /// Window of built stages, ordered from the highest stage number at index 0 to the lowest at
    /// the end. Sibling order under contentContainer follows the same order. It normally holds
    /// three entries, such as [8, 7, 6].
    /// </summary>
    public List<Stage> stageList;
    /// <summary>
    /// Layout per key. Key 1 holds 10 points for stage 1's 10 balls. Keys 2 to 56 hold 15 ball
    /// points plus a last point for the unlock button, and key 0 repeats key 55. Stages above 55
    /// reuse keys by remainder, as worked out in SetStage.
    /// </summary>
    public Dictionary<int, List<Vector3>> levelBallPositions;

    /// <summary>
    /// Layout key written by both SetStage and SetCurrentLevel. Each of them recomputes it before
    /// reading, since a call from the other in between would leave a different value.
    /// </summary>
    private int _repeatedStageNum;
    /// <summary>
    /// Index of the viewed stage in stageList: 1 normally, 2 when stage 1 is viewed because it sits
    /// at the end of [3, 2, 1], and 0 when maxStage is viewed because it sits at the front of [max,
    /// max-1, max-2].
    /// </summary>
    private int _currentStageIndex;
    /// <summary>
    /// Stage just built by MovingStage, held only until it is added to stageList and given its
    /// sibling order.
    /// </summary>
    private Stage _tempStage;
    /// <summary>
    /// The photo renderer being set up. A photo fetch hands its renderer to SetUserPhoto, since
    /// this changes before the image arrives.
    /// </summary>
    private SpriteRenderer _targetPhotoRenderer;
    /// <summary>
    /// Friend photo per game level, filled by LoadFriendPhotoSprite. The first sprite stored for a
    /// level stays; RefreshLevelBall reads it to put a friend frame on that level's ball.
    /// </summary>
    private Dictionary<int, Sprite> _spriteDictionary;
    /// <summary>
    /// Hand-off slot written by SetFriendPhoto inside the GetImage callback and copied at once into
    /// the waiting load's own variable.
    /// </summary>
    private Sprite _tempSprite;
    /// <summary>
    /// Horizontal stretch given to each stage in SetStage. It stays 1 unless Awake finds the target
    /// screen wider than the native aspect allows.
    /// </summary>
    private float StageScaleX = 1.0f;
    /// <summary>
    /// The number of LoadFriendPhotoSprite loads running. Start waits until none is left before
    /// drawing level balls, so friend photos are present on the first draw.
    /// </summary>
    private int _photoLoaders = 0;

    /// <summary>
    /// Player's own photo frame on the current level ball. SetCurrentLevel spawns it from
    /// ProfileFramePool, and MovingStage returns it when the view changes.
    /// </summary>
    private Transform _myPhotoTransform;

    /// <summary>
    /// Idle effect on the current level ball. SetCurrentLevel creates it once and moves it between
    /// balls; it is destroyed when the view moves or when the player's stage is outside the window.
    /// </summary>
    private GameObject _levelBallAnimation;
    /// <summary>
    /// One-try crown effect created by ShowOneTryClearEffect. MovingStage and SetCurrentLevel
    /// destroy it if it is still present.
    /// </summary>
    private GameObject _LevelBallOneTryAnimation;
    /// <summary>
    /// Ball chosen by RefreshLevelBall for the one-try effect. ShowOneTryClearEffect parents its
    /// effect here, so this must be set before that coroutine runs.
    /// </summary>
    private Transform _OneTryClearedLevelBall;

    private tk2dCamera _mainCamera;
    /// <summary>
    /// Returns the scene's LB_StageManager, searching the scene only while no instance is cached.
    /// If none exists, a new StageManager object gets this component, and its Awake runs during
    /// AddComponent.
    /// </summary>
    public static LB_StageManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<LB_StageManager>();
                if(_instance == null)
                {
                    GameObject go = new GameObject("StageManager");
                    _instance = go.AddComponent<LB_StageManager>();
                }                
            }
            return _instance;
        }
    }
    private static LB_StageManager _instance;
    
    /// <summary>
    /// Order matters. Collections come first, then progress from GlobalVariable, then Initialize.
    /// Initialize must finish before any SetStage reads levelBallPositions, and Start is the first
    /// to build stages.
    /// </summary>
    public void Awake()
    {
        // Only missing collections are created, so a list already present on the component is kept
        // as it is.
        if (stageList == null)
        {
            stageList = new List<Stage>();
        }

        if (levelBallPositions == null)
        {
            levelBallPositions = new Dictionary<int, List<Vector3>>();
        }

        if (_spriteDictionary == null)
        {
            _spriteDictionary = new Dictionary<int, Sprite>();
        }

        // View and progress both start from levelZone and game_level. Start corrects them once
        // game info is available.
        _currentStageNum = GlobalVariable.c_gv.levelZone;
        _viewedStageNum = GlobalVariable.c_gv.levelZone;
        _currentLevelNum = GlobalVariable.c_gv.myInfo.game_level;
      
        _mainCamera = Camera.main.transform.GetComponent<tk2dCamera>();
      

        Initialize();

        ProfileFrameManager.instance.InitProfileFrame();

        // adaptiveHeight is the native width scaled to the target height. With native 640x960 and
        // target 1440x1920 it is 640*1920/960 = 1280; since 1440 > 1280, StageScaleX becomes
        // 1440/1280 = 1.125. With a target 1080 wide it stays 1.
        Vector2 distance = _mainCamera.NativeResolution;
        Vector2 targetResolution = _mainCamera.TargetResolution;
        float adaptiveHeight = (distance.x * targetResolution.y) / distance.y;
        if (targetResolution.x > adaptiveHeight)
        {
            StageScaleX = targetResolution.x / adaptiveHeight;
        }                   
    }

    /// <summary>
    /// Runs as a coroutine. It pauses until c_xml.gameInfoObj exists, builds the window, and pauses
    /// again until every friend photo load has finished. Code that needs stageList filled has to
    /// wait for the first pause to pass.
    /// </summary>
    public IEnumerator Start ()
    {
        // Replaces any inspector prefab with the StageComponent pool's LevelBall prefab, which
        // SetLevelBall then spawns through the pool.
        levelBallPrefab = PoolManager.Pools["StageComponent"].prefabPools["LevelBall"].prefab;
        uiStarGauge = GameObject.FindObjectOfType<WS_UIStarGauge>();

        // Everything below reads c_xml data and GAME_DEFINE limits, so nothing is built before
        // game info arrives.
        yield return new WaitUntil(() => (c_xml.gameInfoObj != null));

        maxStage = GAME_DEFINE.MaxStage;
        maxLevel = GAME_DEFINE.MaxLevel;

        if(GlobalVariable.c_gv.bLogin)
        {
            // Loads photos for the stage number read in Awake, before the clamps and step-backs
            // below change _currentStageNum.
            StartCoroutine(LoadFriendPhotoSprite(_currentStageNum, _currentStageNum));
        }

        // Only _currentStageNum is clamped here. _viewedStageNum is derived from it further down,
        // so both end up within maxStage.
        if(GlobalVariable.c_gv.levelZone > maxStage)
        {
            _currentStageNum = maxStage;
        }

        if(GlobalVariable.c_gv.myInfo.game_level > maxLevel)
        {
            _currentLevelNum = maxLevel;
        }

        // Level 11 is the first level of stage 2. If tBoxInfoObj[0] is not opened there, the
        // player is shown one step back, on stage 1 at level 10.
        if(GlobalVariable.c_gv.levelZone == 2 && GlobalVariable.c_gv.myInfo.game_level == 11 && c_xml.tBoxInfoObj[0]["opened"] == "false")
        {
            _currentLevelNum -= 1;
            _currentStageNum -= 1;
        }

        // Same rule for stage 3, whose first level is 26 = 11 + 15, checked against
        // tBoxInfoObj[1].
        if(GlobalVariable.c_gv.levelZone == 3 && GlobalVariable.c_gv.myInfo.game_level == 26 && c_xml.tBoxInfoObj[1]["opened"] == "false")
        {
            _currentLevelNum -= 1;
            _currentStageNum -= 1;
        }

        // General case from stage 4 on. The first level of stage Z is (Z - 2) * 15 + 11, so zone 4
        // gives 41. At that level, with entry Z - 2 not opened, the player steps back to stage 3,
        // level 40. The bounds game_level > 26 and < maxLevel keep out the two cases above and the
        // last level.
        if(GlobalVariable.c_gv.levelZone >= 3 && GlobalVariable.c_gv.myInfo.game_level > 26 && GlobalVariable.c_gv.myInfo.game_level < maxLevel
            && GlobalVariable.c_gv.myInfo.game_level == (GlobalVariable.c_gv.levelZone - 2) * 15 + 11 && c_xml.tBoxInfoObj[GlobalVariable.c_gv.levelZone - 2]["opened"] == "false")
        {
            _currentLevelNum -= 1;
            _currentStageNum -= 1;
        }

        // The view defaults to the player's stage. A SELECT_LEVEL that is neither 0 nor the
        // player's level minus one moves the view to the stage holding that level.
        _viewedStageNum = _currentStageNum;
        if (GAME_DEFINE.SELECT_LEVEL == GlobalVariable.c_gv.myInfo.game_level - 1)
        {
            _viewedStageNum = _currentStageNum;
        }
        else if (GAME_DEFINE.SELECT_LEVEL == 0)
        {
            _viewedStageNum = _currentStageNum;
        }
        else
        {
            int tmpLevelZone = 0;
            if (GAME_DEFINE.SELECT_LEVEL <= 10)
            {
                _viewedStageNum = 1;
            }
            else
            {
                // Stage 1 holds levels 1–10 and each later stage holds 15 levels, starting at 11.
                // Level 11 gives (0/15)+2 = 2, level 25 gives (14/15)+2 = 2, and level 26 gives
                // (15/15)+2 = 3.
                _viewedStageNum = ((GAME_DEFINE.SELECT_LEVEL - 10 - 1) / 15) + 2;
            }

            if (tmpLevelZone > maxStage)
            {
                _viewedStageNum = maxStage;
            }
        }

        // The home button starts hidden; MovingStage shows it whenever the view leaves the
        // player's stage.
        buttonHomeObject.SetActive(false);

        // Builds the window [viewed+1, viewed, viewed-1] from highest to lowest. A stage above is
        // inserted at the front as first sibling, and a stage below is appended as last sibling.
        // With viewed 7 this gives [8, 7, 6] with index 1.
        _currentStageIndex = 1;
        if (_viewedStageNum < maxStage)
        {
            if(GlobalVariable.c_gv.bLogin)
            {
                // A photo load starts for each stage built here. Start waits for all of them
                // through _photoLoaders before the final redraw.
                StartCoroutine(LoadFriendPhotoSprite(_viewedStageNum + 1, _viewedStageNum + 1));
            }
            
            stageList.Insert(0, SetStage(_viewedStageNum + 1));
            stageList[0].stageTransform.SetAsFirstSibling();
        }

        // Stage 1 has no stage below, so stage 3 is added on top instead. The window becomes [3,
        // 2, 1], and the viewed stage sits at index 2.
        if (_viewedStageNum.Equals(1))
        {
            if (GlobalVariable.c_gv.bLogin)
            {
                StartCoroutine(LoadFriendPhotoSprite(_viewedStageNum + 2, _viewedStageNum + 2));
            }

            stageList.Insert(0, SetStage(_viewedStageNum + 2));
            stageList[0].stageTransform.SetAsFirstSibling();
            _currentStageIndex = 2;
        }

        stageList.Add(SetStage(_viewedStageNum));

        if (_viewedStageNum > 1)
        {
            if(GlobalVariable.c_gv.bLogin)
            {
                StartCoroutine(LoadFriendPhotoSprite(_viewedStageNum - 1, _viewedStageNum - 1));
            }

            stageList.Add(SetStage(_viewedStageNum - 1));
            stageList[stageList.Count - 1].stageTransform.SetAsLastSibling();
        }

        // maxStage has no stage above, so two lower stages follow it, giving [max, max-1, max-2]
        // with the viewed stage at index 0.
        if (_viewedStageNum.Equals(this.maxStage))
        {
            if (GlobalVariable.c_gv.bLogin)
            {
                StartCoroutine(LoadFriendPhotoSprite(_viewedStageNum - 2, _viewedStageNum - 2));
            }

            stageList.Add(SetStage(_viewedStageNum - 2));
            stageList[stageList.Count - 2].stageTransform.SetAsLastSibling();
            _currentStageIndex = 0;
        }

        // Each stage takes 962 units, so the scroll range covers every stage even though only the
        // window exists. With 100 stages that is 96200.
        scrollableArea.ContentLength = maxStage * 962;

        if(GlobalVariable.c_gv.bLogin)
        {
            // Loads photos for friends whose level_zone is from 1 to maxLevel. It runs alongside
            // the per-stage loads above, and any level already stored keeps its first sprite.
            StartCoroutine(LoadFriendPhotoSprite(1, maxLevel));
        }

        // Stage n sits at y = -(maxStage - n) * 962, so moving the container by minus that y
        // brings the stage to the origin. With 100 stages, stage 5 sits at -91390 and the
        // container moves to +91390.
        contentContainer.transform.localPosition =
            new Vector3(0.0f, -stageList[_currentStageIndex].stageTransform.localPosition.y, 0.0f);

        uiStarGauge.setStageQuest(_viewedStageNum);

        // Level balls are drawn again once photos are loaded. They were first built in SetStage,
        // before the photos existed, on every stage of the window.
        yield return new WaitWhile(()=>_photoLoaders > 0);

        foreach (Stage stage in stageList)
        for (int i = 0; i < stage.levelBalls.Count; i++)
        {
            RefreshLevelBall(stage, i);
        }
        
        SetCurrentLevel();

        // During the redraw just done, RefreshLevelBall recorded _OneTryClearedLevelBall if the
        // level named by ClearedOneTryLevel was in the window. The effect parents itself to that
        // ball.
        if(GlobalVariable.c_gv.IsOneTryCleared)
        {
            StartCoroutine( ShowOneTryClearEffect() );
        }
    }

    /// <summary>
    /// Plays the one-try clear effect on _OneTryClearedLevelBall. The effect starts, the crown
    /// appears after 2.8 seconds, and after another 2.7 seconds (5.5 in all) the global one-try
    /// flags are cleared and the effect is removed. From then on, RefreshLevelBall turns that
    /// level's crown on directly whenever the rank data marks it cleared.
    /// </summary>
    IEnumerator ShowOneTryClearEffect()
    {    
        if(GlobalVariable.c_gv.bEff_on)
        {
            AudioController.Play( SoundCommon.LEVELBALL_CROWN_EFFECT );
        }

        _LevelBallOneTryAnimation = s_util.setUnity2DAnimation("Eff_Onetry_make02");
        // Parented to the ball so it scrolls with it; the offset places it over the ball's crown
        // area.
        _LevelBallOneTryAnimation.transform.SetParent(_OneTryClearedLevelBall);
        _LevelBallOneTryAnimation.transform.localPosition = new Vector3(-11.0f, -8.3f, -0.1f);
        
        yield return new WaitForSeconds(2.8f);
        
        _OneTryClearedLevelBall.Find("LevelBall_Crown").gameObject.SetActive(true);

        yield return new WaitForSeconds(2.7f);
              
        // -1 matches no real level, so RefreshLevelBall stops holding back this ball's crown.
        GlobalVariable.c_gv.IsOneTryCleared = false;
        GlobalVariable.c_gv.ClearedOneTryLevel = -1;

        Destroy(_LevelBallOneTryAnimation.gameObject);
    }

    /// <summary>
    /// Spawns a pooled stage for stageNum and fills it: position in the strip, unlock button,
    /// fades, background and effects for its tBoxInfoObj state, and level balls. The caller adds
    /// the returned Stage to stageList and sets its sibling order. Only the caller keeps the window
    /// at three stages.
    /// </summary>
    public Stage SetStage (int stageNum)
    {
        Stage tempStage = new Stage();

        tempStage.stageTransform = PoolManager.Pools["StageComponent"].Spawn("Stage");

        tempStage.stageTransform.SetParent(contentContainer.transform);
        tempStage.stageTransform.localScale = new Vector3(StageScaleX, 1, 1);

        // Gives names like Stage_05. OnClickUnlockButton strips the Stage_ prefix from the
        // parent's name to get the number back.
        tempStage.stageTransform.name = "Stage_" + stageNum.ToString("D2");
        tempStage.background = tempStage.stageTransform.FindChild("Background").gameObject;
        tempStage.bgFadeOut = tempStage.stageTransform.FindChild("BgFadeOut").gameObject;
        tempStage.backgroundExtend = tempStage.stageTransform.FindChild("BackgroundExtend").gameObject;
        tempStage.bgFadeOutExtend = tempStage.stageTransform.FindChild("BgFadeOutExtend").gameObject;

        // maxStage sits at y 0 and each lower stage is 962 further down. With maxStage 100, stage
        // 98 is at -1924.
        tempStage.stageTransform.localPosition = new Vector3(0.0f, -(maxStage - stageNum) * 962, 0.0f);
        tempStage.levelParent = tempStage.stageTransform.FindChild("Level");
        tempStage.currentStageNumber = stageNum;

        // Layout key by remainder. Stages 1–54 keep their number, and stage 55 gives 0, a copy of
        // layout 55. Stage 56 gives 1, which is then set to 56; stage 57 gives 2, stage 110 gives
        // 55, and stage 111 gives 56. Layout 1, with its 10 points, is used only by stage 1.
        _repeatedStageNum = stageNum % 55;

        if (stageNum > 55)
        {
            if ((stageNum % 55).Equals(0))
                _repeatedStageNum = 55;
            else if ((stageNum % 55).Equals(1))
                _repeatedStageNum = 56;
        }

        // Stages 1 and 2 get no unlock button. The button takes the layout's last point, the one
        // after the 15 ball points, and RefreshUnlockButton then sets its labels and photos.
        if(tempStage.currentStageNumber > 2) {
            
            tempStage.levelUnlockButton = PoolManager.Pools["StageComponent"].Spawn("Unlock_NextStage", tempStage.stageTransform).gameObject;
            tempStage.levelUnlockButton.name = "Unlock_NextStage";
            tempStage.levelUnlockButton.transform.localPosition = levelBallPositions[_repeatedStageNum][levelBallPositions[_repeatedStageNum].Count - 1];
            RefreshUnlockButton(tempStage, stageNum);
        }

        // Stages the player has reached get no fade, and once the player is on maxStage no stage
        // is faded. Higher stages are faded, and only the stage right after the player's shows the
        // fade's first child. With the player on stage 5, stage 6 shows the child and stage 7 does
        // not.
        if(tempStage.currentStageNumber <= _currentStageNum || _currentStageNum.Equals(maxStage))
        {
            tempStage.bgFadeOut.SetActive(false);
        }
        else
        {
            tempStage.bgFadeOut.SetActive(true);

            if (tempStage.currentStageNumber > _currentStageNum + 1)
            {
                tempStage.bgFadeOut.transform.GetChild(0).gameObject.SetActive(false);
            }
            else
            {
                tempStage.bgFadeOut.transform.GetChild(0).gameObject.SetActive(true);
            }
        }

        // The level range is [start, max). Stage 1 covers 1–10, giving 10 balls. Stage n above 1
        // starts at 11 + (n - 2) * 15, so stage 3 covers 26–40, giving 15 balls.
        if (tempStage.currentStageNumber > 1)
        {
            tempStage.currentStartLevel = 11 + ((tempStage.currentStageNumber - 2) * 15);
            tempStage.currentMaxLevel = 11 + ((tempStage.currentStageNumber - 1) * 15);
        }
        else
        {
            tempStage.currentStartLevel = 1;
            tempStage.currentMaxLevel = 11;
        }

        // Display the background.
        int repeatCount = ((stageNum) % 55) == 0 ? 55 : (stageNum) % 55;
        // The background key (repeatCount) wraps every 55 stages and keeps 55 as 55, so stage 56
        // uses lobby_1 and stage 110 uses lobby_55. An extra background appears only below stage 1
        // (lobby_55 at y -962) and above maxStage (the next number's image at +962, with its fade
        // on). With maxStage 100 that is lobby_46.
        int repeatExtendCount = -1;
        if(stageNum == 1)
        {
            repeatExtendCount = 55;
        }
        else if(stageNum == maxStage)
        {
            repeatExtendCount = ((stageNum + 1) % 55) == 0 ? 55 : (stageNum + 1) % 55;
        }

        // Effects are plain objects made through s_util, not pool spawns. They are listed so
        // MovingStage can destroy them when this stage leaves the window.
        tempStage.stageEffects = new List<Transform>();
        string bgFileName = "Background/Lobby/lobby_" + repeatCount;
        Sprite bgSprite = (Sprite)Resources.Load(bgFileName, typeof(Sprite));
        tempStage.background.GetComponent<SpriteRenderer>().sprite = bgSprite;

        if (repeatExtendCount != -1)
        {
            string bgExtendFileName = "Background/Lobby/lobby_" + repeatExtendCount;
            Sprite bgExtendSprite = (Sprite)Resources.Load(bgExtendFileName, typeof(Sprite));
            tempStage.backgroundExtend.GetComponent<SpriteRenderer>().sprite = bgExtendSprite;

            if(stageNum == 1)
            {
                tempStage.backgroundExtend.SetActive(true);
                tempStage.bgFadeOutExtend.SetActive(false);
                tempStage.backgroundExtend.transform.localPosition = new Vector3(0.0f, -962);
            }
            else if(stageNum == maxStage)
            {
                tempStage.backgroundExtend.SetActive(true);
                tempStage.bgFadeOutExtend.SetActive(true);
                tempStage.backgroundExtend.transform.localPosition = new Vector3(0.0f, 962);
                tempStage.bgFadeOutExtend.transform.localPosition = new Vector3(0.0f, 962);
            }
        }
        else
        {
            tempStage.backgroundExtend.SetActive(false);
            tempStage.bgFadeOutExtend.SetActive(false);
        }

        // Base effects come from a pool named by the two-digit key, such as StageEffect07. Each
        // prefab key names an animation, placed at that prefab's local position. If no such pool
        // exists, the stage has no base effects.
        Transform stageEffect = null;
        string poolName = "StageEffect" + repeatCount.ToString("D2");
        if (PoolManager.Pools.ContainsKey(poolName))
        {
            var pool = PoolManager.Pools[poolName];
            foreach (var stageCompItem in pool.prefabs)
            {
                stageEffect = s_util.setUnity2DAnimation(stageCompItem.Key).transform;
                    
                stageEffect.SetParent(tempStage.stageTransform);

                stageEffect.localPosition = stageCompItem.Value.localPosition;

                tempStage.stageEffects.Add(stageEffect);
            }
        }

        // When tBoxInfoObj has an entry for stageNum - 1 whose opened field reads "true", the
        // stage uses the _1 background and _1 effects. Otherwise it uses the plain background and
        // the _2 effects. Either set is added on top of the base effects above.
        if (c_xml.tBoxInfoObj.ContainsKey(tempStage.currentStageNumber - 1) &&
           c_xml.tBoxInfoObj[tempStage.currentStageNumber - 1].ContainsKey("opened") &&
           c_xml.tBoxInfoObj[tempStage.currentStageNumber - 1]["opened"].Equals("true")) {
            
            var bgFileNameExtend = "Background/Lobby/lobby_" + repeatCount + "_1";
            var bgSpriteExtend = (Sprite) Resources.Load(bgFileNameExtend, typeof(Sprite));
            tempStage.background.GetComponent<SpriteRenderer>().sprite = bgSpriteExtend;

            poolName = "StageEffect" + repeatCount.ToString("D2") + "_1";
            if (PoolManager.Pools.ContainsKey(poolName))
            {
                stageEffect = null;
                var pool = PoolManager.Pools[poolName];
                foreach (var stageCompItem in pool.prefabs)
                {
                    stageEffect = s_util.setUnity2DAnimation(stageCompItem.Key).transform;
                    
                    stageEffect.SetParent(tempStage.stageTransform);

                    stageEffect.localPosition = stageCompItem.Value.localPosition;

                    tempStage.stageEffects.Add(stageEffect);
                }
            }
        }
        else {

            var bgFileNameExtend = "Background/Lobby/lobby_" + repeatCount;
            var bgSpriteExtend = (Sprite)Resources.Load(bgFileNameExtend, typeof(Sprite));
            tempStage.background.GetComponent<SpriteRenderer>().sprite = bgSpriteExtend;
            
            poolName = "StageEffect" + repeatCount.ToString("D2") + "_2";
            if (PoolManager.Pools.ContainsKey(poolName))
            {
                stageEffect = null;
                var pool = PoolManager.Pools[poolName];
                foreach (var stageCompItem in pool.prefabs)
                {
                    stageEffect = s_util.setUnity2DAnimation(stageCompItem.Key).transform;
                    
                    stageEffect.SetParent(tempStage.stageTransform);

                    stageEffect.localPosition = stageCompItem.Value.localPosition;

                    tempStage.stageEffects.Add(stageEffect);
                }
            }
        }

        // 10 for stage 1 and 15 for any later stage.
        tempStage.levelBallCount = tempStage.currentMaxLevel - tempStage.currentStartLevel;

        tempStage.levelBalls = new List<GameObject>();
        for(int i = 0; i < tempStage.levelBallCount; i++)
        {
            SetLevelBall(tempStage, i);
        }

        tempStage.stageTransform.gameObject.SetActive(true);

        if(tempStage.currentStageNumber.Equals(_currentStageNum))
        {
            SetCurrentLevel();
        }

        return tempStage;
    }

    /// <summary>
    /// Spawns the ball for slot levelNum of the stage under levelParent and draws it through
    /// RefreshLevelBall. A level missing from c_xml.gameInfoObj gets no ball and no list entry.
    /// </summary>
    public void SetLevelBall(Stage currentStage, int levelNum)
    {
        int realLevel = currentStage.currentStartLevel + levelNum;
        if (!c_xml.gameInfoObj.ContainsKey(realLevel))
        {
            return;
        }

        currentStage.levelBalls.Add(PoolManager.Pools["StageComponent"].Spawn(levelBallPrefab, currentStage.levelParent).gameObject);

        RefreshLevelBall(currentStage, levelNum);
    }

    // Refresh unlock stage button sprites (flag & photo) by uids and status.
    public void RefreshUnlockButton(Stage tempStage, int stageNum)
    {
        // The Flag child holds two labels, child 0 for the locked state and child 1 for the opened
        // state; each branch below shows one and hides the other.
        var flagPanel = tempStage.levelUnlockButton.transform.FindChild("Flag");
        var unlockTextFlag = flagPanel.GetChild(0).gameObject;
        var openTextFlag = flagPanel.GetChild(1).gameObject;
        
        // Each child of Photo is a slot, and the slot's first child carries the SpriteRenderer
        // that receives the picture.
        var unlockSlot = tempStage.levelUnlockButton.transform.FindChild("Photo");

        if (GlobalVariable.c_gv.bLogin)
        {
            // Locked state. Every slot is reset to the placeholder, then the first slots are
            // filled in order, one per key sender. A uid of -1 or -2 shows userPhotoSprite; any
            // other uid fetches that user's picture into its slot.
            if (c_xml.tBoxInfoObj[stageNum - 1]["opened"].Equals("false"))
            {
                unlockTextFlag.SetActive(true);
                openTextFlag.SetActive(false);
                
                for (int i = 0; i < unlockSlot.childCount; i++) {
                    _targetPhotoRenderer = unlockSlot.GetChild(i).GetChild(0).GetComponent<SpriteRenderer>();
                    
                    _targetPhotoRenderer.sprite = unlockNextStageUserSprite;
                }

                for (int i = 0; i < c_xml.keySenderInfoObj[stageNum - 1].Count; i++)
                {
                    _targetPhotoRenderer = unlockSlot.GetChild(i).GetChild(0).GetComponent<SpriteRenderer>();
                    if (c_xml.keySenderInfoObj[stageNum - 1][i]["uid"].Equals("-1") || c_xml.keySenderInfoObj[stageNum - 1][i]["uid"].Equals("-2")) 
                    {
                        _targetPhotoRenderer.sprite = userPhotoSprite;
                    }
                    else
                    {
                        // Each slot's fetch fills its own renderer.
                        var slotRenderer = _targetPhotoRenderer;
                        WS_BufferManager.instance.GetImage(c_xml.keySenderInfoObj[stageNum - 1][i]["uid"], img => SetUserPhoto(img, slotRenderer));
                    }
                }
            }
            else
            {
                // Opened state. The fill works the same way, but every slot starts from
                // userPhotoSprite instead of the placeholder.
                openTextFlag.SetActive(true);
                unlockTextFlag.SetActive(false);
                
                for (int i = 0; i < unlockSlot.childCount; i++) {
                    _targetPhotoRenderer = unlockSlot.GetChild(i).GetChild(0).GetComponent<SpriteRenderer>();
                    
                    _targetPhotoRenderer.sprite = userPhotoSprite;
                }

                for (int i = 0; i < c_xml.keySenderInfoObj[stageNum - 1].Count; i++)
                {
                    _targetPhotoRenderer = unlockSlot.GetChild(i).GetChild(0).GetComponent<SpriteRenderer>();
                    if (c_xml.keySenderInfoObj[stageNum - 1][i]["uid"].Equals("-1") || c_xml.keySenderInfoObj[stageNum - 1][i]["uid"].Equals("-2"))
                    {
                        _targetPhotoRenderer.sprite = userPhotoSprite;
                    }
                    else
                    {
                        var slotRenderer = _targetPhotoRenderer;
                        WS_BufferManager.instance.GetImage(c_xml.keySenderInfoObj[stageNum - 1][i]["uid"], img => SetUserPhoto(img, slotRenderer));
                    }
                }
            }
        }
        else
        {
            // Without login no pictures are fetched. A locked button only switches labels and
            // keeps whatever its slots already show; an opened one shows userPhotoSprite in every
            // slot.
            if (c_xml.tBoxInfoObj[stageNum - 1]["opened"].Equals("false"))
            {
                unlockTextFlag.SetActive(true);
                openTextFlag.SetActive(false);
            }
            else
            {
                openTextFlag.SetActive(true);
                unlockTextFlag.SetActive(false);

                for (int i = 0; i < unlockSlot.childCount; i++)
                {
                    _targetPhotoRenderer = unlockSlot.GetChild(i).GetChild(0).GetComponent<SpriteRenderer>();
                    _targetPhotoRenderer.sprite = userPhotoSprite;
                }
            }
        }
    }

    // Refresh levelball sprites (picture & star) by uids and status.
    public void RefreshLevelBall(Stage currentStage, int levelBallListIndex)
    {
        // Redraws one ball from scratch, so it can run again on a ball already drawn. Start and
        // SetCurrentLevel rely on that. Photo frames, bingo markers and stars from earlier draws
        // are removed before new ones are added.
        var levelBall = currentStage.levelBalls[levelBallListIndex];
        int realLevel = currentStage.currentStartLevel + levelBallListIndex;
        int serverMissionZoneIndex = realLevel - 1; // levelzone naming start 1, server index array start 0

        for (int i = 0; i < levelBall.transform.childCount; i++)
        {
            if (levelBall.transform.GetChild(i).name.StartsWith("UserPhoto"))
            {
                PoolManager.Pools["ProfileFramePool"].Despawn(levelBall.transform.GetChild(i),
                    PoolManager.Pools["ProfileFramePool"].transform);
            }
        }

        if (MetaGameManager.instance.IsMetaBingoGameEnabled && !GlobalVariable.c_gv.isOfflineLogin)
        {
            for (int i = 0; i < levelBall.transform.childCount; i++)
            {
                if (levelBall.transform.GetChild(i).name.StartsWith("default_bingo"))
                {
                    PoolManager.Pools["StageComponent"].Despawn(levelBall.transform.GetChild(i),
                        PoolManager.Pools["StageComponent"].transform);
                }
            }
        }

        // Names like LevelBall07 are what OnClickLevelBall parses to get the level back.
        levelBall.transform.Find("StageNumber").GetComponent<tk2dTextMesh>().text = realLevel.ToString();
        levelBall.name = "LevelBall" + realLevel.ToString("D2");

        // Reached levels, those at or below _currentLevelNum, get the normal or boss icon and an
        // enabled collider. Later levels get the off or uncleared boss icon and a disabled
        // collider, so they cannot be tapped.
        if (_currentLevelNum >= realLevel)
        {
            // The mission type is read at index realLevel - 1, following the zero-based server
            // index noted above.
            if (c_xml.gameInfoObj[serverMissionZoneIndex]["mission"] == GameDefine.MISSION_TYPE_BOSS.ToString())
            {
                levelBall.GetComponentInChildren<tk2dSprite>().SetSprite("Icon_Levelball_Boss");
            }
            else
            {
                levelBall.GetComponentInChildren<tk2dSprite>().SetSprite("Icon_Levelball_New");
            }
            currentStage.levelBalls[levelBallListIndex].GetComponentInChildren<BoxCollider>().enabled = true;
        }
        else
        {
            if (c_xml.gameInfoObj[serverMissionZoneIndex]["mission"] == GameDefine.MISSION_TYPE_BOSS.ToString())
            {
                levelBall.GetComponentInChildren<tk2dSprite>().SetSprite("Icon_Levelball_Boss_Uncleared");
            }
            else
            {
                levelBall.GetComponentInChildren<tk2dSprite>().SetSprite("Icon_Levelball_Off");
            }
            currentStage.levelBalls[levelBallListIndex].GetComponentInChildren<BoxCollider>().enabled = false;
        }

        if (MetaGameManager.instance.IsMetaBingoGameLevel(realLevel) && !GlobalVariable.c_gv.isOfflineLogin)
        {
            // A marker is spawned on each redraw that meets this condition; the removal at the top
            // of this method takes it back before the next one.
            var effMissionBirdge = PoolManager.Pools["StageComponent"].Spawn("default_bingo");
            effMissionBirdge.parent = levelBall.transform;
            effMissionBirdge.transform.localPosition = new Vector3(-10, 0, -6);
        }

        // Layout key. Stages above 55 wrap as in SetStage, but stages 1–55 use their own number,
        // so stage 55 reads key 55 here while SetStage reads key 0, which holds the same points.
        int repeatCurrentStageNumber = currentStage.currentStageNumber;

        if (currentStage.currentStageNumber > 55)
        {
            repeatCurrentStageNumber = currentStage.currentStageNumber % 55;

            if (repeatCurrentStageNumber.Equals(0))
                repeatCurrentStageNumber = 55;
            else if (repeatCurrentStageNumber.Equals(1))
                repeatCurrentStageNumber = 56;
        }
        // The ball's position is the point at its list index in the layout. Index 3 of stage 3
        // takes layout 3's point 3.
        levelBall.transform.localPosition = levelBallPositions[repeatCurrentStageNumber][levelBallListIndex];

        // Set user photo frame
        bool isCheckMe = false;
        string userID = string.Empty;
        // Friend frame. It is drawn only when logged in, when a photo is stored for this level,
        // and when the level is not the player's own; SetCurrentLevel draws the player's frame
        // there instead.
        if (GlobalVariable.c_gv.bLogin && _spriteDictionary.ContainsKey(realLevel) && _currentLevelNum != realLevel)
        {
            // Finds the first friend at this level. If that entry is the player, no frame is
            // drawn. If no friend matches, userID stays empty and the frame name is looked up for
            // an empty id.
            for (int i = 0; i < GlobalVariable.c_gv.friendsModel.Length; i++)
            {
                if (GlobalVariable.c_gv.friendsModel[i].game_level.Equals(realLevel))
                {
                    if (GlobalVariable.c_gv.friendsModel[i].uid.Equals(GlobalVariable.c_gv.myInfo.uid))
                    {
                        isCheckMe = true;
                        break;
                    }
                    userID = GlobalVariable.c_gv.friendsModel[i].uid;
                    break;
                }
            }

            if (!isCheckMe)
            {
                var prefabName = ProfileFrameManager.instance.GetProfileFrameNameByUserID(userID);
            
                var userPhoto = PoolManager.Pools["ProfileFramePool"].Spawn(prefabName, levelBall.transform);
                userPhoto.localPosition = new Vector3(28, 25, -10);
                userPhoto.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                userPhoto.GetComponent<UserPhoto>().SetParticleScale(1.0f);
                userPhoto.SetAsLastSibling();

                // Frame placement. The default is the upper right of the ball (28, 25). If the
                // next ball lies to the right, the frame moves to the upper left (-52, 25). Near
                // either edge, with x at least 260 or at most -260, it sits centred above (-10,
                // 30). In layout 3, ball 4 at x -217 with the next at -119 goes left. The last
                // ball has no next point and keeps the default.
                if (levelBallPositions[repeatCurrentStageNumber].Count > levelBallListIndex + 1)
                {
                    if (levelBallPositions[repeatCurrentStageNumber][levelBallListIndex].x <
                        levelBallPositions[repeatCurrentStageNumber][levelBallListIndex + 1].x)
                    {
                        userPhoto.localPosition = new Vector3(-52, 25, -10);
                    }

                    if (levelBallPositions[repeatCurrentStageNumber][levelBallListIndex].x >= 260)
                    {
                        userPhoto.localPosition = new Vector3(-10, 30, -10);
                    }
                    else if (levelBallPositions[repeatCurrentStageNumber][levelBallListIndex].x <= -260)
                    {
                        userPhoto.localPosition = new Vector3(-10, 30, -10);
                    }
                }

                // The picture is drawn just in front of the frame, at z -0.5. A frame prefab
                // without a photo renderer gets no picture.
                SpriteRenderer tmpRenderer = userPhoto.GetComponent<UserPhoto>().UserPhotoSpriteRenderer;
                if (tmpRenderer != null)
                {
                    tmpRenderer.sprite = _spriteDictionary[realLevel];
                    tmpRenderer.transform.localPosition = new Vector3(0, 0, -0.5f);
                }
            }
            
            // Activates the ball's last child. When a frame was spawned, SetAsLastSibling put it
            // in that place.
            levelBall.transform.GetChild(levelBall.transform.childCount - 1).gameObject.SetActive(true);
        }

        // Set user stars
        var userRank = 0;
        bool isOneTryCleared = false;
        var Stars = new List<Transform>();
        
        // Old stars are cleared first. The loop ends only because each Despawn moves the star
        // under the pool's transform, lowering childCount.
        var StarsObject = levelBall.transform.Find("Star");    
        while (StarsObject.childCount > 0) 
        {
            StarsObject.GetChild(0).gameObject.SetActive(false);
            PoolManager.Pools["StageComponent"].Despawn(StarsObject.GetChild(0), PoolManager.Pools["StageComponent"].transform);
        }
        // Stars and the crown are drawn only for reached levels; later levels just get the crown
        // hidden.
        if (_currentLevelNum >= realLevel)
        {
            // When logged in, the player's own row in c_xml.rankInfoObj for this level gives
            // star_point and clear_yn; if several rows match, the last one wins. Without login the
            // first row is used, and an empty list leaves 0 stars and no crown.
            if (GlobalVariable.c_gv.bLogin)
            {
                for (var i = 0; i < c_xml.rankInfoObj[serverMissionZoneIndex].Count; i++)
                {
                    if (GlobalVariable.c_gv.myInfo.uid.Equals(c_xml.rankInfoObj[serverMissionZoneIndex][i]["uid"]))
                    {
                        userRank = int.Parse(c_xml.rankInfoObj[serverMissionZoneIndex][i]["star_point"]);
                        if (c_xml.rankInfoObj[serverMissionZoneIndex][i].ContainsKey("clear_yn"))
                        {
                            isOneTryCleared = (int.Parse(c_xml.rankInfoObj[serverMissionZoneIndex][i]["clear_yn"]) == 1) ? true : false;
                        }
                    }
                }
            }
            else if (c_xml.rankInfoObj[serverMissionZoneIndex].Count > 0)
            {
                userRank = int.Parse(c_xml.rankInfoObj[serverMissionZoneIndex][0]["star_point"]);
                if (c_xml.rankInfoObj[serverMissionZoneIndex][0].ContainsKey("clear_yn"))
                {
                    isOneTryCleared = (int.Parse(c_xml.rankInfoObj[serverMissionZoneIndex][0]["clear_yn"]) == 1) ? true : false;
                }
            }
            
            // Three stars are placed each time, with each star's lit child hidden first. Star 0,
            // below centre, lights at a rank of 3; star 1, on the right, at 2 or more; star 2, on
            // the left, at 1 or more. A rank of 2 lights the right and left stars, and a rank of 0
            // shows three unlit stars.
            for (var i = 0; i < 3; i++)
            {
                Stars.Add(PoolManager.Pools["StageComponent"].Spawn(starPrefab, StarsObject));
                Stars[i].name = "Star" + i.ToString("D2");
                Stars[i].GetChild(0).gameObject.SetActive(false);
                
                if (i == 0)
                {
                    Stars[i].localPosition = new Vector3(0f, -37f, -2f);
                    if (userRank > 2)
                    {
                        Stars[i].GetChild(0).gameObject.SetActive(true);
                    }
                        
                }
                else if (i == 1)
                {
                    Stars[i].localPosition = new Vector3(24f, -30f, -2f);
                    if (userRank > 1)
                    {
                        Stars[i].GetChild(0).gameObject.SetActive(true);
                    }
                }
                else if (i == 2)
                {
                    Stars[i].localPosition = new Vector3(-24f, -30f, -2f);
                    if (userRank > 0)
                    {
                        Stars[i].GetChild(0).gameObject.SetActive(true);
                    }
                }
            }

            // A one-try clear shows the crown at once, except on the level celebrated this
            // session. That ball is handed to ShowOneTryClearEffect, which reveals the crown
            // itself, and until then the crown keeps whatever state the ball already had.
            if(isOneTryCleared)
            {
                if(GlobalVariable.c_gv.IsOneTryCleared && realLevel == GlobalVariable.c_gv.ClearedOneTryLevel) {

                    _OneTryClearedLevelBall = levelBall.transform;
                }
                else {

                    levelBall.transform.Find("LevelBall_Crown").gameObject.SetActive(true);
                }

            }
            else
            {
                levelBall.transform.Find("LevelBall_Crown").gameObject.SetActive(false);
            }
            
        }
        else
        {
            levelBall.transform.Find("LevelBall_Crown").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The press position is stored so OnRelease can tell a tap from a drag of the scroll area.
    /// </summary>
    private void OnDown()
    {
        StartPosition = Input.mousePosition;
    }

    /// <summary>
    /// A release within 10 pixels vertically of the press counts as a tap. Pressing at y 300 and
    /// releasing at 306 gives 6 and opens the level; releasing at 340 gives 40 and is treated as
    /// scrolling. Horizontal movement is not checked.
    /// </summary>
    private void OnRelease(tk2dUIItem clickedLevelBall)
    {
        EndPosition = Input.mousePosition;

        float distanceY = Mathf.Abs(StartPosition.y - EndPosition.y);

        if (distanceY < 10)
        {
            OnClickLevelBall(clickedLevelBall);
        }
    }

    /// <summary>
    /// Screen positions from Input.mousePosition, written by OnDown and OnRelease and compared only
    /// on y.
    /// </summary>
    private Vector3 StartPosition;
    private Vector3 EndPosition;

    /// <summary>
    /// The tapped item's parent is the level ball, named by RefreshLevelBall, so LevelBall07 gives
    /// 7. That number is a level and is stored in SELECT_LEVEL, which Start reads to choose the
    /// viewed stage.
    /// </summary>
    public void OnClickLevelBall(tk2dUIItem clickedLevelBall)
    {
        int stageNum = int.Parse(clickedLevelBall.transform.parent.name.Replace("LevelBall", string.Empty));

        // Taps are handled only while isLobbyDelay is true. The name is parsed before this check,
        // so a parse failure throws even when the tap would be ignored.
        if (GlobalVariable.c_gv.isLobbyDelay == false)
            return;

        // At level 2 the first lobby tutorial panel is hidden and an app event is sent through
        // c_facebook.
        if (_currentLevelNum == 2)
        {
            WSLobby.instance.LobbyTuto0.SetActive(false);

            c_facebook.AppEvent_Launch("20. Tutorial : Lobby 1 Finished", 0, 0);
        }

        if (GlobalVariable.c_gv.bEff_on)
        {
            AudioController.Play(SoundCommon.ONLEVELBALLCLICK);
        }

        GAME_DEFINE.SELECT_LEVEL = stageNum;

        // With lives left, or with the unlimited-heart flag, the level info popup is queued.
        // Otherwise the heart shop popup is queued, preceded by the XMOTION popup when online and
        // not on offline login.
        if (GlobalVariable.c_gv.iLifeCnt > 0 || GlobalVariable.c_gv.ONEDAY_UNLIMITE_HEART)
        {
            POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_LEVELINFO);
        }
        else
        {
            GlobalVariable.c_gv.isMoreForLevelball = true;
            if(!GlobalVariable.c_gv.isOfflineLogin && Application.internetReachability != NetworkReachability.NotReachable)
            {
                POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_XMOTION);                        
            }
            POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_HEARTSHOP);
        }
    }

    /// <summary>
    /// The button's parent is the stage transform, named like Stage_05 by SetStage, so the stage
    /// number comes from that name.
    /// </summary>
    public void OnClickUnlockButton(tk2dUIItem clickedUnlockButton)
    {
        int stageNum = int.Parse(clickedUnlockButton.transform.parent.name.Replace("Stage_", string.Empty));

        // At or past the last level, the button on the last stage opens the stage-continue popup
        // instead of trying to unlock.
        if (_currentLevelNum >= maxLevel && stageNum.Equals(maxStage))
        {
            POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_STAGECONTINUE);
            return;
        }

        // Taps on buttons of stages below the player's own are ignored.
        if (_viewedStageNum < _currentStageNum)
        {
            return;
        }

        // unlockLevel is the last level of stage levelZone - 1. Zone 3 gives 15 + 10 = 25, the
        // last level of stage 2 (11–25). The player must have reached it, and
        // tBoxInfoObj[levelZone - 2] must still read "false"; otherwise nothing happens.
        int unlockLevel = (GlobalVariable.c_gv.levelZone - 2) * 15 + 10;
        if (_currentLevelNum < unlockLevel || c_xml.tBoxInfoObj[GlobalVariable.c_gv.levelZone - 2]["opened"] != "false")
        {
            return;
        }

        // Only the button on stage levelZone - 1 reacts. With no key sender list it opens the
        // unlock popup, and with 3 or more senders the open-new-stage popup. Otherwise enough
        // star_point against star_requirement sends the unlock request, and too few opens the
        // unlock popup.
        if (c_xml.keySenderInfoObj[GlobalVariable.c_gv.levelZone - 2] == null && stageNum.Equals(GlobalVariable.c_gv.levelZone - 1))
        {
            Debug.Log("clickedStageNum : " + stageNum);
            POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_UNLOCK);
        }
        else if (c_xml.keySenderInfoObj[GlobalVariable.c_gv.levelZone - 2].Count >= 3 && stageNum.Equals(GlobalVariable.c_gv.levelZone - 1))
        {
            Debug.Log("clickedStageNum : " + stageNum);
            POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_OPENNEWSTAGE);
        }
        else if (stageNum.Equals(GlobalVariable.c_gv.levelZone - 1))
        {
            if (GlobalVariable.c_gv.myInfo.star_point >= int.Parse(c_xml.tBoxInfoObj[GlobalVariable.c_gv.levelZone - 2]["star_requirement"]))
            {
                // The request always carries tid = _currentStageNum. Logged-in players add the
                // access token. Other players add unique_id and ccid, plus uid and the
                // UNLOCK_STAGE_KEY endpoint when isFBLogin, or else use the _NF endpoint. Each
                // path passes 22 and false to setPost.
                var postData = new Dictionary<string, string>();
                postData.Add("tid", _currentStageNum.ToString());

                if (GlobalVariable.c_gv.bLogin)
                {
                    postData.Add("access_token", c_facebook.s_userAccessToken);
                    c_network.setPost(c_url.UNLOCK_STAGE_KEY, postData, 22, false);
                }
                else
                {
                    postData.Add("unique_id", GlobalVariable.c_gv.sUnique_id);
                    postData.Add("ccid", GlobalVariable.c_gv.sCid);

                    if (GlobalVariable.c_gv.isFBLogin)
                    {
                        postData.Add("uid", GlobalVariable.c_gv.sGuest_uid);
                        c_network.setPost(c_url.UNLOCK_STAGE_KEY, postData, 22, false);
                    }
                    else
                    {
                        c_network.setPost(c_url.UNLOCK_STAGE_KEY_NF, postData, 22, false);
                    }
                }
                return;
            }

            POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_UNLOCK);
        }
    }

    /// <summary>
    /// Watches the world y of the viewed stage. Above +480, about half the 962-unit stage, the view
    /// has moved into the stage below, so the number goes down by one. Below -480 it has moved into
    /// the stage above. Between the two nothing happens, and each call moves the window at most one
    /// stage.
    /// </summary>
    public void OnMoveScroll ()
    {
        int movedStageNum = stageList[_currentStageIndex].currentStageNumber;

        if (stageList[_currentStageIndex].stageTransform.position.y > +480)
        {
            movedStageNum -= 1;
            MovingStage(movedStageNum);
            return;
        }
        else if (stageList[_currentStageIndex].stageTransform.position.y < -480)
        {
            movedStageNum += 1;
            MovingStage(movedStageNum);
            return;
        }
    }

    /// <summary>
    /// Shifts the window one stage toward movedStageNum and re-centres it. OnMoveScroll passes a
    /// neighbour of the viewed stage, and MoveToTargetStage passes each stage in turn. One call
    /// builds at most one stage and removes at most one.
    /// </summary>
    public void MovingStage(int movedStageNum)
    {
        // Only a change of viewed stage removes the player's frame and effects and shifts the
        // window. The index, SetCurrentLevel and gauge updates below run on every call.
        if(_viewedStageNum != movedStageNum)
        {
            // The home button shows whenever the new view is not the player's stage.
            if (movedStageNum != _currentStageNum)
            {
                buttonHomeObject.SetActive(true);
            }
            else
            {
                buttonHomeObject.SetActive(false);
            }

            if(PoolManager.Pools["ProfileFramePool"].IsSpawned(_myPhotoTransform))
            {
                PoolManager.Pools["ProfileFramePool"].
                    Despawn(_myPhotoTransform, PoolManager.Pools["ProfileFramePool"].transform);
                // The pool may hand this copy to a friend's photo next.
                _myPhotoTransform = null;
            }

            if (_levelBallAnimation != null)
            {
                Destroy(_levelBallAnimation.gameObject);
            }
            
            if (_LevelBallOneTryAnimation != null)
            {
                Destroy(_LevelBallOneTryAnimation.gameObject);
            }

            // Moving down builds a stage below the bottom entry and tears down the top one (index
            // 0), keeping three entries. Going from 7 to 6 turns [8, 7, 6] into [7, 6, 5]. Nothing
            // is built when the bottom is already stage 1, or when leaving maxStage, whose window
            // [max, max-1, max-2] already holds the next stage.
            if (movedStageNum < _viewedStageNum && stageList[stageList.Count - 1].currentStageNumber > 1 && _viewedStageNum < maxStage)
            {
                _tempStage = SetStage(stageList[stageList.Count - 1].currentStageNumber - 1);
                stageList.Add(_tempStage);

                _tempStage.stageTransform.SetAsLastSibling();

                int repeatStageNumber = stageList[0].currentStageNumber;
                if (repeatStageNumber > 55)
                {
                    repeatStageNumber = stageList[0].currentStageNumber % 55;
                    if (repeatStageNumber.Equals(0))
                        repeatStageNumber = 55;
                    else if (repeatStageNumber.Equals(1))
                        repeatStageNumber = 56;
                }

                // Teardown order: destroy the effects, then despawn stars, photo frame and balls,
                // then the unlock button, and last the stage itself, each to its own pool.
                for (int i = 0; i < stageList[0].stageEffects.Count; i++)
                {
                    Destroy(stageList[0].stageEffects[i].gameObject);
                }

                // UserPhoto despawn
                for (var i = 0; i < stageList[0].levelBalls.Count; i++)
                {
                    // Each star is moved to the pool's position before despawning. The while loop
                    // ends because each despawn reparents a star out of Star.
                    var starObject = stageList[0].levelBalls[i].transform.FindChild("Star");
                    while (starObject.childCount > 0)
                    {
                        starObject.GetChild(0).GetChild(0).gameObject.SetActive(false);
                        starObject.GetChild(0).transform.position = PoolManager.Pools["StageComponent"].transform.position;
                        PoolManager.Pools["StageComponent"].Despawn(starObject.GetChild(0), PoolManager.Pools["StageComponent"].transform);
                    }

                    // The ball's last child is where RefreshLevelBall and SetCurrentLevel put
                    // frames. It is despawned only when ProfileFramePool reports it as spawned.
                    var userPhotoTransform = 
                        stageList[0].levelBalls[i].transform.GetChild(stageList[0].levelBalls[i].transform.childCount - 1);
                    if (PoolManager.Pools["ProfileFramePool"].IsSpawned(userPhotoTransform))
                    {
                        PoolManager.Pools["ProfileFramePool"].
                        Despawn(userPhotoTransform, PoolManager.Pools["ProfileFramePool"].transform);
                    }

                    if (PoolManager.Pools["StageComponent"].IsSpawned(stageList[0].levelBalls[i].transform))
                        PoolManager.Pools["StageComponent"].Despawn(stageList[0].levelBalls[i].transform, 
                            PoolManager.Pools["StageComponent"].transform);
                }

                var unlockButton = stageList[0].stageTransform.FindChild("Unlock_NextStage");
                if (unlockButton != null && PoolManager.Pools["StageComponent"].IsSpawned(unlockButton))
                {
                    PoolManager.Pools["StageComponent"].Despawn(unlockButton, PoolManager.Pools["StageComponent"].transform);
                }

                // The pooled stage copy is left faded; SetStage sets the fade again whenever the
                // copy is reused.
                stageList[0].bgFadeOut.SetActive(true);

                PoolManager.Pools["StageComponent"].Despawn(stageList[0].stageTransform, PoolManager.Pools["StageComponent"].transform);
                stageList.RemoveAt(0);
            }
            else if (movedStageNum > _viewedStageNum && movedStageNum <=  maxStage && 
                stageList[0].currentStageNumber < maxStage && _viewedStageNum > 1)
            {
                // Moving up mirrors the step above: a stage is added above the top entry and the
                // bottom entry is torn down. Going from 6 to 7 turns [7, 6, 5] into [8, 7, 6].
                // Nothing is built when the top is already maxStage, or when leaving stage 1,
                // whose window [3, 2, 1] already holds stage 2.
                _tempStage = SetStage(stageList[0].currentStageNumber + 1);
                stageList.Insert(0, _tempStage);
                
                _tempStage.stageTransform.SetAsFirstSibling();

                int repeatStageNumber = stageList[0].currentStageNumber;
                if (repeatStageNumber > 55)
                {
                    repeatStageNumber = stageList[0].currentStageNumber % 55;
                    if (repeatStageNumber.Equals(0))
                        repeatStageNumber = 55;
                    else if (repeatStageNumber.Equals(1))
                        repeatStageNumber = 56;
                }

                // Same teardown as above, applied to the bottom entry.
                for (int i = 0; i < stageList[stageList.Count - 1].stageEffects.Count; i++)
                {
                    Destroy(stageList[stageList.Count - 1].stageEffects[i].gameObject);
                }

                // UserPhoto despawn
                for (var i = 0; i < stageList[stageList.Count - 1].levelBalls.Count; i++)
                {
                    var starObject = stageList[stageList.Count - 1].levelBalls[i].transform.FindChild("Star");
                    while (starObject.childCount > 0)
                    {
                        starObject.GetChild(0).GetChild(0).gameObject.SetActive(false);
                        starObject.GetChild(0).transform.position = PoolManager.Pools["StageComponent"].transform.position;
                        PoolManager.Pools["StageComponent"].Despawn(starObject.GetChild(0), PoolManager.Pools["StageComponent"].transform);
                    }

                    var userPhotoTransform =
                        stageList[stageList.Count - 1].levelBalls[i].transform.GetChild(stageList[stageList.Count - 1].levelBalls[i].transform.childCount - 1);
                    if (PoolManager.Pools["ProfileFramePool"].IsSpawned(userPhotoTransform))
                    {
                        PoolManager.Pools["ProfileFramePool"].
                        Despawn(userPhotoTransform, PoolManager.Pools["ProfileFramePool"].transform);
                    }

                    if (PoolManager.Pools["StageComponent"].IsSpawned(stageList[stageList.Count - 1].levelBalls[i].transform))
                        PoolManager.Pools["StageComponent"].Despawn(stageList[stageList.Count - 1].levelBalls[i].transform, 
                            PoolManager.Pools["StageComponent"].transform);
                }

                var unlockButton = stageList[stageList.Count - 1].stageTransform.FindChild("Unlock_NextStage");
                if (unlockButton != null && PoolManager.Pools["StageComponent"].IsSpawned(unlockButton))
                {
                    PoolManager.Pools["StageComponent"].Despawn(unlockButton, PoolManager.Pools["StageComponent"].transform);
                }

                stageList[stageList.Count - 1].bgFadeOut.SetActive(true);

                PoolManager.Pools["StageComponent"].Despawn(stageList[stageList.Count - 1].stageTransform, PoolManager.Pools["StageComponent"].transform);
                stageList.RemoveAt(stageList.Count - 1);
            }
        }
             
        // The middle entry becomes the viewed stage at index 1, except at the two ends. Stage 1
        // sits at index 2 and maxStage at index 0, since their windows cannot centre them.
        _viewedStageNum = stageList[1].currentStageNumber;
        _currentStageIndex = 1;
        if (movedStageNum.Equals(1))
        {
            _viewedStageNum = 1;
            _currentStageIndex = 2;
        }
        else if (movedStageNum.Equals(maxStage))
        {
            _viewedStageNum = maxStage;
            _currentStageIndex = 0;
        }

        // The player's stage is in the window only when the view is within one stage of it. With
        // the player on 5 and the view on 6, the window is [7, 6, 5]; further away,
        // SetCurrentLevel would find nothing.
        if (_viewedStageNum <= _currentStageNum + 1 && _viewedStageNum >= _currentStageNum - 1)
        {
            SetCurrentLevel();
        }

        uiStarGauge.setStageQuest(_viewedStageNum);
    }

    /// <summary>
    /// Jumps the view to targetStageNum by setting the content position directly. Scroll input is
    /// off during the jump and back on at the end.
    /// </summary>
    public void MoveToTargetStage(int targetStageNum)
    {
        if (scrollableArea.isActiveAndEnabled)
        {
            scrollableArea.enabled = false;
        }

        // A target already in the window only needs the content moved. From the window's end
        // the first step leaves its middle stage viewed, so a second step reaches the target.
        for (int i = 0; i < stageList.Count; i++)
        {
            if (stageList[i].currentStageNumber.Equals(targetStageNum))
            {
                contentContainer.transform.localPosition =
                    new Vector3(0, -stageList[i].stageTransform.localPosition.y, 0);
                MovingStage(targetStageNum);
                if (_viewedStageNum != targetStageNum) MovingStage(targetStageNum);
                scrollableArea.enabled = true;
                return;
            }
        }

        // Otherwise the window walks one stage per MovingStage call, from the viewed stage to the
        // target, both included. The first call, on the viewed stage itself, changes nothing but
        // the index. From 5 to 9 the calls are 5, 6, 7, 8, 9.
        int startIndex = _viewedStageNum;
        if (targetStageNum > startIndex)
        {
            for (int i = startIndex; i <= targetStageNum; i++)
            {
                MovingStage(i);
            }
        }
        else if (targetStageNum < startIndex)
        {
            for (int i = startIndex; i >= targetStageNum; i--)
            {
                MovingStage(i);
            }
        }

        // The content is then placed on the viewed stage: 962 * (maxStage - viewed), the same
        // offset Start uses. For stage 1 the offset comes from the last window entry, which is
        // stage 1.
        if(targetStageNum > 1)
        {
            contentContainer.transform.localPosition = new Vector3(0, 962 * (maxStage - _viewedStageNum), 0);
        }
        else
        {
            contentContainer.transform.localPosition = new Vector3(0, -stageList[(stageList.Count - 1)].stageTransform.localPosition.y, 0);
        }

        scrollableArea.enabled = true;
    }

    /// <summary>
    /// Returns the view to the player's own stage, through the same jump used for any target.
    /// </summary>
    public void HomeButton()
    {
        MoveToTargetStage(_currentStageNum);
    }

    /// <summary>
    /// Callback for the player's and key senders' photos, each fetch naming its own renderer. An
    /// image that arrives after the game state has changed is dropped. A null image leaves the
    /// renderer unchanged.
    /// </summary>
    private void SetUserPhoto (Texture2D img2D, SpriteRenderer targetRenderer)
    {
        Sprite newSprite = null;

        if (null != img2D)
        {
            if(GlobalVariable.c_gv.iGameState != WS_BufferManager.instance.tmpTarget)
                return;
            
            // Set sprite
            if (targetRenderer == null)
            {
                return;
            }

            // The sprite covers the whole texture, with its pivot at the centre and 0.6 pixels per
            // unit, so a 120-pixel-wide image spans 200 units.
            newSprite = Sprite.Create(img2D, new Rect(0, 0, (float)img2D.width, (float)img2D.height), new Vector2(0.5f, 0.5f), 0.6f);
            targetRenderer.sprite = newSprite;
        }
    }

    /// <summary>
    /// Callback used by LoadFriendPhotoSprite, whose load takes _tempSprite at once and waits for it
    /// to be non-null. A null image or a changed game state leaves it null.
    /// </summary>
    private void SetFriendPhoto(Texture2D img2D)
    {
        // Cleared first, so a null image or a dropped one leaves no sprite from an earlier call
        // for the waiting load to pick up.
        _tempSprite = null;

        if (null != img2D)
        {
            if(GlobalVariable.c_gv.iGameState != WS_BufferManager.instance.tmpTarget)
                return;

            // Same sprite settings as SetUserPhoto: full texture, centre pivot, 0.6 pixels per
            // unit.
            _tempSprite = Sprite.Create(img2D, new Rect(0, 0, (float)img2D.width, (float)img2D.height), new Vector2(0.5f, 0.5f), 0.6f);
        }
    }

    /// <summary>
    /// Loads photos for friends whose level_zone lies between startStageNum and endStageNum, one
    /// friend at a time, and stores each under that friend's game_level. The player's own entry is
    /// skipped. While running, the load counts itself in _photoLoaders; Start runs several at once
    /// and waits until the count returns to 0.
    /// </summary>
    public IEnumerator LoadFriendPhotoSprite(int startStageNum, int endStageNum)
    {
        if(GlobalVariable.c_gv.bLogin)
        {
            _photoLoaders++;

            for (int i = 0; i < GlobalVariable.c_gv.friendsModel.Length; i++)
            {
                _tempSprite = null;

                if (GlobalVariable.c_gv.friendsModel[i].level_zone >= startStageNum && GlobalVariable.c_gv.friendsModel[i].level_zone <= endStageNum)
                {
                    if (GlobalVariable.c_gv.friendsModel[i].uid.Equals(GlobalVariable.c_gv.myInfo.uid))
                    {
                        continue;
                    }
                    
                    // Each load keeps its own sprite from the shared _tempSprite, as several loads run at once.
                    Sprite sprite = null;
                    WS_BufferManager.instance.GetImage(GlobalVariable.c_gv.friendsModel[i].uid, img => { SetFriendPhoto(img); sprite = _tempSprite; });

                    // Waits for this friend's image before the next request.
                    yield return new WaitUntil(() => sprite != null);

                    // Only the first photo per level is kept. A second friend on the same level,
                    // or a level already filled by another load, leaves the entry unchanged.
                    if (!_spriteDictionary.ContainsKey(GlobalVariable.c_gv.friendsModel[i].game_level))
                    {
                        _spriteDictionary.Add(GlobalVariable.c_gv.friendsModel[i].game_level, sprite);
                    }
                }
            }

            _photoLoaders--;
        }
    }

    /// <summary>
    /// Advances the player to the next stage and its first level, for example from stage 3, level
    /// 40 to stage 4, level 41. The unlock button of the viewed stage is redrawn from current
    /// tBoxInfoObj data first. The view then jumps to the new stage, and the player's level is
    /// marked there.
    /// </summary>
    public void OpenNewStage()
    {
        // Unlock buttons exist only on stages above 2, the same limit SetStage uses.
        if (_currentStageNum > 2)
        {
            RefreshUnlockButton(stageList[_currentStageIndex], stageList[_currentStageIndex].currentStageNumber);
        }

        _currentStageNum += 1;
        _currentLevelNum += 1;
        _viewedStageNum = _currentStageNum;
        MoveToTargetStage(_viewedStageNum);
        SetCurrentLevel();
    }

    /// <summary>
    /// Marks the player's level ball. It redraws the ball, puts the idle effect and the player's
    /// frame on it, and sets the fade of the player's stage. When the player's stage is not in the
    /// window, it only removes the idle effect.
    /// </summary>
    public void SetCurrentLevel()
    {
        int currentStageIndex = -1;
        for (int i = 0; i < stageList.Count; i++)
        {
            if(stageList[i].currentStageNumber.Equals(_currentStageNum))
            {
                currentStageIndex = i;
            }
        }

        if(currentStageIndex.Equals(-1))
        {
            if(_levelBallAnimation != null)
                Destroy(_levelBallAnimation.gameObject);
            return;
        }

        Stage tempStage = stageList[currentStageIndex];
        // Ball index is the level minus the stage's start. Level 30 on stage 3, which starts at
        // 26, is index 4.
        int currentLevel = _currentLevelNum - tempStage.currentStartLevel;

        Transform levelBall = tempStage.levelBalls[currentLevel].transform;

        RefreshLevelBall(tempStage, currentLevel);

        if (GameDefine.isNewLevelOpen)
        {
            GameDefine.isNewLevelOpen = false;
        }

        // The idle effect is created once and then moved from ball to ball. MovingStage destroys
        // it when the view changes, so it is created again here after that.
        if (_levelBallAnimation == null)
        {
            _levelBallAnimation = s_util.setUnity2DAnimation("Eff_levelball_idle");
        }

        _levelBallAnimation.transform.SetParent(levelBall);
        _levelBallAnimation.transform.localPosition = new Vector3(0.0f, -1, 0.0f);

        _levelBallAnimation.SetActive(true);

        // Same rule as in SetStage. Since this stage is the player's own, the first branch applies
        // and its fade is switched off.
        if (tempStage.currentStageNumber <= _currentStageNum || _currentStageNum.Equals(maxStage))
        {
            tempStage.bgFadeOut.SetActive(false);
        }
        else
        {
            tempStage.bgFadeOut.SetActive(true);

            if (tempStage.currentStageNumber > _currentStageNum + 1)
            {
                tempStage.bgFadeOut.transform.GetChild(0).gameObject.SetActive(false);
            }
            else
            {
                tempStage.bgFadeOut.transform.GetChild(0).gameObject.SetActive(true);
            }
        }

        // Any earlier player frame is returned before a new one is spawned, so only one exists at
        // a time.
        if (PoolManager.Pools["ProfileFramePool"].IsSpawned(_myPhotoTransform))
        {
            PoolManager.Pools["ProfileFramePool"].
                    Despawn(_myPhotoTransform, PoolManager.Pools["ProfileFramePool"].transform);
        }

        // The frame style is looked up by id: the uid when logged in, the guest uid with
        // isFBLogin, otherwise sCid.
        string userId = string.Empty;
        if(GlobalVariable.c_gv.bLogin)
        {
            userId = GlobalVariable.c_gv.myInfo.uid;
        }
        else if(GlobalVariable.c_gv.isFBLogin)
        {
            userId = GlobalVariable.c_gv.sGuest_uid;
        }
        else
        {
            userId = GlobalVariable.c_gv.sCid;
        }
            
        var prefabName = ProfileFrameManager.instance.GetProfileFrameNameByUserID(userId);
        
        _myPhotoTransform = PoolManager.Pools["ProfileFramePool"].Spawn(prefabName, levelBall);
        _myPhotoTransform.localPosition = new Vector3(28, 25, -10);
        _myPhotoTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        _myPhotoTransform.tag = "PlayerPhoto";
        _myPhotoTransform.GetComponent<UserPhoto>().SetParticleScale(1.0f);
        _myPhotoTransform.SetAsLastSibling();

        // This photo's renderer, which its fetch hands to SetUserPhoto.
        _targetPhotoRenderer = _myPhotoTransform.GetComponent<UserPhoto>().UserPhotoSpriteRenderer;

        // The picture is fetched only when logged in; otherwise the renderer keeps its existing
        // sprite.
        if(GlobalVariable.c_gv.bLogin)
        {
            var myRenderer = _targetPhotoRenderer;
            WS_BufferManager.instance.GetImage(GlobalVariable.c_gv.myInfo.uid, img => SetUserPhoto(img, myRenderer));
            _targetPhotoRenderer.transform.localPosition = new Vector3(0, 0, -0.5f);
        }

        // _repeatedStageNum is shared with SetStage, so the layout key is recomputed here with
        // RefreshLevelBall's rule, under which stages up to 55 keep their own number.
        _repeatedStageNum = _currentStageNum;
        if (_repeatedStageNum > 55)
        {
            _repeatedStageNum = _currentStageNum % 55;
            if (_repeatedStageNum.Equals(0))
                _repeatedStageNum = 55;
            else if (_repeatedStageNum.Equals(1))
                _repeatedStageNum = 56;
        }

        // Same frame placement as friend frames in RefreshLevelBall, decided from the current
        // ball's point and the next one.
        if (levelBallPositions[_repeatedStageNum].Count > currentLevel + 1)
        {
            if (levelBallPositions[_repeatedStageNum][currentLevel].x <
                levelBallPositions[_repeatedStageNum][currentLevel + 1].x)
            {
                _myPhotoTransform.localPosition = new Vector3(-52, 25, -10);
            }

            if (levelBallPositions[_repeatedStageNum][currentLevel].x >= 260)
            {
                _myPhotoTransform.localPosition = new Vector3(-10, 30, -10);
            }
            else if (levelBallPositions[_repeatedStageNum][currentLevel].x <= -260)
            {
                _myPhotoTransform.localPosition = new Vector3(-10, 30, -10);
            }
        }

        _myPhotoTransform.gameObject.SetActive(true);
        
        // Any one-try effect still running is removed whenever the player's level is marked again.
        if (_LevelBallOneTryAnimation != null)
        {
            Destroy(_LevelBallOneTryAnimation.gameObject);
        }
    }

    /// <summary>
    /// Fills levelBallPositions with the local positions of each layout's balls, keyed by layout
    /// number. SetStage, RefreshLevelBall and SetCurrentLevel read them. Dictionary.Add throws on a
    /// repeated key, so this can run only once per instance.
    /// </summary>
    public void Initialize ()
    {
        // Layout 1 has 10 points, one per ball of stage 1, and no unlock button point, since stage
        // 1 never gets a button.
        Vector3[] sec1 = new Vector3[]
        {
            new Vector3(192, -321, 0),
            new Vector3(57, -321, 0),
            new Vector3(-83, -300, 0),
            new Vector3(-198, -226, 0),
            new Vector3(-152, -113, 0),
            new Vector3(-18, -91, 0),
            new Vector3(257, 38, 0),
            new Vector3(254, 153, 0),
            new Vector3(162, 238, 0),
            new Vector3(-102, 320, 0)
        };

        // From layout 2 on, points 0–14 are ball positions in level order, and point 15, at z -2,
        // is where SetStage puts the unlock button. A point with x of at least 260 or at most
        // -260, such as 285 here, puts a photo frame centred above its ball.
        Vector3[] sec2 = new Vector3[]
        {
            new Vector3(285, -340, 0),
            new Vector3(179, -280, 0),
            new Vector3(66, -300, 0),
            new Vector3(-40, -338, 0),
            new Vector3(-152, -307, 0),
            new Vector3(-176, -209, 0),
            new Vector3(-77, -156, 0),
            new Vector3(37, -140, 0),
            new Vector3(137, -92, 0),
            new Vector3(217, -20, 0),
            new Vector3(243, 80, 0),
            new Vector3(220, 184, 0),
            new Vector3(128, 260, 0),
            new Vector3(21, 314, 0),
            new Vector3(-94, 342, 0),
            new Vector3(86, 401, -2)
        };

        Vector3[] sec3 = new Vector3[]
        {
            new Vector3(221, -281, 0),
            new Vector3(109, -323, 0),
            new Vector3(-1, -262, 0),
            new Vector3(-115, -196, 0),
            new Vector3(-217, -128, 0),
            new Vector3(-119, -65, 0),
            new Vector3(4, -43, 0),
            new Vector3(120, -108, 0),
            new Vector3(218, -42, 0),
            new Vector3(157, 67, 0),
            new Vector3(239, 144, 0),
            new Vector3(133, 216, 0),
            new Vector3(22, 282, 0),
            new Vector3(-108, 271, 0),
            new Vector3(-224, 255, 0),
            new Vector3(-49, 155, -2)
        };

        Vector3[] sec4 = new Vector3[]
        {
            new Vector3(257, -394, 0),
            new Vector3(135, -390, 0),
            new Vector3(91, -292, 0),
            new Vector3(-32, -298, 0),
            new Vector3(-157, -297, 0),
            new Vector3(-244, -216, 0),
            new Vector3(-123, -118, 0),
            new Vector3(-5, -101, 0),
            new Vector3(105, -59, 0),
            new Vector3(198, 5, 0),
            new Vector3(254, 98, 0),
            new Vector3(274, 200, 0),
            new Vector3(281, 303, 0),
            new Vector3(171, 347, 0),
            new Vector3(107, 435, 0),
            new Vector3(-217, 76, -2)
        };

        Vector3[] sec5 = new Vector3[]
        {
            new Vector3(268, -318, 0),
            new Vector3(153, -316, 0),
            new Vector3(43, -292, 0),
            new Vector3(-65, -228, 0),
            new Vector3(-164, -165, 0),
            new Vector3(-252, -90, 0),
            new Vector3(-170, -21, 0),
            new Vector3(-80, 31, 0),
            new Vector3(14, 81, 0),
            new Vector3(104, 137, 0),
            new Vector3(197, 186, 0),
            new Vector3(87, 241, 0),
            new Vector3(-13, 310, 0),
            new Vector3(-118, 363, 0),
            new Vector3(-232, 372, 0),
            new Vector3(28, 391, -2)
        };

        Vector3[] sec6 = new Vector3[]
        {
            new Vector3(140, -389, 0),
            new Vector3(19, -386, 0),
            new Vector3(-102, -385, 0),
            new Vector3(-226, -366, 0),
            new Vector3(-143, -282, 0),
            new Vector3(-44, -224, 0),
            new Vector3(89, -226, 0),
            new Vector3(213, -234, 0),
            new Vector3(243, -127, 0),
            new Vector3(125, -76, 0),
            new Vector3(3, -31, 0),
            new Vector3(-61, 58, 0),
            new Vector3(-153, 134, 0),
            new Vector3(-151, 241, 0),
            new Vector3(-96, 335, 0),
            new Vector3(3, 336, -2),
        };

       Vector3[] sec7 = new Vector3[]
       {
           new Vector3(-240, -312, 0),
           new Vector3(-118, -294, 0),
           new Vector3(2, -310, 0),
           new Vector3(100, -258, 0),
           new Vector3(205, -206, 0),
           new Vector3(284, -131, 0),
           new Vector3(262, -31, 0),
           new Vector3(141, -6, 0),
           new Vector3(73, 81, 0),
           new Vector3(-42, 69, 0),
           new Vector3(-80, 166, 0),
           new Vector3(-202, 171, 0),
           new Vector3(-185, 269, 0),
           new Vector3(-86, 321, 0),
           new Vector3(13, 370, 0),
           new Vector3(91, 404, -2)
       };

        Vector3[] sec8 = new Vector3[]
        {
            new Vector3(-109, -116, 0),
            new Vector3(-194, -188, 0),
            new Vector3(-203, -293, 0),
            new Vector3(-97, -360, 0),
            new Vector3(3, -303, 0),
            new Vector3(99, -247, 0),
            new Vector3(172, -165, 0),
            new Vector3(239, -78, 0),
            new Vector3(169, 17, 0),
            new Vector3(62, 82, 0),
            new Vector3(-37, 156, 0),
            new Vector3(-83, 253, 0),
            new Vector3(1, 326, 0),
            new Vector3(121, 346, 0),
            new Vector3(244, 349, 0),
            new Vector3(148, 202, -2)
        };

        Vector3[] sec9 = new Vector3[]
        {
            new Vector3(265, -331, 0),
            new Vector3(151, -373, 0),
            new Vector3(41, -309, 0),
            new Vector3(62, -205, 0),
            new Vector3(-39, -140, 0),
            new Vector3(-161, -139, 0),
            new Vector3(-204, -36, 0),
            new Vector3(-110, 27, 0),
            new Vector3(14, 21, 0),
            new Vector3(112, 77, 0),
            new Vector3(107, 179, 0),
            new Vector3(170, 264, 0),
            new Vector3(182, 366, 0),
            new Vector3(55, 368, 0),
            new Vector3(-71, 367, 0),
            new Vector3(-278, 404, -2)
        };

        // Ball 0 at x 286 gets a centred frame. Ball 1 at 172, followed by ball 2 at 59, is
        // neither near an edge nor left of its next ball, so it keeps the upper-right default.
        Vector3[] sec10 = new Vector3[]
        {
            new Vector3(286, -339, 0),
            new Vector3(172, -298, 0),
            new Vector3(59, -326, 0),
            new Vector3(-65, -316, 0),
            new Vector3(-127, -230, 0),
            new Vector3(-86, -141, 0),
            new Vector3(-145, -50, 0),
            new Vector3(-244, 12, 0),
            new Vector3(-197, 110, 0),
            new Vector3(-209, 209, 0),
            new Vector3(-145, 296, 0),
            new Vector3(-44, 348, 0),
            new Vector3(33, 264, 0),
            new Vector3(23, 163, 0),
            new Vector3(116, 89, 0),
            new Vector3(135, 303, -2)
        };

        Vector3[] sec11 = new Vector3[]
        {
            new Vector3(280, -180, 0),
            new Vector3(277, -285, 0),
            new Vector3(199, -366, 0),
            new Vector3(86, -310, 0),
            new Vector3(-27, -352, 0),
            new Vector3(-121, -271, 0),
            new Vector3(-243, -242, 0),
            new Vector3(-185, -149, 0),
            new Vector3(-238, -56, 0),
            new Vector3(-163, 26, 0),
            new Vector3(-215, 122, 0),
            new Vector3(-120, 188, 0),
            new Vector3(-40, 269, 0),
            new Vector3(-126, 349, 0),
            new Vector3(-244, 388, 0),
            new Vector3(114, 43, -2)
        };

        Vector3[] sec12 = new Vector3[]
        {
            new Vector3(-209, -373, 0),
            new Vector3(-102, -328, 0),
            new Vector3(-5, -272, 0),
            new Vector3(91, -217, 0),
            new Vector3(189, -155, 0),
            new Vector3(250, -67, 0),
            new Vector3(185, 21, 0),
            new Vector3(71, 21, 0),
            new Vector3(-21, -38, 0),
            new Vector3(-139, -11, 0),
            new Vector3(-233, 63, 0),
            new Vector3(-133, 123, 0),
            new Vector3(-31, 178, 0),
            new Vector3(82, 213, 0),
            new Vector3(118, 317, 0),
            new Vector3(159, 406, -2)
        };

        Vector3[] sec13 = new Vector3[]
        {
            new Vector3(281, -382, 0),
            new Vector3(241, -289, 0),
            new Vector3(119, -281, 0),
            new Vector3(6, -310, 0),
            new Vector3(-103, -252, 0),
            new Vector3(-68, -151, 0),
            new Vector3(41, -107, 0),
            new Vector3(113, -25, 0),
            new Vector3(-4, 7, 0),
            new Vector3(-126, 15, 0),
            new Vector3(-238, 59, 0),
            new Vector3(-164, 143, 0),
            new Vector3(-75, 208, 0),
            new Vector3(47, 208, 0),
            new Vector3(94, 305, 0),
            new Vector3(-50, 401, -2)
        };

        Vector3[] sec14 = new Vector3[]
        {
            new Vector3(-36, -364, 0),
            new Vector3(-158, -379, 0),
            new Vector3(-250, -301, 0),
            new Vector3(-231, -201, 0),
            new Vector3(-123, -156, 0),
            new Vector3(-3, -169, 0),
            new Vector3(113, -139, 0),
            new Vector3(32, -49, 0),
            new Vector3(-89, -14, 0),
            new Vector3(-174, 72, 0),
            new Vector3(-111, 164, 0),
            new Vector3(-218, 212, 0),
            new Vector3(-143, 298, 0),
            new Vector3(-37, 340, 0),
            new Vector3(83, 322, 0),
            new Vector3(156, 335, -2)
        };

        Vector3[] sec15 = new Vector3[]
        {
            new Vector3(38, -336, 0),
            new Vector3(-85, -312, 0),
            new Vector3(-193, -253, 0),
            new Vector3(-163, -155, 0),
            new Vector3(-237, -70, 0),
            new Vector3(-167, 11, 0),
            new Vector3(-48, -9, 0),
            new Vector3(45, 57, 0),
            new Vector3(159, 10, 0),
            new Vector3(252, 73, 0),
            new Vector3(264, 175, 0),
            new Vector3(226, 272, 0),
            new Vector3(138, 350, 0),
            new Vector3(13, 347, 0),
            new Vector3(-84, 417, 0),
            new Vector3(0, 198, -2)
        };

        Vector3[] sec16 = new Vector3[]
        {
            new Vector3(273, -236, 0),
            new Vector3(250, -137, 0),
            new Vector3(130, -105, 0),
            new Vector3(36, -174, 0),
            new Vector3(-10, -269, 0),
            new Vector3(-111, -326, 0),
            new Vector3(-219, -279, 0),
            new Vector3(-225, -169, 0),
            new Vector3(-187, -69, 0),
            new Vector3(-244, 22, 0),
            new Vector3(-218, 127, 0),
            new Vector3(-227, 237, 0),
            new Vector3(-175, 333, 0),
            new Vector3(-54, 342, 0),
            new Vector3(53, 387, 0),
            new Vector3(150, 19, -2)
        };

        Vector3[] sec17 = new Vector3[]
        {
            new Vector3(211, -302, 0),
            new Vector3(89, -329, 0),
            new Vector3(-43, -312, 0),
            new Vector3(-164, -277, 0),
            new Vector3(-250, -190, 0),
            new Vector3(-204, -88, 0),
            new Vector3(-88, -45, 0),
            new Vector3(22, -102, 0),
            new Vector3(135, -166, 0),
            new Vector3(210, -82, 0),
            new Vector3(259, 22, 0),
            new Vector3(212, 119, 0),
            new Vector3(214, 225, 0),
            new Vector3(125, 302, 0),
            new Vector3(29, 367, 0),
            new Vector3(-213, 397, -2)
        };

        Vector3[] sec18 = new Vector3[]
        {
            new Vector3(266, -363, 0),
            new Vector3(141, -361, 0),
            new Vector3(14, -357, 0),
            new Vector3(-94, -287, 0),
            new Vector3(-144, -186, 0),
            new Vector3(-198, -90, 0),
            new Vector3(-226, 14, 0),
            new Vector3(-191, 108, 0),
            new Vector3(-79, 146, 0),
            new Vector3(26, 85, 0),
            new Vector3(94, -2, 0),
            new Vector3(218, -13, 0),
            new Vector3(259, 94, 0),
            new Vector3(256, 201, 0),
            new Vector3(276, 304, 0),
            new Vector3(-214, 362, -2)
        };

        Vector3[] sec19 = new Vector3[]
        {
            new Vector3(268, -391, 0),
            new Vector3(149, -389, 0),
            new Vector3(27, -385, 0),
            new Vector3(-98, -381, 0),
            new Vector3(-224, -371, 0),
            new Vector3(-229, -272, 0),
            new Vector3(-209, -172, 0),
            new Vector3(-138, -89, 0),
            new Vector3(-21, -71, 0),
            new Vector3(75, -141, 0),
            new Vector3(188, -191, 0),
            new Vector3(243, -96, 0),
            new Vector3(194, 1, 0),
            new Vector3(239, 95, 0),
            new Vector3(270, 197, 0),
            new Vector3(88, 352, -2)
        };

        Vector3[] sec20 = new Vector3[]
        {
            new Vector3(282, -251, 0),
            new Vector3(165, -215, 0),
            new Vector3(47, -221, 0),
            new Vector3(-67, -176, 0),
            new Vector3(-176, -128, 0),
            new Vector3(-193, -24, 0),
            new Vector3(-110, 52, 0),
            new Vector3(10, 27, 0),
            new Vector3(118, -32, 0),
            new Vector3(211, 30, 0),
            new Vector3(270, 119, 0),
            new Vector3(229, 219, 0),
            new Vector3(251, 319, 0),
            new Vector3(135, 354, 0),
            new Vector3(27, 405, 0),
            new Vector3(-261, 148, -2)
        };

        Vector3[] sec21 = new Vector3[]
        {
            new Vector3(219, -265, 0),
            new Vector3(91, -238, 0),
            new Vector3(-38, -246, 0),
            new Vector3(-164, -220, 0),
            new Vector3(-243, -132, 0),
            new Vector3(-223, -31, 0),
            new Vector3(-99, -5, 0),
            new Vector3(29, -24, 0),
            new Vector3(143, -89, 0),
            new Vector3(246, -31, 0),
            new Vector3(266, 75, 0),
            new Vector3(265, 186, 0),
            new Vector3(224, 292, 0),
            new Vector3(94, 304, 0),
            new Vector3(-23, 342, 0),
            new Vector3(-204, 404, -2)
        };

        Vector3[] sec22 = new Vector3[]
        {
            new Vector3(-124, -319, 0),
            new Vector3(3, -324, 0),
            new Vector3(134, -315, 0),
            new Vector3(229, -258, 0),
            new Vector3(275, -163, 0),
            new Vector3(277, -55, 0),
            new Vector3(213, 34, 0),
            new Vector3(92, 15, 0),
            new Vector3(-9, -45, 0),
            new Vector3(-134, -36, 0),
            new Vector3(-182, 60, 0),
            new Vector3(-87, 123, 0),
            new Vector3(12, 182, 0),
            new Vector3(119, 226, 0),
            new Vector3(235, 181, 0),
            new Vector3(92, 338, -2)
        };

        Vector3[] sec23 = new Vector3[]
        {
            new Vector3(-250, -246, 0),
            new Vector3(-144, -303, 0),
            new Vector3(-24, -278, 0),
            new Vector3(98, -312, 0),
            new Vector3(179, -235, 0),
            new Vector3(284, -183, 0),
            new Vector3(280, -76, 0),
            new Vector3(248, 22, 0),
            new Vector3(160, -43, 0),
            new Vector3(42, -61, 0),
            new Vector3(8, 41, 0),
            new Vector3(56, 134, 0),
            new Vector3(168, 164, 0),
            new Vector3(205, 260, 0),
            new Vector3(151, 346, 0),
            new Vector3(-207, 376, -2)
        };

        Vector3[] sec24 = new Vector3[]
        {
            new Vector3(-239, -335, 0),
            new Vector3(-118, -344, 0),
            new Vector3(2, -329, 0),
            new Vector3(80, -251, 0),
            new Vector3(59, -152, 0),
            new Vector3(79, -51, 0),
            new Vector3(-39, -6, 0),
            new Vector3(-118, 71, 0),
            new Vector3(-27, 136, 0),
            new Vector3(64, 195, 0),
            new Vector3(186, 187, 0),
            new Vector3(276, 254, 0),
            new Vector3(221, 343, 0),
            new Vector3(104, 346, 0),
            new Vector3(-13, 350, 0),
            new Vector3(-269, 151, -2)
        };

        Vector3[] sec25 = new Vector3[]
        {
            new Vector3(269, -391, 0),
            new Vector3(206, -289, 0),
            new Vector3(76, -304, 0),
            new Vector3(-52, -309, 0),
            new Vector3(-75, -206, 0),
            new Vector3(-154, -113, 0),
            new Vector3(-237, -27, 0),
            new Vector3(-180, 65, 0),
            new Vector3(-65, 101, 0),
            new Vector3(58, 119, 0),
            new Vector3(169, 160, 0),
            new Vector3(279, 214, 0),
            new Vector3(251, 314, 0),
            new Vector3(127, 335, 0),
            new Vector3(4, 351, 0),
            new Vector3(136, -55, -2)
        };

        Vector3[] sec26 = new Vector3[]
        {
            new Vector3(262, -284, 0),
            new Vector3(201, -195, 0),
            new Vector3(129, -109, 0),
            new Vector3(45, -31, 0),
            new Vector3(-58, 34, 0),
            new Vector3(-139, 119, 0),
            new Vector3(-143, 225, 0),
            new Vector3(-59, 296, 0),
            new Vector3(41, 224, 0),
            new Vector3(112, 133, 0),
            new Vector3(222, 68, 0),
            new Vector3(274, 165, 0),
            new Vector3(241, 264, 0),
            new Vector3(156, 339, 0),
            new Vector3(44, 386, 0),
            new Vector3(-183, 392, -2)
        };

        Vector3[] sec27 = new Vector3[]
        {
            new Vector3(104, -398, 0),
            new Vector3(-12, -338, 0),
            new Vector3(-120, -391, 0),
            new Vector3(-248, -381, 0),
            new Vector3(-224, -280, 0),
            new Vector3(-183, -184, 0),
            new Vector3(-70, -129, 0),
            new Vector3(59, -129, 0),
            new Vector3(178, -99, 0),
            new Vector3(259, -25, 0),
            new Vector3(196, 61, 0),
            new Vector3(264, 146, 0),
            new Vector3(160, 209, 0),
            new Vector3(53, 267, 0),
            new Vector3(114, 357, 0),
            new Vector3(172, 394, -2)
        };

        Vector3[] sec28 = new Vector3[]
        {
            new Vector3(-76, -360, 0),
            new Vector3(49, -349, 0),
            new Vector3(163, -306, 0),
            new Vector3(265, -245, 0),
            new Vector3(208, -152, 0),
            new Vector3(79, -132, 0),
            new Vector3(-48, -127, 0),
            new Vector3(-49, -23, 0),
            new Vector3(49, 42, 0),
            new Vector3(155, 99, 0),
            new Vector3(259, 156, 0),
            new Vector3(248, 264, 0),
            new Vector3(166, 344, 0),
            new Vector3(46, 370, 0),
            new Vector3(-74, 375, 0),
            new Vector3(-217, 273, -2)
        };

        Vector3[] sec29 = new Vector3[]
        {
            new Vector3(-252, -364, 0),
            new Vector3(-130, -354, 0),
            new Vector3(-12, -328, 0),
            new Vector3(90, -274, 0),
            new Vector3(152, -186, 0),
            new Vector3(162, -88, 0),
            new Vector3(38, -67, 0),
            new Vector3(-16, 25, 0),
            new Vector3(-136, 59, 0),
            new Vector3(-205, 151, 0),
            new Vector3(-183, 260, 0),
            new Vector3(-56, 265, 0),
            new Vector3(61, 223, 0),
            new Vector3(167, 162, 0),
            new Vector3(271, 102, 0),
            new Vector3(-160, 392, -2)
        };

        Vector3[] sec30 = new Vector3[]
        {
            new Vector3(-5, -407, 0),
            new Vector3(-124, -406, 0),
            new Vector3(-183, -312, 0),
            new Vector3(-93, -240, 0),
            new Vector3(30, -237, 0),
            new Vector3(56, -142, 0),
            new Vector3(-51, -75, 0),
            new Vector3(-126, 13, 0),
            new Vector3(-36, 79, 0),
            new Vector3(-133, 158, 0),
            new Vector3(-121, 266, 0),
            new Vector3(-37, 330, 0),
            new Vector3(76, 282, 0),
            new Vector3(193, 259, 0),
            new Vector3(274, 338, 0),
            new Vector3(44, 379, -2)
        };

        Vector3[] sec31 = new Vector3[]
        {
            new Vector3(264, -389, 0),
            new Vector3(145, -391, 0),
            new Vector3(26, -392, 0),
            new Vector3(-96, -394, 0),
            new Vector3(-189, -320, 0),
            new Vector3(-122, -238, 0),
            new Vector3(-1, -236, 0),
            new Vector3(117, -209, 0),
            new Vector3(214, -148, 0),
            new Vector3(252, -41, 0),
            new Vector3(221, 58, 0),
            new Vector3(269, 151, 0),
            new Vector3(220, 248, 0),
            new Vector3(101, 261, 0),
            new Vector3(-9, 225, 0),
            new Vector3(50, 406, -2)
        };

        Vector3[] sec32 = new Vector3[]
        {
            new Vector3(-227, -305, 0),
            new Vector3(-105, -323, 0),
            new Vector3(18, -330, 0),
            new Vector3(137, -317, 0),
            new Vector3(247, -276, 0),
            new Vector3(292, -180, 0),
            new Vector3(201, -104, 0),
            new Vector3(86, -74, 0),
            new Vector3(-35, -57, 0),
            new Vector3(-128, 9, 0),
            new Vector3(-72, 98, 0),
            new Vector3(23, 175, 0),
            new Vector3(115, 254, 0),
            new Vector3(103, 362, 0),
            new Vector3(-17, 396, 0),
            new Vector3(172, 406, -2)
        };

        Vector3[] sec33 = new Vector3[]
        {
            new Vector3(-251, -286, 0),
            new Vector3(-145, -295, 0),
            new Vector3(-40, -297, 0),
            new Vector3(59, -264, 0),
            new Vector3(114, -187, 0),
            new Vector3(66, -104, 0),
            new Vector3(-26, -48, 0),
            new Vector3(-121, 6, 0),
            new Vector3(-172, 93, 0),
            new Vector3(-81, 137, 0),
            new Vector3(27, 121, 0),
            new Vector3(132, 112, 0),
            new Vector3(236, 145, 0),
            new Vector3(261, 235, 0),
            new Vector3(277, 326, 0),
            new Vector3(106, 396, -2)
        };

        Vector3[] sec34 = new Vector3[]
        {
            new Vector3(71, -294, 0),
            new Vector3(-42, -322, 0),
            new Vector3(-164, -330, 0),
            new Vector3(-226, -239, 0),
            new Vector3(-143, -175, 0),
            new Vector3(-26, -151, 0),
            new Vector3(24, -66, 0),
            new Vector3(-81, -16, 0),
            new Vector3(-190, 28, 0),
            new Vector3(-122, 106, 0),
            new Vector3(-1, 117, 0),
            new Vector3(112, 142, 0),
            new Vector3(207, 210, 0),
            new Vector3(210, 310, 0),
            new Vector3(258, 399, 0),
            new Vector3(-12, 269, -2)
        };

        Vector3[] sec35 = new Vector3[]
        {
            new Vector3(-55, -408, 0),
            new Vector3(-177, -379, 0),
            new Vector3(-244, -288, 0),
            new Vector3(-224, -186, 0),
            new Vector3(-112, -149, 0),
            new Vector3(-37, -232, 0),
            new Vector3(81, -276, 0),
            new Vector3(202, -250, 0),
            new Vector3(246, -154, 0),
            new Vector3(167, -63, 0),
            new Vector3(39, -39, 0),
            new Vector3(-76, 12, 0),
            new Vector3(-160, 94, 0),
            new Vector3(-200, 192, 0),
            new Vector3(-128, 276, 0),
            new Vector3(-41, 340, -2)
        };

        // Several points here sit at x 275–279, so photo frames on those balls are centred above
        // them; point 0 at 277 and point 5 at 276 are examples.
        Vector3[] sec36 = new Vector3[]
        {
            new Vector3(277, -396, 0),
            new Vector3(176, -336, 0),
            new Vector3(112, -250, 0),
            new Vector3(126, -147, 0),
            new Vector3(242, -147, 0),
            new Vector3(276, -51, 0),
            new Vector3(279, 53, 0),
            new Vector3(233, 148, 0),
            new Vector3(275, 248, 0),
            new Vector3(276, 353, 0),
            new Vector3(179, 415, 0),
            new Vector3(87, 355, 0),
            new Vector3(66, 254, 0),
            new Vector3(-51, 247, 0),
            new Vector3(-143, 315, 0),
            new Vector3(-246, 398, -2)
        };

        Vector3[] sec37 = new Vector3[]
        {
            new Vector3(80, -272, 0),
            new Vector3(194, -251, 0),
            new Vector3(268, -167, 0),
            new Vector3(249, -66, 0),
            new Vector3(145, -1, 0),
            new Vector3(35, 53, 0),
            new Vector3(-71, 119, 0),
            new Vector3(-167, 189, 0),
            new Vector3(-174, 294, 0),
            new Vector3(-96, 371, 0),
            new Vector3(26, 354, 0),
            new Vector3(123, 284, 0),
            new Vector3(222, 213, 0),
            new Vector3(266, 314, 0),
            new Vector3(194, 391, 0),
            new Vector3(-65, 218, -2)
        };

        Vector3[] sec38 = new Vector3[]
        {
            new Vector3(264, -241, 0),
            new Vector3(163, -306, 0),
            new Vector3(55, -368, 0),
            new Vector3(-64, -378, 0),
            new Vector3(-190, -365, 0),
            new Vector3(-249, -274, 0),
            new Vector3(-248, -169, 0),
            new Vector3(-171, -78, 0),
            new Vector3(-63, -34, 0),
            new Vector3(13, 43, 0),
            new Vector3(-85, 120, 0),
            new Vector3(-116, 224, 0),
            new Vector3(11, 227, 0),
            new Vector3(119, 276, 0),
            new Vector3(225, 227, 0),
            new Vector3(158, 343, -2)
        };

        Vector3[] sec39 = new Vector3[]
        {
            new Vector3(270, -307, 0),
            new Vector3(151, -335, 0),
            new Vector3(94, -235, 0),
            new Vector3(-27, -201, 0),
            new Vector3(-115, -279, 0),
            new Vector3(-231, -259, 0),
            new Vector3(-233, -156, 0),
            new Vector3(-233, -52, 0),
            new Vector3(-114, -23, 0),
            new Vector3(-124, 82, 0),
            new Vector3(-241, 116, 0),
            new Vector3(-250, 225, 0),
            new Vector3(-157, 287, 0),
            new Vector3(-50, 339, 0),
            new Vector3(76, 334, 0),
            new Vector3(164, 205, -2)
        };

        Vector3[] sec40 = new Vector3[]
        {
            new Vector3(278, -404, 0),
            new Vector3(150, -400, 0),
            new Vector3(26, -387, 0),
            new Vector3(-39, -291, 0),
            new Vector3(-163, -256, 0),
            new Vector3(-221, -153, 0),
            new Vector3(-197, -51, 0),
            new Vector3(-120, 33, 0),
            new Vector3(-122, 139, 0),
            new Vector3(-223, 201, 0),
            new Vector3(-174, 298, 0),
            new Vector3(-50, 289, 0),
            new Vector3(60, 238, 0),
            new Vector3(173, 177, 0),
            new Vector3(268, 103, 0),
            new Vector3(-14, 51, -2)
        };

        Vector3[] sec41 = new Vector3[]
        {
            new Vector3(-244, -382, 0),
            new Vector3(-142, -333, 0),
            new Vector3(-22, -323, 0),
            new Vector3(100, -348, 0),
            new Vector3(185, -277, 0),
            new Vector3(265, -204, 0),
            new Vector3(269, -107, 0),
            new Vector3(156, -65, 0),
            new Vector3(43, -85, 0),
            new Vector3(-58, -142, 0),
            new Vector3(-173, -178, 0),
            new Vector3(-247, -95, 0),
            new Vector3(-239, 7, 0),
            new Vector3(-150, 74, 0),
            new Vector3(-32, 102, 0),
            new Vector3(-81, 406, -2)
        };

        Vector3[] sec42 = new Vector3[]
        {
            new Vector3(-247, -288, 0),
            new Vector3(-131, -292, 0),
            new Vector3(-14, -294, 0),
            new Vector3(104, -297, 0),
            new Vector3(209, -250, 0),
            new Vector3(283, -166, 0),
            new Vector3(187, -97, 0),
            new Vector3(69, -98, 0),
            new Vector3(-52, -96, 0),
            new Vector3(-166, -53, 0),
            new Vector3(-253, 27, 0),
            new Vector3(-251, 131, 0),
            new Vector3(-189, 214, 0),
            new Vector3(-95, 272, 0),
            new Vector3(11, 319, 0),
            new Vector3(-264, 405, -2)
        };

        Vector3[] sec43 = new Vector3[]
        {
            new Vector3(276, -341, 0),
            new Vector3(199, -254, 0),
            new Vector3(127, -337, 0),
            new Vector3(2, -351, 0),
            new Vector3(-122, -350, 0),
            new Vector3(-243, -321, 0),
            new Vector3(-248, -212, 0),
            new Vector3(-194, -122, 0),
            new Vector3(-161, -22, 0),
            new Vector3(-244, 54, 0),
            new Vector3(-246, 161, 0),
            new Vector3(-214, 259, 0),
            new Vector3(-117, 314, 0),
            new Vector3(-4, 346, 0),
            new Vector3(113, 362, 0),
            new Vector3(-264, 405, -2)
        };

        Vector3[] sec44 = new Vector3[]
        {
            new Vector3(281, -347, 0),
            new Vector3(168, -297, 0),
            new Vector3(62, -353, 0),
            new Vector3(-65, -333, 0),
            new Vector3(-178, -370, 0),
            new Vector3(-227, -273, 0),
            new Vector3(-167, -186, 0),
            new Vector3(-86, -117, 0),
            new Vector3(-138, -26, 0),
            new Vector3(-206, 56, 0),
            new Vector3(-192, 156, 0),
            new Vector3(-165, 252, 0),
            new Vector3(-111, 342, 0),
            new Vector3(-4, 382, 0),
            new Vector3(120, 400, 0),
            new Vector3(-264, 405, -2)
        };

        Vector3[] sec45 = new Vector3[]
        {
            new Vector3(151, -198, 0),
            new Vector3(42, -236, 0),
            new Vector3(-79, -259, 0),
            new Vector3(-212, -262, 0),
            new Vector3(-208, -170, 0),
            new Vector3(-90, -149, 0),
            new Vector3(11, -90, 0),
            new Vector3(28, 8, 0),
            new Vector3(-46, 99, 0),
            new Vector3(-163, 126, 0),
            new Vector3(-222, 217, 0),
            new Vector3(-99, 220, 0),
            new Vector3(23, 213, 0),
            new Vector3(123, 146, 0),
            new Vector3(244, 131, 0),
            new Vector3(101, 6, -2)
        };

        Vector3[] sec46 = new Vector3[]
        {
            new Vector3(248, -355, 0),
            new Vector3(131, -304, 0),
            new Vector3(0, -295, 0),
            new Vector3(-126, -286, 0),
            new Vector3(-202, -202, 0),
            new Vector3(-205, -91, 0),
            new Vector3(-134, -8, 0),
            new Vector3(-14, -25, 0),
            new Vector3(82, 31, 0),
            new Vector3(174, 93, 0),
            new Vector3(240, 185, 0),
            new Vector3(143, 262, 0),
            new Vector3(22, 310, 0),
            new Vector3(-102, 322, 0),
            new Vector3(-218, 351, 0),
            new Vector3(-14, 401, -2)
        };

        Vector3[] sec47 = new Vector3[]
        {
            new Vector3(28, -335, 0),
            new Vector3(134, -276, 0),
            new Vector3(240, -206, 0),
            new Vector3(212, -105, 0),
            new Vector3(93, -120, 0),
            new Vector3(-3, -181, 0),
            new Vector3(-141, -110, 0),
            new Vector3(-46, -42, 0),
            new Vector3(55, 17, 0),
            new Vector3(136, 101, 0),
            new Vector3(135, 214, 0),
            new Vector3(69, 300, 0),
            new Vector3(-36, 369, 0),
            new Vector3(24, 450, 0),
            new Vector3(148, 422, 0),
            new Vector3(-231, 48, -2)
        };

        // Ball 1 at x 156, followed by -250, keeps the upper-right frame. Ball 2 at -250 is inside
        // ±260, and with ball 3 at -247 to its right, its frame takes the upper-left spot.
        Vector3[] sec48 = new Vector3[]
        {
            new Vector3(272, -380, 0),
            new Vector3(156, -406, 0),
            new Vector3(-250, -311, 0),
            new Vector3(-247, -214, 0),
            new Vector3(-248, -115, 0),
            new Vector3(-229, -20, 0),
            new Vector3(-133, 33, 0),
            new Vector3(-29, -3, 0),
            new Vector3(80, 26, 0),
            new Vector3(159, 95, 0),
            new Vector3(224, 170, 0),
            new Vector3(157, 246, 0),
            new Vector3(43, 275, 0),
            new Vector3(-55, 227, 0),
            new Vector3(-146, 173, 0),
            new Vector3(-202, 329, -2)
        };

        Vector3[] sec49 = new Vector3[]
        {
            new Vector3(219, -266, 0),
            new Vector3(106, -267, 0),
            new Vector3(-9, -255, 0),
            new Vector3(-94, -181, 0),
            new Vector3(-179, -111, 0),
            new Vector3(-93, -36, 0),
            new Vector3(-72, 59, 0),
            new Vector3(7, 124, 0),
            new Vector3(117, 149, 0),
            new Vector3(233, 191, 0),
            new Vector3(222, 293, 0),
            new Vector3(110, 291, 0),
            new Vector3(-10, 294, 0),
            new Vector3(-108, 350, 0),
            new Vector3(-148, 441, 0),
            new Vector3(-6, 407, -2)
        };

        Vector3[] sec50 = new Vector3[]
        {
            new Vector3(-222, -310, 0),
            new Vector3(-118, -352, 0),
            new Vector3(-4, -377, 0),
            new Vector3(116, -391, 0),
            new Vector3(242, -399, 0),
            new Vector3(278, -295, 0),
            new Vector3(164, -236, 0),
            new Vector3(50, -208, 0),
            new Vector3(-65, -200, 0),
            new Vector3(-32, -90, 0),
            new Vector3(61, -23, 0),
            new Vector3(177, 6, 0),
            new Vector3(230, 88, 0),
            new Vector3(139, 157, 0),
            new Vector3(215, 231, 0),
            new Vector3(162, 365, -2)
        };

        Vector3[] sec51 = new Vector3[]
        {
            new Vector3(260, -234, 0),
            new Vector3(143, -233, 0),
            new Vector3(33, -200, 0),
            new Vector3(-73, -143, 0),
            new Vector3(-80, -45, 0),
            new Vector3(35, -44, 0),
            new Vector3(135, -94, 0),
            new Vector3(256, -100, 0),
            new Vector3(266, -9, 0),
            new Vector3(220, 82, 0),
            new Vector3(105, 95, 0),
            new Vector3(23, 168, 0),
            new Vector3(65, 254, 0),
            new Vector3(165, 296, 0),
            new Vector3(271, 323, 0),
            new Vector3(-6, 407, -2)
        };

        Vector3[] sec52 = new Vector3[]
        {
            new Vector3(263, -298, 0),
            new Vector3(137, -291, 0),
            new Vector3(20, -238, 0),
            new Vector3(-97, -222, 0),
            new Vector3(-197, -155, 0),
            new Vector3(-230, -48, 0),
            new Vector3(-181, 49, 0),
            new Vector3(-58, 27, 0),
            new Vector3(7, -55, 0),
            new Vector3(110, -117, 0),
            new Vector3(239, -112, 0),
            new Vector3(272, -1, 0),
            new Vector3(172, 65, 0),
            new Vector3(201, 173, 0),
            new Vector3(290, 235, 0),
            new Vector3(60, 314, -2)
        };

        Vector3[] sec53 = new Vector3[]
        {
            new Vector3(108, -276, 0),
            new Vector3(231, -278, 0),
            new Vector3(262, -164, 0),
            new Vector3(206, -77, 0),
            new Vector3(90, -110, 0),
            new Vector3(-31, -112, 0),
            new Vector3(-135, -44, 0),
            new Vector3(-226, 32, 0),
            new Vector3(-183, 130, 0),
            new Vector3(-60, 165, 0),
            new Vector3(49, 108, 0),
            new Vector3(152, 38, 0),
            new Vector3(271, 72, 0),
            new Vector3(261, 172, 0),
            new Vector3(161, 239, 0),
            new Vector3(-115, 352, -2)
        };

        Vector3[] sec54 = new Vector3[]
        {
            new Vector3(-174, -342, 0),
            new Vector3(-60, -375, 0),
            new Vector3(63, -358, 0),
            new Vector3(170, -306, 0),
            new Vector3(258, -237, 0),
            new Vector3(256, -137, 0),
            new Vector3(162, -74, 0),
            new Vector3(49, -44, 0),
            new Vector3(-65, -14, 0),
            new Vector3(-164, 56, 0),
            new Vector3(-62, 92, 0),
            new Vector3(50, 109, 0),
            new Vector3(149, 153, 0),
            new Vector3(218, 222, 0),
            new Vector3(283, 299, 0),
            new Vector3(17, 287, -2)
        };

        // Used under key 55 and, through the copy below, key 0. Stage 55 reads key 0 in SetStage
        // and key 55 in RefreshLevelBall and SetCurrentLevel, so both must hold the same points.
        Vector3[] sec55 = new Vector3[]
        {
            new Vector3(128, -321, 0),
            new Vector3(246, -312, 0),
            new Vector3(280, -210, 0),
            new Vector3(274, -106, 0),
            new Vector3(220, -21, 0),
            new Vector3(112, 18, 0),
            new Vector3(-7, 3, 0),
            new Vector3(-92, -66, 0),
            new Vector3(-201, -105, 0),
            new Vector3(-232, 160, 0),
            new Vector3(-128, 215, 0),
            new Vector3(-19, 245, 0),
            new Vector3(97, 251, 0),
            new Vector3(210, 229, 0),
            new Vector3(246, 136, 0),
            new Vector3(-266, 395, -2)
        };

        // Layout for stages above 55 that leave remainder 1 on division by 55, such as 56 and 111.
        // Their backgrounds still come from lobby_1.
        Vector3[] sec56 = new Vector3[]
        {
            new Vector3(260, -318, 0),
            new Vector3(139, -312, 0),
            new Vector3(17, -319, 0),
            new Vector3(-101, -286, 0),
            new Vector3(-198, -220, 0),
            new Vector3(-235, -124, 0),
            new Vector3(-121, -106, 0),
            new Vector3(-6, -101, 0),
            new Vector3(264, 25, 0),
            new Vector3(271, 124, 0),
            new Vector3(207, 196, 0),
            new Vector3(123, 258, 0),
            new Vector3(11, 361, 0),
            new Vector3(-74, 294, 0),
            new Vector3(-159, 365, 0),
            new Vector3(81, 398, -2)
        };

        levelBallPositions.Add(1, sec1.ToList());
        levelBallPositions.Add(2, sec2.ToList());
        levelBallPositions.Add(3, sec3.ToList());
        levelBallPositions.Add(4, sec4.ToList());
        levelBallPositions.Add(5, sec5.ToList());
        levelBallPositions.Add(6, sec6.ToList());
        levelBallPositions.Add(7, sec7.ToList());
        levelBallPositions.Add(8, sec8.ToList());
        levelBallPositions.Add(9, sec9.ToList());
        levelBallPositions.Add(10, sec10.ToList());
        levelBallPositions.Add(11, sec11.ToList());
        levelBallPositions.Add(12, sec12.ToList());
        levelBallPositions.Add(13, sec13.ToList());
        levelBallPositions.Add(14, sec14.ToList());
        levelBallPositions.Add(15, sec15.ToList());
        levelBallPositions.Add(16, sec16.ToList());
        levelBallPositions.Add(17, sec17.ToList());
        levelBallPositions.Add(18, sec18.ToList());
        levelBallPositions.Add(19, sec19.ToList());
        levelBallPositions.Add(20, sec20.ToList());
        levelBallPositions.Add(21, sec21.ToList());
        levelBallPositions.Add(22, sec22.ToList());
        levelBallPositions.Add(23, sec23.ToList());
        levelBallPositions.Add(24, sec24.ToList());
        levelBallPositions.Add(25, sec25.ToList());
        levelBallPositions.Add(26, sec26.ToList());
        levelBallPositions.Add(27, sec27.ToList());
        levelBallPositions.Add(28, sec28.ToList());
        levelBallPositions.Add(29, sec29.ToList());
        levelBallPositions.Add(30, sec30.ToList());
        levelBallPositions.Add(31, sec31.ToList());
        levelBallPositions.Add(32, sec32.ToList());
        levelBallPositions.Add(33, sec33.ToList());
        levelBallPositions.Add(34, sec34.ToList());
        levelBallPositions.Add(35, sec35.ToList());
        levelBallPositions.Add(36, sec36.ToList());
        levelBallPositions.Add(37, sec37.ToList());
        levelBallPositions.Add(38, sec38.ToList());
        levelBallPositions.Add(39, sec39.ToList());
        levelBallPositions.Add(40, sec40.ToList());
        levelBallPositions.Add(41, sec41.ToList());
        levelBallPositions.Add(42, sec42.ToList());
        levelBallPositions.Add(43, sec43.ToList());
        levelBallPositions.Add(44, sec44.ToList());
        levelBallPositions.Add(45, sec45.ToList());
        levelBallPositions.Add(46, sec46.ToList());
        levelBallPositions.Add(47, sec47.ToList());
        levelBallPositions.Add(48, sec48.ToList());
        levelBallPositions.Add(49, sec49.ToList());
        levelBallPositions.Add(50, sec50.ToList());
        levelBallPositions.Add(51, sec51.ToList());
        levelBallPositions.Add(52, sec52.ToList());
        levelBallPositions.Add(53, sec53.ToList());
        levelBallPositions.Add(54, sec54.ToList());
        levelBallPositions.Add(55, sec55.ToList());
        // Key 0 copies layout 55 for SetStage, whose remainder rule gives 0 for stage 55 and would
        // otherwise find no entry.
        levelBallPositions.Add(0, sec55.ToList());
        levelBallPositions.Add(56, sec56.ToList());
    }
}
