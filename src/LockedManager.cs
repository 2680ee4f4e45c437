using UnityEngine;
using DorteRia.Global;

/// <summary>
/// All its methods are empty, and ForceStart does nothing.
/// </summary>
public class LockedManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void ForceStart()
	{

	}
}
