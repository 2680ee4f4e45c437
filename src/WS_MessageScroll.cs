using UnityEngine;
using System.Collections.Generic;
using DorteRia.Networks;

/// <summary>
/// Message-center list: one row per message of c_xml.MCObj (from the login reply), showing who
/// sent it and what it is, rebuilt each time the message center opens.
/// </summary>
public class WS_MessageScroll : MonoBehaviour
{
	public GameObject Content;
	public tk2dUIScrollableArea Panel_Scroll;
	public tk2dTextMesh Prefab_Message_slot;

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
			Dictionary<string, string> msg = c_xml.MCObj[i];
			tk2dTextMesh row = Instantiate(Prefab_Message_slot) as tk2dTextMesh;
			row.transform.parent = Content.transform;
			// z of -1 puts the row in front of the scroll panel background.
			row.transform.localPosition = new Vector3(0f, -i * RowHeight, -1f);
			row.transform.localScale = new Vector3(1, 1, 1);
			row.text = msg.GetValueOrDefault("fb_name", "") + " - " + msg.GetValueOrDefault("type", "");
			row.gameObject.SetActive(true);
			MessageList.Add(row.gameObject);
		}
		Panel_Scroll.ContentLength = count * RowHeight;
	}
}
