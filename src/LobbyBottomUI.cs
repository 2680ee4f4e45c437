/*
 * Empty MonoBehaviour whose Start and Update callbacks do no work.
 */
using UnityEngine;

public class LobbyBottomUI : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
