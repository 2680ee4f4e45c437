// Stand-in for the CM_main cross-promotion banner client: no banner server; Initialize gives blank icons.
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

	public Texture2D CM_LageIconIcon;
	public Texture2D CM_SmallIcon;
	public string TargetAppUrl = "";

	public void Initialize()
	{
		CM_LageIconIcon = new Texture2D(2, 2);
		CM_SmallIcon = new Texture2D(2, 2);
	}
}
