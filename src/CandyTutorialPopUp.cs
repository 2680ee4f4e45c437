/*
 * Slides a tutorial popup down into view over a black background and out again, setting the
 * in-game state to popup while it is open. ShowPopup starts the entry tweens, TweenComp ends the
 * entry by starting a pulse on the refresh button, and CloseButton slides the panel away before
 * TweenCompClose restores state. The isTween flag is set when a transition starts and cleared in
 * its completion callback, so a call made mid-tween does nothing.
 */
using DorteRia.Global;
using Holoville.HOTween;
using UnityEngine;
using GlobalVariable = DorteRia.Global.GlobalVariable;

public class CandyTutorialPopUp : MonoBehaviour {
    
    public GameObject Main;
	public GameObject Switch;
	public GameObject buttonRefresh;

    public Game _game;

    private bool isTween = false;

    private void Start()
    {
      
    }

    void Update () {
	
	}

    public void ShowPopup()
    {
        if (isTween)
            return;

      	GlobalVariable.c_gv.bShowPopup = true;
   		//블랙
        _game.BlackBg.SetActive(true);
		
		//switch
		Switch.SetActive(true);

        isTween = true;

		// Start 900 units above centre so the 0.5s EaseOutBack tween drops the panel to the
		// origin; the scale tweens at 0.3s and 0.4s squash it to 1.05 by 0.95 and back as it
		// lands.
		Main.transform.localPosition = new Vector3(0, 900, -50.4f);
		
        //상태 팝업으로 갱신
        GameDefine.INGAME_STATE = GameDefine.INGAME_POPUP;
        POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_CANDYINGAMETUTORIAL;

		HOTween.To(Main.transform, 0.05f, new TweenParms()
					    .Prop("localScale", new Vector3(1.05f, 0.95f, 1f)).Ease(EaseType.EaseOutCirc).Delay(0.3f));
		
		HOTween.To(Main.transform, 0.05f, new TweenParms()
					    .Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseInCirc).Delay(0.4f));
		
		HOTween.To(Main.transform, 0.5f, new TweenParms()
					    .Prop("localPosition", new Vector3(0, 0, -50.4f)).Ease(EaseType.EaseOutBack).OnComplete(TweenComp));
	}
	
	public void TweenComp()
	{
		// Rewind before Kill returns the button to its base scale, so the 1.07 factor is not
		// compounded on each reopening.
		HOTween.Rewind(buttonRefresh.transform);
		HOTween.Kill(buttonRefresh.transform);
		HOTween.To(buttonRefresh.transform, 0.7f, new TweenParms()
					    .Prop("localScale", buttonRefresh.transform.localScale * 1.07f).Ease(EaseType.EaseInBack).Loops(int.MaxValue, LoopType.Yoyo));
		
        isTween = false;
    }

    //버튼
    public void CloseButton()
    {
        if (isTween)
            return;

        isTween = true;

        HOTween.To(Main.transform, 0.3f, new TweenParms()
					    .Prop("localPosition", new Vector3(0, 900, -50.4f)).Ease(EaseType.EaseInBack).OnComplete(TweenCompClose));
    }

    //버튼
    public void TweenCompClose()
    {
        // Play state and the black background are restored only when POPUP_MANAGER holds no other
        // popup; POPUP_STATE is reset either way.
        if(POPUP_DEFINE.POPUP_MANAGER.Count == 0)
        {
            GameDefine.INGAME_STATE = GameDefine.INGAME_PLAY;

            GlobalVariable.c_gv.bShowPopup = false;

            _game.BlackBg.SetActive(false);
        }

        POPUP_DEFINE.POPUP_STATE = 0;
        isTween = false;

        Switch.SetActive(false);
    }
}
