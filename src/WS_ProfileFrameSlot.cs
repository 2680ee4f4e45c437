/*
 * Drives one slot in the profile-frame list: SetProfileFrameID spawns the frame's pooled prefab,
 * fills in the description and leaves the apply button's collider off until UnlockProfileFrame.
 * When logged in, the user's photo arrives asynchronously through SetUserPhoto and is placed
 * inside the frame. Apply either shows the no-internet popup or asks ProfileFrameManager to switch
 * frames. The remaining methods switch between the normal, coming-soon and checked looks and pick
 * the _kr or default labels by APP_COUNTY.
 */
using UnityEngine;
using DorteRia.Global;
using PathologicalGames;
using GlobalVariable = DorteRia.Global.GlobalVariable;

public class WS_ProfileFrameSlot : MonoBehaviour {

	public GameObject FrameImage;
	public GameObject Description;
	public GameObject Locked;
	public GameObject Checked;
    public GameObject Selected;
	public GameObject ApplyButton;

	public GameObject ComingSoonText;
	public GameObject ComingSoonText_kr;

    public GameObject ApplyText;
    public GameObject ApplyText_kr;

    public UserPhoto ProfileFrameUserPhoto;
	
	/// <summary>
	/// Photo renderer of the spawned frame; written by SetProfileFrameImage and read by the
	/// SetUserPhoto callback.
	/// </summary>
	private SpriteRenderer _targetPhotoRenderer;

	/// <summary>
	/// Stays -1 until SetProfileFrameID runs; the coming-soon slot keeps it.
	/// </summary>
	public int ProfileFrameID = -1;
	
	// Use this for initialization
	void Start ()
	{
        InitText();
    }

    private void InitText()
    {
        if (GlobalVariable.c_gv.APP_COUNTY == "Kr")
        {
            ApplyText.SetActive(false);
            ApplyText_kr.SetActive(true);
        }
        else
        {
            ApplyText.SetActive(true);
            ApplyText_kr.SetActive(false);
        }
    }
		
	public void SetProfileFrameID(int FrameID)
	{
		ProfileFrameID = FrameID;
		
		SetProfileFrameImage(ProfileFrameID);
		SetDescription(ProfileFrameID);
		
		ApplyButton.GetComponent<BoxCollider>().enabled = false;
	}
	
	private void SetProfileFrameImage(int FrameID)
	{
		string frameName = ProfileFrameManager.instance.GetProfileFrameByFrameID(FrameID);

        // Spawned under FrameImage from the "ProfileFramePool" pool, using the frame name the
        // manager returns for this ID.
        Transform profile_frame = PoolManager.Pools["ProfileFramePool"].Spawn(frameName, FrameImage.transform);
     
        _targetPhotoRenderer = profile_frame.GetComponent<UserPhoto>().UserPhotoSpriteRenderer;
        if (GlobalVariable.c_gv.bLogin == true)
		{	        
            WS_BufferManager.instance.GetImage(GlobalVariable.c_gv.myInfo.uid, SetUserPhoto);
		    _targetPhotoRenderer.transform.localPosition = new Vector3(0, 0, -0.5f);

		}
				
		profile_frame.localPosition = new Vector3(0, 0, 0);
		// Frame and its particles are scaled by the same 1.8 factor.
		profile_frame.localScale = new Vector3(1.8f, 1.8f, 1.0f);
		profile_frame.GetComponent<UserPhoto>().SetParticleScale(1.8f);

		ProfileFrameUserPhoto = profile_frame.GetComponent<UserPhoto>();
	}

	private void SetUserPhoto(Texture2D img2D)
	{
		Sprite pSprite = null;
		if(img2D != null)
		{
            // Discards a photo that arrives after the game state has moved away from the one
            // WS_BufferManager recorded, or after the renderer is gone.
            if (GlobalVariable.c_gv.iGameState != WS_BufferManager.instance.tmpTarget)
            {
                return;
            }

            if (_targetPhotoRenderer == null)
            {
                return;
            }

            // Pivot at the centre, 0.6 pixels per unit.
            pSprite = Sprite.Create(img2D, new Rect(0, 0, img2D.width, img2D.height), new Vector2(0.5f, 0.5f), 0.6f);
            _targetPhotoRenderer.sprite = pSprite;
		}
	}

	private void SetDescription(int FrameID)
	{
		// Precondition: FrameID must be in ProfileFrameList, since Find returns null otherwise.
		ProfileFrame targetFrame = ProfileFrameManager.instance.ProfileFrameList.Find(item => item.ID == FrameID);

		Description.GetComponent<tk2dTextMesh>().text = targetFrame.Description;
	}
	
	public void UnlockProfileFrame()
	{
		ApplyButton.GetComponent<BoxCollider>().enabled = true;
		Locked.SetActive(false);
	}

	public void ClickApplyButton()
	{
        // An offline session or no network reachability blocks the change: the badge book tab
        // closes and a no-internet popup is queued.
        if (GlobalVariable.c_gv.isOfflineLogin || Application.internetReachability == NetworkReachability.NotReachable)
        {
			GameObject.Find("BadgeBookPopUp").GetComponent<WS_BadgeBookPopUp>().CloseTabContents();
            POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
        }
        else
        {
            ProfileFrameManager.instance.SetUserProfileFrameByFrameID(ProfileFrameID);
        }
	}

	public void SetComingSoonLayout()
	{
		FrameImage.SetActive(false);
		Description.SetActive(false);
		Locked.SetActive(false);
		ApplyButton.SetActive(false);

		if(GlobalVariable.c_gv.APP_COUNTY == "Kr"){
			ComingSoonText.SetActive(false);
			ComingSoonText_kr.SetActive(true);
		}else{
			ComingSoonText.SetActive(true);
			ComingSoonText_kr.SetActive(false);
		}
	}

	public void ShowCheckButton()
	{
		Checked.SetActive(true);
        Selected.SetActive(true);
	}

	public void HideCheckButton()
	{
		Checked.SetActive(false);
        Selected.SetActive(false);
	}
}
