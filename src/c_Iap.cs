/*
 * Serializable holder for a single Payload string, so Unity can store it.
 */
using UnityEngine;

[System.Serializable]
public class c_Iap {

    public string Payload;


}
