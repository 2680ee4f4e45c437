/*
 * Empty MonoBehaviour: its Start, Update and ForceStart methods do no work.
 */
using System.Security.Policy;
using DorteRia.Global;
using UnityEngine;

public class KeyBoxManager : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	public void ForceStart()
	{
	}
}
