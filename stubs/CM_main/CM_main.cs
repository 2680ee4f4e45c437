// Stand-in for the CM_main cross-promotion banner client: no banner server; a banner (name and target
// address) is on offer only when a test's own call or the player's GAME_BANNER setting sets one, and Initialize takes it up.
using UnityEngine;

public class CM_main : MonoBehaviour
{
	static CM_main _instance;

	// The scene's "CallBannerInfo" object carries it.
	public static CM_main instance
	{
		get
		{
			if (_instance == null) _instance = FindObjectOfType<CM_main>();
			return _instance;
		}
	}

	public static string OfferedBanner, OfferedUrl;

	public Texture2D CM_LageIconIcon;
	public Texture2D CM_SmallIcon;
	public string TargetAppUrl = "";

	public void Initialize()
	{
		if (OfferedBanner == null) return;
		CM_LageIconIcon = new Texture2D(2, 2) { name = OfferedBanner };
		CM_SmallIcon = new Texture2D(2, 2) { name = OfferedBanner + "_small" };
		TargetAppUrl = OfferedUrl;
	}
}
