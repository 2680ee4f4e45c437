using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using DorteRia.Define;
using GlobalVariable = DorteRia.Global.GlobalVariable;
using DorteRia.Networks;

/// <summary>
/// Gate popup ("UnlockNextPopUp") of the zone after the player's stage: shows the keys friends
/// sent for it and the stars it needs. Enough stars unlock it through the server (reply 22 queues
/// this popup again with the box unlocked); three keys or an unlocked box lead on to the
/// open-new-stage popup; friends can be asked for keys, or a key bought with jewels.
/// </summary>
public class WS_UnlockPopUp : MonoBehaviour
{
	public GameObject Switch;
	public GameObject Main;
	public WSLobby _WSLobby;

	public GameObject key1;
	public GameObject key2;
	public GameObject key3;
	public GameObject tKeyCount;
	public GameObject tStar;
	public GameObject buttonStar;
	public GameObject buttonAsk;
	public GameObject buttonOpen;
	public GameObject buttonBuy;

	private bool isTween = false;
	private int _zone;
	private int _keyCount;
	private int _starRequirement;
	// Jewels for one key; the server's exchange charges the same.
	private const int KeyPrice = 9;

	// zone is levelZone - 1; its box is tBoxInfoObj[zone - 1].
	public void ShowPopup(int zone)
	{
		GlobalVariable.c_gv.bShowPopup = true;
		if (isTween)
			return;

		if (GlobalVariable.c_gv.bEff_on)
			AudioController.Play(SoundCommon.ONPOPUPFADEIN);

		_WSLobby.BlockAlpha.SetActive(true);
		_zone = zone;
		initTBox_re();

		POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_UNLOCK;
		isTween = true;
		Main.transform.localPosition = new Vector3(0f, 900f, -30.4f);
		Switch.SetActive(true);
		HOTween.To(Main.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1.05f, 0.95f, 1f)).Ease(EaseType.EaseOutCirc).Delay(0.3f));
		HOTween.To(Main.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseInCirc).Delay(0.4f));
		HOTween.To(Main.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0f, 0f, -30.4f)).Ease(EaseType.EaseOutBack).OnComplete(TweenComp));
	}

	// Shows the box's keys and stars; also called after c_xml.RefreshTbox (reply 23).
	public void initTBox_re()
	{
		_keyCount = c_xml.GetKeySenderCount(_zone - 1);
		_starRequirement = int.Parse(c_xml.tBoxInfoObj[_zone - 1]["star_requirement"]);
		int stars = GlobalVariable.c_gv.myInfo.star_point;

		key1.SetActive(_keyCount >= 1);
		key2.SetActive(_keyCount >= 2);
		key3.SetActive(_keyCount >= 3);
		tKeyCount.GetComponent<tk2dTextMesh>().text = System.Math.Min(_keyCount, 3) + "/3";
		tStar.GetComponent<tk2dTextMesh>().text = stars + "/" + _starRequirement;

		// A box unlocked by stars (reply 22) opens like one with three keys.
		bool open = _keyCount >= 3 || c_xml.tBoxInfoObj[_zone - 1]["opened"] == "true";
		buttonOpen.SetActive(open);
		buttonStar.SetActive(!open && stars >= _starRequirement);
		buttonAsk.SetActive(!open && stars < _starRequirement);
		buttonBuy.SetActive(!open);
	}

	public void TweenComp()
	{
		isTween = false;
	}

	public void Close()
	{
		if (isTween)
			return;

		if (GlobalVariable.c_gv.bEff_on)
			AudioController.Play(SoundCommon.ONPOPUPFADEOUT);

		isTween = true;
		HOTween.To(Main.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0f, 900f, -30.4f)).Ease(EaseType.EaseInBack).OnComplete(TweenCompClose));
	}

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

	// Three keys or stars: the open-new-stage popup takes over.
	public void OpenButton()
	{
		if (isTween || !buttonOpen.activeSelf)
			return;

		if (GlobalVariable.c_gv.bEff_on)
			AudioController.Play(SoundCommon.ONBUTTONCLICK);

		Close();
		POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_OPENNEWSTAGE);
	}

	// The same request as LB_StageManager.OnClickUnlockButton sends when the stars are enough.
	public void StarUnlockButton()
	{
		if (isTween || GlobalVariable.c_gv.isNetworking || GlobalVariable.c_gv.myInfo.star_point < _starRequirement)
			return;

		if (GlobalVariable.c_gv.bEff_on)
			AudioController.Play(SoundCommon.ONBUTTONCLICK);

		Close();
		var postData = new Dictionary<string, string>();
		postData.Add("tid", (GlobalVariable.c_gv.levelZone - 1).ToString());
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
	}

	// Signed-in players ask friends for keys (this popup reopens after the ask popup); guests sign in.
	public void AskFriendButton()
	{
		if (isTween)
			return;

		if (GlobalVariable.c_gv.bEff_on)
			AudioController.Play(SoundCommon.ONBUTTONCLICK);

		if (GlobalVariable.c_gv.bLogin)
		{
			Close();
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_UNLOCK);
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_ASKFORFLAGS);
		}
		else if (c_facebook.isInit)
		{
			c_facebook.loginToFacebook();
		}
	}

	// One key for jewels, as an exchange with the key as target; a bought key counts as a non-friend
	// sender ("-1"). Too few jewels: this popup reopens after the jewel shop.
	public void BuyKeyButton()
	{
		if (isTween || GlobalVariable.c_gv.isNetworking || !buttonBuy.activeSelf)
			return;

		if (GlobalVariable.c_gv.bEff_on)
			AudioController.Play(SoundCommon.ONBUTTONCLICK);

		if (GlobalVariable.c_gv.myInfo.jewel >= KeyPrice)
		{
			var tPost = new Dictionary<string, string>();
			tPost.Add("target_item", "key");
			tPost.Add("target_id", _zone.ToString());
			tPost.Add("gid", "0");
			tPost.Add("device", "android");
			tPost.Add("userversion", "162");
			if (GlobalVariable.c_gv.bLogin)
			{
				tPost.Add("access_token", c_facebook.s_userAccessToken);
				c_network.setPost(c_url.EXCHANGE, tPost, (int)NETWORK_COMMAND.EXCHANGE_BUY_KEY);
			}
			else
			{
				tPost.Add("unique_id", GlobalVariable.c_gv.sUnique_id);
				tPost.Add("ccid", GlobalVariable.c_gv.sCid);
				if (GlobalVariable.c_gv.isFBLogin)
				{
					tPost.Add("uid", GlobalVariable.c_gv.sGuest_uid);
					c_network.setPost(c_url.EXCHANGE, tPost, (int)NETWORK_COMMAND.EXCHANGE_BUY_KEY);
				}
				else
				{
					c_network.setPost(c_url.EXCHANGE_NF, tPost, (int)NETWORK_COMMAND.EXCHANGE_BUY_KEY);
				}
			}
			c_network.onCompleteKeyEvent -= BuyKeyDelegate;
			c_network.onCompleteKeyEvent += BuyKeyDelegate;
		}
		else
		{
			Close();
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_UNLOCK);
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_JEWLESHOP);
			GlobalVariable.c_gv.Jewel_path = GlobalVariable.c_gv.Jewel_path_key;
		}
	}

	// The key reply shows the jewels left on the top bar; the box gets the bought key and the popup its count.
	private void BuyKeyDelegate()
	{
		c_network.onCompleteKeyEvent -= BuyKeyDelegate;
		var senders = c_xml.keySenderInfoObj[_zone - 1];
		senders[senders.Count] = new Dictionary<string, string> { { "uid", "-1" } };
		initTBox_re();
	}
}
