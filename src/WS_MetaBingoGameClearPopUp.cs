/*
 * Shows a popup that scales in and lists the bingo rewards from MetaGameManager, then, once the
 * player collects, waits for the request to finish before scaling away. ShowPopup picks the
 * localized texts, builds the reward icons under RewardContainer and tweens Main from 0.1 to full
 * scale. CloseTweenComplete removes those icons again, so each open rebuilds them.
 * CollectButtonClicked asks MetaBingoGamePopUp for the collect request and sets isWaiting, which
 * blocks Close until RequestCompleted clears it. While an animation runs, isTween makes ShowPopup
 * and Close ignore calls.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class WS_MetaBingoGameClearPopUp : MonoBehaviour
{
	public GameObject Switch;
	public GameObject Main;
	public GameObject BlackPanel;
	public GameObject RewardContainer;
	public GameObject CongratsText;
	public GameObject CongratsText_kr;
	public GameObject ClearText;
	public GameObject ClearText_kr;
	public GameObject CollectText;
	public GameObject CollectText_kr;

	public WS_MetaBingoGamePopUp MetaBingoGamePopUp;

	/// <summary>
	/// Becomes true only when the open tween finishes and false when the close tween finishes, so
	/// it stays false during either animation.
	/// </summary>
	public bool isOpened;

	/// <summary>
	/// Photo renderer of the most recently spawned frame reward; SetUserPhoto writes the downloaded
	/// image into it.
	/// </summary>
	private SpriteRenderer _targetPhotoRenderer;

	/// <summary>
	/// True from the start of an open or close tween until its completion callback; ShowPopup and
	/// Close return early while it is set.
	/// </summary>
	private bool isTween;
	/// <summary>
	/// Set while a collect request is outstanding; it blocks Close and repeated collect clicks
	/// until RequestCompleted runs.
	/// </summary>
	private bool isWaiting;

	/// <summary>
	/// Shows the Korean text objects when APP_COUNTY is "Kr" and the default ones otherwise,
	/// turning the other set off in both branches.
	/// </summary>
	private void InitText()
	{
		if (DorteRia.Global.GlobalVariable.c_gv.APP_COUNTY == "Kr")
		{
			CongratsText.SetActive(false);
			ClearText.SetActive(false);
			CollectText.SetActive(false);

			CongratsText_kr.SetActive(true);
			ClearText_kr.SetActive(true);
			CollectText_kr.SetActive(true);
		}
		else
		{
			CongratsText.SetActive(true);
			ClearText.SetActive(true);
			CollectText.SetActive(true);

			CongratsText_kr.SetActive(false);
			ClearText_kr.SetActive(false);
			CollectText_kr.SetActive(false);
		}
	}

	private void SetRewards()
	{
		var metaBingoRewards = MetaGameManager.instance.BingoRewards;
		// Icons are spaced 130 local units apart along x, and count advances only for icons
		// actually placed.
		var offsetX = 130;
		var count = 0;
		foreach (var reward in metaBingoRewards)
		{
			var rewardID = reward.Key;
			var rewardAmount = reward.Value;

			// Reward ID 12 is shown as a profile frame from the pool instead; it is skipped when
			// IsUserProfileFrame returns true for its amount, so it takes no slot and does not
			// advance count.
			if (rewardID != 12)
			{
				var rewardObject = Instantiate(RewardManager.instance.GetRewardObjectByRewardID(rewardID));
				rewardObject.SetParent(RewardContainer.transform);
				rewardObject.transform.localScale = new Vector3(2, 2, 2);
				rewardObject.localPosition = new Vector3(offsetX * count, 0, -10);
				rewardObject.Find("Amount").GetComponent<EasyFontTextMesh>().Text = "X" + rewardAmount;
				rewardObject.gameObject.SetActive(true);
				count++;
			}
			else if (rewardID == 12 && !ProfileFrameManager.instance.IsUserProfileFrame(rewardAmount))
			{
				var frameName = ProfileFrameManager.instance.GetProfileFrameByFrameID(rewardAmount);
				var rewardObject = PathologicalGames.PoolManager.Pools["ProfileFramePool"].Spawn(frameName, RewardContainer.transform);

				_targetPhotoRenderer = rewardObject.GetComponent<UserPhoto>().UserPhotoSpriteRenderer;

				// When logged in, the player's own photo is requested asynchronously and lands in
				// _targetPhotoRenderer through SetUserPhoto.
				if (DorteRia.Global.GlobalVariable.c_gv.bLogin)
				{
					WS_BufferManager.instance.GetImage(DorteRia.Global.GlobalVariable.c_gv.myInfo.uid, SetUserPhoto);
					_targetPhotoRenderer.transform.localPosition = new Vector3(0f, 0f, -0.5f);
				}

				rewardObject.transform.localScale = new Vector3(2, 2, 2);
				rewardObject.GetComponent<UserPhoto>().SetParticleScale(2);
				rewardObject.localPosition = new Vector3(offsetX * count, 0, -10);
				rewardObject.gameObject.SetActive(true);
				count++;
			}
		}

		// Shifts the container left by half the row's span to center it: with three icons at 0,
		// 130 and 260, x becomes -(130*2/2) = -130.
		RewardContainer.transform.localPosition = new Vector3(((offsetX * (count - 1))/2)*-1, RewardContainer.transform.localPosition.y, RewardContainer.transform.localPosition.z);
	}

	private void RemoveRewards()
	{
		// Walks the children from last to first because despawning reparents a child to the pool,
		// which would shift later indices in a forward loop.
		for (int i = RewardContainer.transform.childCount - 1; i >= 0; i--)
		{
			Transform children = RewardContainer.transform.GetChild(i);
			// Children whose names start with UserPhoto have their position reset and their 2x
			// scale replaced with 0.9 before going back to ProfileFramePool; every other child is
			// destroyed.
			if (children.transform.name.StartsWith("UserPhoto"))
			{
				children.transform.localPosition = new Vector3(0, 0, 0);
				children.transform.localScale = new Vector3(0.9f, 0.9f, 1);
				PathologicalGames.PoolManager.Pools["ProfileFramePool"].Despawn(children.transform, PathologicalGames.PoolManager.Pools["ProfileFramePool"].transform);
			}
			else
			{
				Destroy(children.gameObject);	
			}
		}
	}

	private void SetUserPhoto(Texture2D img2D)
	{
		Sprite sp = null;
		if (img2D != null) 
		{
			// Drops the image if the game state no longer matches WS_BufferManager.tmpTarget or no
			// frame renderer exists; a null image leaves the current sprite unchanged.
			if (DorteRia.Global.GlobalVariable.c_gv.iGameState != WS_BufferManager.instance.tmpTarget) 
				return;
			if (_targetPhotoRenderer == null)
				return;
			// Uses the whole texture with a centered pivot and 0.6 pixels per unit.
			sp = Sprite.Create(img2D, new Rect(0f, 0f, img2D.width, img2D.height), new Vector2(0.5f, 0.5f), 0.6f);
			_targetPhotoRenderer.sprite = sp;
		}
	}

	public void ShowPopup()
	{
		if (isTween)
			return;

		if (DorteRia.Global.GlobalVariable.c_gv.bEff_on)
		{
			AudioController.StopAll();
			AudioController.Play(SoundCommon.META_BINGO_LOBBY_SUCCESS_POPUP);
			// Started only when effects are on, because StopAll above also stopped the music.
			StartCoroutine(RestartBGM());
		}

		InitText();
		SetRewards();

		isTween = true;
		Main.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		BlackPanel.SetActive(true);
		Switch.SetActive(true);
		HOTween.To(Main.transform, 0.3f, new TweenParms()
				  .Prop("localScale", new Vector3(1, 1, 1))
				  .Ease(EaseType.EaseOutBack)
				  .OnComplete(ShowTweenComplete));
	}

	private void ShowTweenComplete()
	{
		isTween = false;
		isOpened = true;
	}

	/// <summary>
	/// Plays the bingo BGM again three seconds after the success sound starts.
	/// </summary>
	IEnumerator RestartBGM()
	{
		yield return new WaitForSeconds(3f);

		AudioController.Play(SoundCommon.META_BINGO_BGM);
	}

	public void Close()
	{
		if (isTween)
			return;

		if (isWaiting)
			return;

		if (DorteRia.Global.GlobalVariable.c_gv.bEff_on)
		{
			AudioController.Play(SoundCommon.ONPOPUPFADEOUT);
		}
		
		isTween = true;			
		HOTween.To(Main.transform, 0.3f, new TweenParms()
				  .Prop("localScale", new Vector3(0, 0, 0))
				  .Ease(EaseType.EaseInCubic)
				  .OnComplete(CloseTweenComplete));		
	}

	private void CloseTweenComplete()
	{
		RemoveRewards();
		BlackPanel.SetActive(false);
		Switch.SetActive(false);

		isTween = false;
		isOpened = false;
	}

	public void CollectButtonClicked()
	{
		if (isWaiting)
			return;

		// Setting isWaiting makes further clicks and Close calls be ignored until RequestCompleted
		// runs.
		MetaBingoGamePopUp.RequestBingoGame("collect");
		isWaiting = true;
	}

	public void RequestCompleted()
	{
		// Cleared before Close, because Close returns immediately while isWaiting is true.
		isWaiting = false;
		Close();
	}
}
