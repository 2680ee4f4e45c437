using UnityEngine;

/// <summary>
/// Empty marker component; its presence on an object is all it provides.
/// </summary>
public class WorldMap_StartPoint : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
