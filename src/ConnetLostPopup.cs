/*
 * Slides a connection-lost panel in and out and, once it has closed, picks the next step. If it
 * was opened for an asset bundle, it re-initialises the title buttons. If isHack is set, it moves
 * to the main scene. Otherwise it re-sends the request stored in the Temp fields of
 * GlobalVariable.c_gv. isTween blocks overlapping open and close animations.
 */
using UnityEngine;
using DorteRia.Global;
using DorteRia.Networks;
using DorteRia;
using Holoville.HOTween;
using GlobalVariable = DorteRia.Global.GlobalVariable;

public class ConnetLostPopup : MonoBehaviour {

	private bool isCheck = false;

	public bool isHack = false;

	public GameObject tTitle;
	public GameObject tdes1;
	public GameObject tPass;
	public GameObject tTitle_kr;
	public GameObject tdes1_kr;
	public GameObject tPass_kr;
	
	public GameObject Main;
	public GameObject Switch;
	private bool isTween;
	private int _isAssetBundle = 0;

	/// <summary>
	/// Both branches use the same text entries 206–208; only the component differs, with
	/// EasyFontTextMesh for the Kr set and tk2dTextMesh for the rest.
	/// </summary>
	void initText() {
		if (GlobalVariable.c_gv.APP_COUNTY == "Kr") {
			tTitle.SetActive(false);
			tdes1.SetActive(false);
			tPass.SetActive(false);

			tTitle_kr.SetActive(true);
			tdes1_kr.SetActive(true);
			tPass_kr.SetActive(true);

			tTitle_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[206]["text"];
			tdes1_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[207]["text"];
			tPass_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[208]["text"];
		}
		else {
			tTitle.SetActive(true);
			tdes1.SetActive(true);
			tPass.SetActive(true);

			tTitle_kr.SetActive(false);
			tdes1_kr.SetActive(false);
			tPass_kr.SetActive(false);

			tTitle.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[206]["text"];
			tdes1.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[207]["text"];
			tPass.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[208]["text"];
		}
	}

	public void ShowPopUp(int isAssetBundle = 0) {
		// This is stored before the tween guard, so a call made during an animation still changes
		// what the close path does.
		_isAssetBundle = isAssetBundle;
		GlobalVariable.c_gv.bShowPopup = true;

        if (isTween)
        {
			return;
        }

		initText ();

        GlobalVariable.c_gv.isConnetLostPopup = true;

		isTween = true;
		Main.transform.localPosition = new Vector3 (0, 900, -40);
		Switch.SetActive (true);
		
		// The panel starts at local y 900 and eases to 0 over 0.5 s with an overshoot; TweenComp
		// then unlocks closing.
		HOTween.To (Main.transform, 0.5f, new TweenParms ().Prop ("localPosition", new Vector3 (0f, 0f, -40)).Ease (EaseType.EaseOutBack).OnComplete (TweenComp));
	}

	public void TweenComp() {
		isTween = false;
		isCheck = true;
	}
	
	public void ClosePopUp() {
		if (isTween)
			return;
		
		
		isTween = true;
		
		HOTween.To (Main.transform, 0.3f, new TweenParms ().Prop ("localPosition", new Vector3 (0, 900, -40)).Ease (EaseType.EaseInBack).OnComplete(TweenCompClose));
		
	}
	public void TweenCompClose() {
		GlobalVariable.c_gv.bShowPopup = false;
		isTween = false;
		Switch.SetActive(false);
		GlobalVariable.c_gv.isConnetLostPopup = false;
		
		// The asset-bundle flag is one-shot and takes priority over isHack, which is also cleared
		// after use.
		if(_isAssetBundle == 1) {
			_isAssetBundle = 0;
			GameObject.Find("Title").GetComponent<MainTitle>().initButton();
		}		
		else {
			if(isHack) {
				isHack = false;
				GlobalVariable.c_gv.bMoveToMain = true;
				c_scenemanager.instance.MoveToScene("MainScene",1);
			}
			else {
				c_network.setPost(GlobalVariable.c_gv.TempURL,GlobalVariable.c_gv.Temppost, GlobalVariable.c_gv.TempType, GlobalVariable.c_gv.TempbZip);
			}
		}
	}
	
	
	public void RefreshButton(){
		// Clicks are ignored while a request is in flight, so the stored request is not re-sent on
		// top of it.
		if (GlobalVariable.c_gv.isNetworking)
			return;
		
		ClosePopUp ();
	}
}
