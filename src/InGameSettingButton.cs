/*
 * Unity button handlers for the in-game HUD that write only to static GameDefine flags for other
 * game code to act on. The four item buttons request an item only when touch is enabled, no item
 * is already selected (INGAME_ITEM_USE is 0) and the game is in the play state. The continue-popup
 * buttons post close or buy-moves codes to POPUP_INGAME_BUTTON.
 */
using UnityEngine;
using DorteRia.Global;

public class InGameSettingButton : MonoBehaviour 
{
    private GameManager _gameManager;

    public InGameSettingButton(GameManager __gameManager)
    {
        _gameManager = __gameManager;
    }

    // Use this for initialization
    void Start () 
    {
    }
	
    // Update is called once per frame
    void Update () 
    {
	
    }


    public void Click_Setting() 
    {
        goResult(0);
    }

    public void click_Quit() 
    {
    }

    public void click_Sound() 
    {
    }
    
    public void click_BGM() 
    {
    }

    private void goResult(int type) {
    }

    public void ItemButtonDart()
    {
        if(!GameDefine.isTouch || GameDefine.INGAME_ITEM_USE != 0 || GameDefine.INGAME_STATE != GameDefine.INGAME_PLAY)
            return;

        // Records which item was chosen, and the flag signals that a new item request is pending.
        GameDefine.INGAME_ITEM_USE = GameDefine.INGAME_ITEM_DART;   
        GameDefine.INGAME_ITEM_FLAG = true;
    }

    public void ItemButtonSap()
    {
        if(!GameDefine.isTouch || GameDefine.INGAME_ITEM_USE != 0 || GameDefine.INGAME_STATE != GameDefine.INGAME_PLAY)
            return;

        GameDefine.INGAME_ITEM_USE = GameDefine.INGAME_ITEM_SAP;
        GameDefine.INGAME_ITEM_FLAG = true;
    }

    public void ItemButtonWild()
    {
        if(!GameDefine.isTouch || GameDefine.INGAME_ITEM_USE != 0 || GameDefine.INGAME_STATE != GameDefine.INGAME_PLAY)
            return;

        GameDefine.INGAME_ITEM_USE = GameDefine.INGAME_ITEM_WILD;
        GameDefine.INGAME_ITEM_FLAG = true;
    }

    public void ItemButtonDuckHammer()
    {
        if(!GameDefine.isTouch || GameDefine.INGAME_ITEM_USE != 0 || GameDefine.INGAME_STATE != GameDefine.INGAME_PLAY)
            return;

        GameDefine.INGAME_ITEM_USE = GameDefine.INGAME_ITEM_DUCKHAMMER;
        GameDefine.INGAME_ITEM_FLAG = true;
    }

    public void testFailedGame()
    {
    }

    public void CloseContinuePopUp()
    {
        GameDefine.POPUP_INGAME_BUTTON = GameDefine.POPUP_CONTINUE_CLOSE;
    }

    public void Buy5MovesButton()
    {
        GameDefine.POPUP_INGAME_BUTTON = GameDefine.POPUP_CONTINUE_BUY_MOVE;
    }

    public void CloseInGameItem()
    {
        // Only raises a flag; closing the item UI is left to whatever reads it.
        GameDefine.INGAME_ITEM_CLOSE_FLAG = true;
    }
}
