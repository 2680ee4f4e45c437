using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DorteRia.Define;
using DorteRia.Networks;
using GlobalVariable = DorteRia.Global.GlobalVariable;

/// <summary>
/// Message-center list: one row (WS_Message_slot) per message of c_xml.MCObj, from the login reply and,
/// once a row's message is answered, from the server again (MC_RELOAD); rebuilt each time the message
/// center opens.
/// </summary>
public class WS_MessageScroll : MonoBehaviour
{
	public GameObject Content;
	public tk2dUIScrollableArea Panel_Scroll;
	public GameObject Prefab_Message_slot;

	private List<GameObject> MessageList = new List<GameObject>();
	private const float RowHeight = 110f;

	public void SetFriendsList()
	{
		for (int i = 0; i < MessageList.Count; i++)
			Destroy(MessageList[i]);
		MessageList.Clear();

		int count = c_xml.MCObj == null ? 0 : c_xml.MCObj.Count;
		for (int i = 0; i < count; i++)
		{
			GameObject row = Instantiate(Prefab_Message_slot);
			row.transform.parent = Content.transform;
			// z of -1 puts the row in front of the scroll panel background.
			row.transform.localPosition = new Vector3(0f, -i * RowHeight, -1f);
			row.transform.localScale = new Vector3(1, 1, 1);
			row.GetComponent<WS_Message_slot>().SetData(c_xml.MCObj[i], this);
			row.SetActive(true);
			MessageList.Add(row);
		}
		Panel_Scroll.ContentLength = count * RowHeight;
	}

	// A row's answer came back: the list is asked for again, and shown when it arrives (reply 27).
	public void Reload()
	{
		StartCoroutine(PostReload());
	}

	IEnumerator PostReload()
	{
		// The answer's reply is still being handled; the next request waits for it to finish.
		yield return new WaitWhile(() => GlobalVariable.c_gv.isNetworking);
		c_network.onCompleteMessageEvent += Reloaded;
		var post = new Dictionary<string, string> { { "access_token", c_facebook.s_userAccessToken } };
		c_network.setPost(c_url.MC_RELOAD, post, 27, false);
	}

	void Reloaded()
	{
		c_network.onCompleteMessageEvent -= Reloaded;
		SetFriendsList();
	}
}
