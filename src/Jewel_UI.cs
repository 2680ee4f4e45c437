/*
 * Drives the jewel counter panel the same way as the coin panel. ShowUI sets the sale mark from
 * isSaleEvent, writes the jewel total and slides Main down from y 200; HideUI slides it back, and
 * TweenCompClose disables Switch. ClickButton ignores taps while a tween or network call is
 * running, during play, or when the jewel shop is already open. Otherwise it closes whichever
 * item, more-life, coin shop or continue popup is current. It then adds that popup to the popup
 * manager, followed by the jewel shop or a no-internet popup.
 */
using UnityEngine;
using System.Collections;
using DorteRia.Global;
using System;
using GlobalVariable = DorteRia.Global.GlobalVariable;

public class Jewel_UI : MonoBehaviour
{
  public GameObject _NumText;
  public GameObject Switch;
  public GameObject Main;
  bool isTween;

  public InGameItemPopUp _InGameItemPopUp;
  public WS_MoreLifePopUp _WS_MoreLifePopUp;
  public WS_CoinShopPopUp _WS_CoinShopPopUp;

  public GameEndPopup _GameEndPopup;

	public InGameSpinPopup _InGameSpinPopup;

	public GameObject	saleMarkObj;		// Sale Event Mark Object
    public GameManager _GameManager;

  public void ShowUI()
  {
    if (isTween)
    {
      return;
    }

	if (DorteRia.Global.GlobalVariable.c_gv.isSaleEvent == true)
	{
		saleMarkObj.SetActive(true);
	}
	else
	{
		saleMarkObj.SetActive(false);
	}


    setJewelUI( GlobalVariable.c_gv.myInfo.jewel);

    isTween = true;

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
    if (isTween)
    {
      return;
    }

	if (GlobalVariable.c_gv.isNetworking == true) return;
	if (GameDefine.INGAME_STATE == GameDefine.INGAME_PLAY ) return;

	if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_JEWLESHOP)
    {
      return;
    }


    // Held on by setIsTween for 1.2 seconds, so repeat taps and show or hide calls are dropped
    // meanwhile; a tween callback can clear it sooner.
    isTween = true;
    StartCoroutine("setIsTween");

	DorteRia.Global.GlobalVariable.c_gv.Jewel_path = DorteRia.Global.GlobalVariable.c_gv.Jewel_path_ingamejewel;

	// These are separate if tests, each reading POPUP_STATE again after any close call made by an
	// earlier branch.
	if ( POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_INGAMEITEM )
    {
	  _InGameItemPopUp.CloseButton();

      POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_INGAMEITEM);
      POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_JEWLESHOP);
	}

  if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_MORELIFE)
  {
    _WS_MoreLifePopUp.Close();

    POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_MORELIFE);
    POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_JEWLESHOP);
  }

  if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_COINSHOP)
  {
    _WS_CoinShopPopUp.ClosePopUp();

    POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_COINSHOP);
    POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_JEWLESHOP);
  }

  if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_GAMECONTINUE )
  {
    _GameEndPopup.close_popupContinue( false );

    POPUP_DEFINE.POPUP_MANAGER.Add( POPUP_DEFINE.POPUP_GAMECONTINUE );
    // Only for the continue popup, an offline login or no reachability adds the no-internet popup
    // instead of the jewel shop.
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
        POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_JEWLESHOP);
      }
    }
  }

  }

  IEnumerator setIsTween()
  {
    yield return new WaitForSeconds(1.2f);
    isTween = false;
  }


  public void setJewelUI(int _num)
  {
    string str = _num.ToString();
    char[] arr = str.ToCharArray();
    int count = 0;
    System.Text.StringBuilder retStr = new System.Text.StringBuilder();
    // Inserts a comma before every third digit counted from the right, so 25000 becomes 25,000.
    for (int i = arr.Length - 1; i >= 0; i--)
    {
      if (count > 0 && (count % 3) == 0)
      {
        retStr.Insert(0, ',');
      }
      retStr.Insert(0, arr[i]);

      count++;
    }

	_NumText.GetComponent<tk2dTextMesh>().text = retStr.ToString();



    // When assigned, the second text shows the stored jewel total without separators, not _num.
    if( _GameManager._JewelText2 != null )
    {
      _GameManager._JewelText2.GetComponent< tk2dTextMesh >().text = GlobalVariable.c_gv.myInfo.jewel.ToString();
    }
  }
}
