/*
 * Slides a coin counter panel into view and back out with HOTween tweens. It shows the player's
 * coin total with thousands separators, and a tap on it requests the coin shop through the popup
 * manager. ShowUI snaps Main to y 200, enables Switch and eases it down to y 0 or the iPhone X
 * offset. HideUI eases it back to y 200, and TweenCompClose then disables Switch. The shared
 * isTween flag is set when a tween or click starts and cleared by the tween callbacks or
 * setIsTween; ShowUI and HideUI drop any call made while it is set.
 */
using UnityEngine;
using System.Collections;
using DorteRia.Global;
using GlobalVariable = DorteRia.Global.GlobalVariable;

public class Coin_UI : MonoBehaviour
{
  public GameObject _NumText;
  public GameObject Switch;
  public GameObject Main;
  bool isTween;

  public InGameLevelInfoPopup _InGameLevelInfoPopup;

  public void ShowUI()
  {
    if (isTween)
    {
      return;
    }

    SetCoinText(( int)GlobalVariable.c_gv.myInfo.coin);	  
    
    isTween = true;

    // Resetting to y 200, the same spot HideUI tweens to, makes every show slide in from one fixed
    // start.
    Main.transform.localPosition = new Vector3(0.0f, 200.0f, -30.4f);
    Switch.SetActive(true);

    if (GlobalVariable.c_gv.isIPhoneX)
    {
      Holoville.HOTween.HOTween.To(this.Main.transform, 0.5f,
         new Holoville.HOTween.TweenParms()
         .Prop("localPosition", new Vector3(0.0f, DorteRia.Global.Define.c_define.IPHONEX_TOP_OFFSET, -30.4f))
         .Ease(Holoville.HOTween.EaseType.EaseOutExpo)
         .OnComplete(TweenComp)
         );
    }
    else
    {

      Holoville.HOTween.HOTween.To(this.Main.transform, 0.5f,
       new Holoville.HOTween.TweenParms()
       .Prop("localPosition", new Vector3(0.0f, 0.0f, -30.4f))
       .Ease(Holoville.HOTween.EaseType.EaseOutExpo)
       .OnComplete(TweenComp)
       );



    }


  }

  public void TweenComp()
  {
    
    isTween = false;
  }

  public void HideUI()
  {

    if (isTween)
    {
      return;
    }

    
    
    isTween = true;

    Holoville.HOTween.HOTween.To(this.Main.transform, 0.3f,
        new Holoville.HOTween.TweenParms()
            .Prop("localPosition", new Vector3(0.0f, 200.0f, -30.4f))
            .Ease(Holoville.HOTween.EaseType.EaseInCubic)
            .OnComplete(TweenCompClose)
    );
  }

  public void TweenCompClose()
  {
    isTween = false;
    Switch.SetActive(false);
  }

  public void ClickButton()
  {
    if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_COINSHOP)
    {
      return;
    }

    this.HideUI();
    // HideUI may have returned early, so the flag is forced on here; it stays on until setIsTween
    // clears it 1.2 seconds later, or until the hide tween's callback clears it first.
    isTween = true;
    StartCoroutine("setIsTween");

    if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_INGAMEITEM)
    {
      POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_INGAMEITEM);
      POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_COINSHOP);
    }

    if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_LEVELINFO)
    {
      _InGameLevelInfoPopup.closePopup();
      POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_LEVELINFO);

		// For the level info popup, an offline login or no network reachability adds the
		// no-internet popup in place of the coin shop.
		if (DorteRia.Global.GlobalVariable.c_gv.isOfflineLogin)
		{
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
		}
		else
		{
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
			}
			else
			{
				POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_COINSHOP);
			}
		}
    }
  }

  IEnumerator setIsTween()
  {
    yield return new WaitForSeconds(1.2f);
    isTween = false;
  }


  public void SetCoinText(int _num)
	{
		string str = _num.ToString( );
		char[ ] arr = str.ToCharArray( );
		int count = 0;
		System.Text.StringBuilder retStr = new System.Text.StringBuilder( );
		// Walks the digits from the right and inserts a comma before every third one, so 1234567
		// becomes 1,234,567 and 999 gets no comma.
		for( int i = arr.Length - 1; i >= 0; i-- )
		{
			if( count > 0 && ( count % 3 ) == 0 )
			{
				retStr.Insert( 0, ',' );
			}
			retStr.Insert( 0, arr[ i ] );

			count++;
		}

	  _NumText.GetComponent<tk2dTextMesh>().text = retStr.ToString();
    }


}
