using UnityEngine;
using System.Collections.Generic;
using DorteRia.Define;
using DorteRia.Networks;
using GlobalVariable = DorteRia.Global.GlobalVariable;

/// <summary>
/// Message-center row: who sent what, and its button. A gift (a life or a booster) is accepted; a
/// friend's ask for a life, moves or a key is answered by sending it. The row goes when the list
/// comes back from the server after the reply.
/// </summary>
public class WS_Message_slot : MonoBehaviour
{
	private Dictionary<string, string> _msg;
	private WS_MessageScroll _scroll;

	// The row whose request is out, so that only it reacts to the shared completion event, and the
	// type of that request (24 accept, 26 answer), whose reply alone is the row's own.
	private static WS_Message_slot sending;
	private int replyType;

	public void SetData(Dictionary<string, string> msg, WS_MessageScroll scroll)
	{
		_msg = msg;
		_scroll = scroll;
		GetComponent<tk2dTextMesh>().text = msg.GetValueOrDefault("fb_name", "") + " - " + msg.GetValueOrDefault("type", "");
	}

	public void Click()
	{
		string type = _msg.GetValueOrDefault("type", "");
		string url = type == "life_send" || type == "booster_send" ? c_url.ACCEPT_GIFT : type == "life_request" ? c_url.ITEM_SEND
			: type == "booster_request" ? c_url.BOOSTER_SEND : type == "key_request" ? c_url.KEY_SEND : null;
		if (url == null || GlobalVariable.c_gv.isNetworking)
			return;

		if (GlobalVariable.c_gv.bEff_on)
			AudioController.Play(SoundCommon.ONBUTTONCLICK);

		var post = new Dictionary<string, string> { { "access_token", c_facebook.s_userAccessToken }, { "fid", _msg["uid"] }, { "type", type } };
		replyType = url == c_url.ACCEPT_GIFT ? 24 : 26;
		sending = this;
		c_network.onCompleteMessageEvent += Done;
		c_network.setPost(url, post, replyType, false);
	}

	// The event also fires for the invite's (25) and the list's (27) replies; c_network's TempType is
	// the type of the request last sent, so a reply of another type passes the row by.
	void Done()
	{
		if (GlobalVariable.c_gv.TempType != replyType)
			return;
		c_network.onCompleteMessageEvent -= Done;
		if (sending != this)
			return;
		sending = null;

		// An accepted life goes to the hearts at once, when the server gave it.
		if (_msg["type"] == "life_send" && c_xml.MCSuccess)
			HeartManager.instance.AddHeart();
		_scroll.Reload();
	}
}
