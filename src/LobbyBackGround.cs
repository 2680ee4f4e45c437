/*
 * Logs a message and loads LobbyScene when Click_Back is invoked.
 */
using UnityEngine;

public class LobbyBackGround : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	public void Click_Back()
	{
		Debug.Log("Click_LevelBall");
		Application.LoadLevel("LobbyScene");
	}
}
