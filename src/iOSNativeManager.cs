/*
 * Keeps a single persistent manager object that receives the device identifier as a string and
 * stores it for the rest of the game.
 */
using UnityEngine;
using DorteRia.Global;
using GlobalVariable = DorteRia.Global.GlobalVariable;

public class iOSNativeManager : MonoBehaviour
{

    private static iOSNativeManager instance = null;

    /// <summary>
    /// This is a lazy lookup: it reuses an instance already in the scene, or otherwise creates a
    /// GameObject carrying a new one.
    /// </summary>
    public static iOSNativeManager Instance
    {
        get {
            if(instance == null) {
                instance = FindObjectOfType(typeof(iOSNativeManager)) as iOSNativeManager;
            }
            if(instance == null) {
                GameObject go = new GameObject("iOSNativeManager");
                instance = go.AddComponent<iOSNativeManager>();
            }
            return instance;
        }
    }

    void Awake()
    {
        // Make the game object this script belongs to persist across different scenes
        DontDestroyOnLoad(gameObject);
    }

    // UUID 가져오기
    public void Native_GetDeviceUUID(string sParam)
    {
        Debug.LogFormat("Native_GetDeviceUUIDTest Message Recieved: {0}", sParam);

        // The value is written to PlayerPrefs under "UUID" only when it differs from Unity's own
        // identifier, but sUnique_id is set either way.
        if (SystemInfo.deviceUniqueIdentifier != sParam)
            PlayerPrefs.SetString("UUID", sParam);

        GlobalVariable.c_gv.sUnique_id = sParam;
        Debug.LogFormat("sys  : {0}", SystemInfo.deviceUniqueIdentifier);
        Debug.LogFormat("param: {0}", sParam);

    }

}
