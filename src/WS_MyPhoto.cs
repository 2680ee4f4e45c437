/*
 * Shows the logged-in user's photo: SetPhoto reparents Main under a target and asks
 * WS_BufferManager for the image, and the SetImg callback turns the texture into a tk2d sprite
 * that replaces the MyImg placeholder; MoveNextLevel slides Main to another object.
 */
using UnityEngine;
using DorteRia.Global;
using GlobalVariable = DorteRia.Global.GlobalVariable;

public class WS_MyPhoto : MonoBehaviour
{
	public GameObject MyImg;
	public GameObject Main;

	public void SetPhoto(GameObject _target)
	{
		if(GlobalVariable.c_gv.bLogin == true)
		{
			Main.transform.parent = _target.transform;

			WS_BufferManager.instance.GetImage(GlobalVariable.c_gv.myInfo.uid, SetImg);
		}
		else
		{
			
		}


	}

	public void MoveNextLevel(GameObject _Target)
	{
		Holoville.HOTween.HOTween.To(Main.transform,0.5f
		                             ,new Holoville.HOTween.TweenParms().Prop("position", _Target.transform.position)
		                             .Ease(Holoville.HOTween.EaseType.Linear));
	}
	
	void SetImg(Texture2D img2D)
	{
		if(img2D != null)
		{
			img2D.anisoLevel = 0;
			img2D.wrapMode = TextureWrapMode.Clamp;

			tk2dSpriteCollectionSize scs = tk2dSpriteCollectionSize.ForTk2dCamera();
		
			Rect rt = new Rect(0.0f, 0.0f, (float)img2D.width, (float)img2D.height);
			// Anchor is in pixels at the texture centre, e.g. a 100x80 image gives (50, 40).
			Vector2 anchor = new Vector2(rt.width / 2.0f, rt.height / 2.0f);

			GameObject _c = tk2dSprite.CreateFromTexture(img2D, scs,
			                                            rt, anchor);

			_c.GetComponent<tk2dSprite>().Collection.transform.parent = this.gameObject.transform;
			_c.transform.parent = this.gameObject.transform;
			
			// The new sprite takes the placeholder's spot, slightly shrunk.
			_c.transform.localPosition = MyImg.transform.localPosition;
			_c.transform.localScale = new Vector3(0.92f,0.92f,0.92f);
			
			_c.layer = LayerMask.NameToLayer("Picture");
			MyImg.SetActive(false);
		}
		else
		{
			// A null texture creates no sprite and shows the placeholder instead.
			MyImg.SetActive(true);
		}
	}

	void Start () {}
	void Update () {}



}
