/*
 * Declares an empty MonoBehaviour component that holds no fields and runs no code.
 */
using DorteRia.Global;
using UnityEngine;

public class CandyRewardPopUp : MonoBehaviour {
}
