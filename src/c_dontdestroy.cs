using UnityEngine;

/// <summary>
/// The "DontDestroy" root: it and the persistent managers under it live across scenes. When the
/// title scene is loaded again, its fresh copy of the root gives way to the one already alive.
/// </summary>
public class c_dontdestroy : MonoBehaviour
{
	static c_dontdestroy alive;

	void Awake()
	{
		if (alive != null && alive != this)
		{
			Destroy(gameObject);
			return;
		}
		alive = this;
		DontDestroyOnLoad(gameObject);
	}
}
