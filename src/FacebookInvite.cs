/*
 * Shows the invite button only for logged-in users. On click it asks the Facebook wrapper to
 * invite friends, unless offline or without network.
 */
using UnityEngine;

public class FacebookInvite : MonoBehaviour {

	public GameObject FacebookInviteButton;
	// Use this for initialization
	void Start () {
		SetFacebookInviteButtonState();
	}

	void SetFacebookInviteButtonState() {
		FacebookInviteButton.SetActive(DorteRia.Global.GlobalVariable.c_gv.bLogin ? true : false);
	}

	public void FacebookInviteButtonClicked() {

		// An offline login or no network queues the no-internet popup and skips the invite.
		if(DorteRia.Global.GlobalVariable.c_gv.isOfflineLogin || Application.internetReachability == NetworkReachability.NotReachable) {
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
			return;
		}

		DorteRia.Networks.c_facebook.InviteNonUserFriendsAppRequest();
	}
}
