/*
 * Holds an Inspector-assigned reference to the balloon's number object.
 */
using UnityEngine;

public class BingoBallon : MonoBehaviour {

    public GameObject BingoBallonNumber;
}
