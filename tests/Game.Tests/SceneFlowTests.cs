/*
 * Two xUnit facts drive the game's scene manager and lobby popup dispatch through EngineLoop,
 * which each fact first resets onto a fresh temporary data folder. The first checks that
 * MoveToScene sets c_gv.iGameState at once but swaps scenes only when a frame runs, keeping the
 * DontDestroy root and dropping a second one. The second builds a minimal lobby and popup by hand
 * and invokes the lobby's private Update by reflection. It checks that the last queued popup
 * opens, that the queue shrinks by one, and that OK closes the popup and opens a helpdesk URL.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using DorteRia.Global.GlobalVariable;
using UnityEngine;
using Xunit;

public class SceneFlowTests
{
    static void FreshEngine()
    {
        // A new GUID per call gives every fact its own folder, so no saved data carries over from
        // another run.
        EngineLoop.Reset(Path.Combine(Path.GetTempPath(), "sceneflow-" + Guid.NewGuid().ToString("N")));
    }

    [Fact]
    public void MoveToSceneSetsTheStateAndSwapsTheSceneAtTheEndOfTheFrameKeepingTheDontDestroyRoot()
    {
        FreshEngine();
        var loaded = new List<string>();
        // The loader records each requested name and creates a "<name>Root" object, so the loaded
        // scene can be found with GameObject.Find.
        EngineLoop.SceneLoader = name => { loaded.Add(name); new GameObject(name + "Root"); };
        c_dontdestroy keep = new GameObject("DontDestroy").AddComponent<c_dontdestroy>();
        new GameObject("Title");

        c_scenemanager.instance.MoveToScene("LobbyScene", STATE.LOBBY);

        Assert.Equal(STATE.LOBBY, c_gv.iGameState);
        Assert.NotNull(GameObject.Find("Title"));
        // The swap happens here and not inside MoveToScene: Title is still present before this
        // step and gone after it.
        EngineLoop.Step();
        Assert.Equal(new[] { "LobbyScene" }, loaded);
        Assert.Null(GameObject.Find("Title"));
        Assert.NotNull(GameObject.Find("LobbySceneRoot"));
        Assert.NotNull(GameObject.Find("DontDestroy"));

        // Back on the title a second DontDestroy root gives way to the one alive.
        c_dontdestroy second = null;
        EngineLoop.SceneLoader = name => second = new GameObject("DontDestroy").AddComponent<c_dontdestroy>();
        c_scenemanager.instance.MoveToScene("MainScene", 1);
        EngineLoop.RunFrames(2);
        Assert.Equal(1, c_gv.iGameState);
        Assert.Null(GameObject.Find("LobbySceneRoot"));
        Assert.Equal("MainScene", EngineLoop.LoadedScene);
        // Unity's overloaded == makes a destroyed object equal null, so this passes only when the
        // newly loaded DontDestroy is destroyed and the original survives.
        Assert.True(second == null && keep != null);
    }

    // WSLobby.Awake needs the whole lobby scene (loading overlay, cross-promo banner, the player's
    // record), so the lobby object stays inactive and its Update, the popup dispatch, is run by hand.
    [Fact]
    public void LobbyDispatchOpensTheLastQueuedPopupOneAtATime()
    {
        FreshEngine();
        c_gv.bEff_on = false;
        c_gv.isOfflineLogin = false;
        var root = new GameObject("WorldMap");
        root.SetActive(false);
        WSLobby lobby = root.AddComponent<WSLobby>();
        lobby.BlockAlpha = new GameObject("BlockAlpha");
        lobby.BlockAlpha.SetActive(false);
        WS_HelpShifhtPopUp help = new GameObject("HelpShiftPopUp").AddComponent<WS_HelpShifhtPopUp>();
        help.Switch = new GameObject("Switch");
        help.Switch.SetActive(false);
        help.Main = new GameObject("Main");
        help._WSLobby = lobby;
        lobby._WS_HelpShifhtPopUp = help;
        // Update is non-public, so the lookup needs Instance together with NonPublic.
        MethodInfo lobbyUpdate = typeof(WSLobby).GetMethod("Update", BindingFlags.Instance | BindingFlags.NonPublic);

        POPUP_DEFINE.POPUP_STATE = 0;
        // The dispatch takes the last entry, so HELPSHIFT opens and SORRY stays queued.
        POPUP_DEFINE.POPUP_MANAGER = new List<int> { POPUP_DEFINE.POPUP_SORRY, POPUP_DEFINE.POPUP_HELPSHIFT };
        lobbyUpdate.Invoke(lobby, null);

        Assert.Equal(POPUP_DEFINE.POPUP_HELPSHIFT, POPUP_DEFINE.POPUP_STATE);
        Assert.True(help.Switch.activeSelf);
        Assert.True(lobby.BlockAlpha.activeSelf);
        Assert.Equal(new List<int> { POPUP_DEFINE.POPUP_SORRY }, POPUP_DEFINE.POPUP_MANAGER);
        lobbyUpdate.Invoke(lobby, null);
        Assert.Equal(new List<int> { POPUP_DEFINE.POPUP_SORRY }, POPUP_DEFINE.POPUP_MANAGER);

        // The clock advances 0.6 s before the OK press and 0.5 s after it, and the closing checks
        // read the state only after both.
        EngineLoop.RunSeconds(0.6f);
        help.OKButton();
        EngineLoop.RunSeconds(0.5f);

        Assert.Equal(0, POPUP_DEFINE.POPUP_STATE);
        Assert.False(help.Switch.activeSelf);
        Assert.True(lobby.BlockAlpha.activeSelf);
        Assert.Contains(Application.OpenedUrls, u => u.Contains("helpdesk"));
    }
}
