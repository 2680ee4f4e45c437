/*
 * Builds the scrolling list of profile-frame slots from ProfileFrameManager.ProfileFrameList and
 * keeps it in step with the manager's events. Start subscribes to the unlock, reorder and
 * tab-state events, then PlaceProfileFrameItems spawns one slot per frame plus a trailing
 * coming-soon slot and sets the scroll length. OnReorderContents puts the user's current frame at
 * the top and stacks the rest 132 units apart. The other handlers unlock one slot or toggle every
 * slot's particles.
 */
using UnityEngine;
using System.Collections.Generic;
using DorteRia.Global;

public class WS_ProfileFrameScroll : MonoBehaviour {

	public GameObject Content;
	public tk2dUIScrollableArea Panel_Scroll;
	public tk2dUILayoutContainerSizer ContentsContainer;

	public GameObject SlotPrefab;

	private List<GameObject> ProfileFrameItemList = new List<GameObject>();

	public WS_BadgeBookPopUp _WS_BadgeBookPopUp;

    private tk2dCamera _mainCamera;
    /// <summary>
    /// Set once Start subscribes, so OnDestroy only unsubscribes handlers that were added.
    /// </summary>
    private bool IsEventAttatched;
    
	// Use this for initialization
	void Start () {
		ProfileFrameManager.instance.ProfileFrameUnlocked += OnProfileFrameUnlocked;
		ProfileFrameManager.instance.ReorderContents += OnReorderContents;
		ProfileFrameManager.instance.ChangeTabState += OnChangeTabState;
        IsEventAttatched = true;

        _mainCamera = Camera.main.transform.GetComponent<tk2dCamera>();

		Debug.Log("Profile Setting");
		
		PlaceProfileFrameItems();
	}

	void OnDestroy()
	{
        if (IsEventAttatched == true)
        {
            ProfileFrameManager.instance.ProfileFrameUnlocked -= OnProfileFrameUnlocked;
            ProfileFrameManager.instance.ReorderContents -= OnReorderContents;
            ProfileFrameManager.instance.ChangeTabState -= OnChangeTabState;
        }
	}

	void PlaceProfileFrameItems()
	{
		int itemCount = ProfileFrameManager.instance.ProfileFrameList.Count;
		for(int i = 0; i < itemCount; i++)
		{
			ProfileFrame profile_frame = ProfileFrameManager.instance.ProfileFrameList[i];

			GameObject slot_item = (GameObject)GameObject.Instantiate(SlotPrefab);
			slot_item.transform.SetParent(Content.transform);
			// Slots follow list order; owned frames are unlocked at creation, and the rest stay
			// locked until OnProfileFrameUnlocked.
			slot_item.GetComponent<WS_ProfileFrameSlot>().SetProfileFrameID(profile_frame.ID);
            if(ProfileFrameManager.instance.IsUserProfileFrame(profile_frame.ID))
            {
                slot_item.GetComponent<WS_ProfileFrameSlot>().UnlockProfileFrame();
            }

			ProfileFrameItemList.Add(slot_item);
		}

		OnReorderContents();


		GameObject coming_soon = (GameObject)GameObject.Instantiate(SlotPrefab);
		coming_soon.transform.SetParent(Content.transform);
		// List slots occupy y = 0 down to -132 * (count - 1), so this one sits just below the last
		// of them.
		coming_soon.transform.localPosition = new Vector3(0, -132 * (itemCount), 0);
		coming_soon.GetComponent<WS_ProfileFrameSlot>().SetComingSoonLayout();
		
		// Content length is count * 132 plus an offset picked by an exact match of the camera's
		// width/height ratio; an unmatched ratio uses +5.
		float result = _mainCamera.ScreenExtents.width / _mainCamera.ScreenExtents.height;

        if (result.Equals(0.5625f)) //16:9
        {
            Panel_Scroll.ContentLength = (itemCount * 132f) - 110;
        }
        else if (result.Equals(0.5622189f)) //854 : 480 16:9
        {
            Panel_Scroll.ContentLength = (itemCount * 132f) - 110;
        }
        else if (result.Equals(0.5633803f))
        {
            Panel_Scroll.ContentLength = (itemCount * 132f) - 80;
        }
        else if (result.Equals(0.6666667f))
        {
            Panel_Scroll.ContentLength = (itemCount * 132f) + 75;
        }
        else
        {
            Panel_Scroll.ContentLength = (itemCount * 132f) + 5;
        }
	}

	/// <summary>
	/// Example: with three slots and the second being the user's frame, it goes to y = 0 and the
	/// first and third to -132 and -264. If no slot matches, y = 0 stays empty.
	/// </summary>
	public void OnReorderContents()
	{
		int nextItemPos = 1;
		for(int i = 0; i < ProfileFrameItemList.Count; i++)
		{
			WS_ProfileFrameSlot profile_frame_slot = ProfileFrameItemList[i].GetComponent<WS_ProfileFrameSlot>();

			if(ProfileFrameManager.instance.GetUserProfileFrameID() == profile_frame_slot.ProfileFrameID)
			{
				ProfileFrameItemList[i].transform.localPosition = new Vector3(0, 0, 0);
				profile_frame_slot.ShowCheckButton();
			}
			else
			{
				ProfileFrameItemList[i].transform.localPosition = new Vector3(0, -132 * (nextItemPos), 0);
				profile_frame_slot.HideCheckButton();
				nextItemPos++;
			}
		}

	}

	private void OnProfileFrameUnlocked(int FrameID)
	{
		for(int i = 0; i < ProfileFrameItemList.Count; i++)
		{
			if(ProfileFrameItemList[i].GetComponent<WS_ProfileFrameSlot>().ProfileFrameID == FrameID)
			{
				ProfileFrameItemList[i].GetComponent<WS_ProfileFrameSlot>().UnlockProfileFrame();
				break;
			}
		}
	}

	private void OnChangeTabState(bool IsShown)
	{
		for(int i = 0; i < ProfileFrameItemList.Count; i++)
		{
			// Reaches list slots only; the coming-soon slot is not in ProfileFrameItemList.
			ProfileFrameItemList[i].GetComponent<WS_ProfileFrameSlot>().ProfileFrameUserPhoto.ParticleOnOff(IsShown);
		}
	}
}
