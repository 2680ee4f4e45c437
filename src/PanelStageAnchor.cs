using UnityEngine;

/// <summary>
/// This component has no behaviour; only its name is used.
/// </summary>
public class PanelStageAnchor : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
