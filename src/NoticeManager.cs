/*
 * Keeps the list of notices received from the server, downloads each notice's title image, and
 * stores the player's choice to hide notices for the rest of the day. SetNoticeItemList rebuilds
 * the list and starts one HTTP request per item. ImageDownloaded fills that item's texture and
 * raises ImageDownloadFinished with its index. The instance property finds an existing component
 * or creates one under the DontDestroy object.
 */
using System;
using System.Collections.Generic;
using BestHTTP;
using DorteRia.Data;
using UnityEngine;

public class NoticeManager : MonoBehaviour
{
    private static NoticeManager _instance;
    
	public static NoticeManager instance
	{
		get
		{
			// Lazily resolves the singleton: a component already in the scene is reused, and a new
			// one is made only when none is found. That path needs a GameObject named DontDestroy,
			// or reading transform from the null Find result throws.
			if (_instance == null)
			{
				_instance = GameObject.FindObjectOfType<NoticeManager>();
				//If _instance is still null.... -> not exist
				if(_instance == null)
				{
					GameObject go = new GameObject ("NoticeManager");

					Transform dontDestroyTransform = GameObject.Find ("DontDestroy").transform;

					go.transform.SetParent (dontDestroyTransform);
					
					_instance = go.AddComponent<NoticeManager>();
				}
			}

			return _instance;
		}
	}
	
    public List<NoticeItem> NoticeItemList = new List<NoticeItem>();

    public System.Action<int> ImageDownloadFinished;
    public bool IsNoticePopupOpened = false;

    public void SetNoticeItemList(Dictionary<int, Dictionary<string, string>> NoticeItemDictionary)
    {
        NoticeItemList.Clear();

        if (NoticeItemDictionary != null)
        {
            if (NoticeItemDictionary.Count > 0)
            {
                // Reads keys 0 through Count-1, so the dictionary must be keyed by consecutive
                // indexes from zero. Fields whose key is missing keep their defaults, except Link,
                // which becomes empty.
                for(int i = 0; i < NoticeItemDictionary.Count; i++)
                {
                    NoticeItem item = new NoticeItem();
                    if (NoticeItemDictionary[i].ContainsKey("seq"))
                    {
                        item.Index = int.Parse(NoticeItemDictionary[i]["seq"]);
                    }
                    if (NoticeItemDictionary[i].ContainsKey("title_img"))
                    {
                        item.Url = NoticeItemDictionary[i]["title_img"];
                    }
                    if (NoticeItemDictionary[i].ContainsKey("description"))
                    {
                        item.Description = NoticeItemDictionary[i]["description"];
                    }
                    if (NoticeItemDictionary[i].ContainsKey("notice_type"))
                    {
                        item.Type = int.Parse(NoticeItemDictionary[i]["notice_type"]);
                    }
                    if (NoticeItemDictionary[i].ContainsKey("lines"))
                    {
                        item.Lines = int.Parse(NoticeItemDictionary[i]["lines"]);
                    }
                    if (NoticeItemDictionary[i].ContainsKey("link_url"))
                    {
                        item.Link = NoticeItemDictionary[i]["link_url"];
                    }
                    else
                    {
                        item.Link = string.Empty;
                    }

                    // Image stays null until its download succeeds, so readers must handle items
                    // that have no texture yet.
                    item.Image = null;
                    NoticeItemList.Add(item);
                }
            }
        }

        // Runs even when the input was null or empty, in which case the list is empty and no
        // requests are sent.
        DownloadImages();
    }

    private void DownloadImages()
    {
        for(int i = 0; i < NoticeItemList.Count; i++)
        {
            // Tag carries the item's list index so the shared callback can tell which notice a
            // response belongs to.
            HTTPRequest request = new HTTPRequest(new Uri(NoticeItemList[i].Url), ImageDownloaded);
            request.Tag = i;
            request.Send();
        }
    }

    void ImageDownloaded(HTTPRequest req, HTTPResponse resp) 
    {
        int Status = 0;
        // A finished request with a successful response keeps Status at 0; a failed response,
        // error, abort or either timeout sets -1 and logs a distinct code.
        switch (req.State)
        {
            case HTTPRequestStates.Finished:
                if (resp.IsSuccess)
                {
                    Status = 0;
                }
                else { Status = -1; Debug.Log("Error0"); }

                break;
            case HTTPRequestStates.Error:
                Debug.Log("Error1");
                Status = -1;
                break;
            case HTTPRequestStates.Aborted:
                Debug.Log("Error2");
                Status = -1;
                break;
            case HTTPRequestStates.ConnectionTimedOut:
                Debug.Log("Error3");
                Status = -1;
                break;
            case HTTPRequestStates.TimedOut:
                Debug.Log("Error4");
                Status = -1;
                break;
        }

        if (Status == 0)
        {
            var tag = req.Tag;
            int index = (int)tag;
            // Converts the response body into a texture for the item at the tagged index, then
            // notifies any listener with that index.
            NoticeItemList[index].Image = resp.DataAsTexture2D;

            if (ImageDownloadFinished != null)
            {
                ImageDownloadFinished(index);
            }
        }
        else
        {
            Debug.Log("Error Occurs");
        }


    }

    /// <summary>
    /// Acts as a toggle of what the popup shows; the date is stored only when switching on, so the
    /// check later compares against the day it was set, and a tick left from an earlier day switches on.
    /// </summary>
    public void SetDontShowNoticeToday()
    {
        if(!IsDontShowNoticeTodayChecked())
        {
            c_data.SetDontShowNoticeToday(1);
            c_data.SetLastNoticeTime(DateTime.Now);
        }
        else
        {
            c_data.SetDontShowNoticeToday(0);
        }
    }

    public bool IsDontShowNoticeTodayChecked()
    {
        bool res = false;

        // Returns true only when the stored flag is nonzero and the saved time's date equals
        // DateTime.Today; otherwise it returns false.
        if(c_data.GetDontShowNoticeToday() == 0)
        {
            res = false;
        }
        else
        {
            if(c_data.GetLastNoticeTime().Date == DateTime.Today.Date)
            {
                res = true;
            }
            else
            {
                res = false;
            }
        }

        return res;
    }

    public bool IsUpdateNoticeExisted()
    {
        // True when any notice has Type 1; false for an empty list.
        return NoticeItemList.Exists(notice => notice.Type == 1);
    }
}
