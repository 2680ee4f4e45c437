/*
 * Holds one notice's index, image, description, line count, type, URL and link fields.
 */
using UnityEngine;
using System;
using DorteRia.Networks;
using DorteRia.Global;
using DorteRia.Define;

public class NoticeItem
{
	public int Index = 0;
	public string Url;
	public Texture2D Image = null;
	public string Description;
	public int Lines = 0;
	public int Type = 0;
	public string Link;
}
