/*
 * Gets small profile pictures by uid, using a file cache in persistentDataPath with a remote
 * download as fallback. GetImage chooses the source: a cached file over 100 bytes is loaded by the
 * LoadTexture2D coroutine, and anything else goes to SendRequest. SendRequest saves the downloaded
 * bytes under the same uid path, so later calls read the cache. A cached image larger than 50
 * pixels in either dimension is deleted and fetched again. The callback runs only on success.
 */
using BestHTTP;
using System.Collections;
using System.IO;
using UnityEngine;
public class WS_BufferManager : MonoBehaviour
{
    public delegate void ResponseImgDelegate(Texture2D img);
    public int tmpTarget;
    ResponseImgDelegate _ResponseImgDelegate;

    static WS_BufferManager _instance;
    /// <summary>
    /// Lazy singleton: first it finds an existing component, otherwise it creates one under the
    /// object named "DontDestroy", which must already exist.
    /// </summary>
    public static WS_BufferManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<WS_BufferManager>();
                if (_instance == null)
                {
                    GameObject singleton = new GameObject("WS_BufferManager");
                    Transform dontDestory = GameObject.Find("DontDestroy").transform;
                    singleton.transform.SetParent(dontDestory);
                    _instance = singleton.AddComponent<WS_BufferManager>();
                }
            }
            return _instance;
        }
    }
    IEnumerator LoadTexture2D(string uid, string path, ResponseImgDelegate _mResponseImgDelegate)
    {
        WWW www = new WWW("file:///" + path);
        yield return www;
        // If the read fails or the file is empty, the callback is never called.
        if (www.error == null && 0 < www.bytes.Length)
        {
            Texture2D texture2D = www.textureNonReadable;
            if (texture2D == null)
            {
                _mResponseImgDelegate(www.textureNonReadable);
            }
            else
            {
                if (texture2D.width > 50 || texture2D.height > 50)
                {
                    File.Delete(path);
                    // The file has just been deleted, so GetImage now falls through to SendRequest
                    // and downloads a fresh 50x50 picture.
                    GetImage(uid, _mResponseImgDelegate);
                }
                else
                {
                    _mResponseImgDelegate(texture2D);
                }
            }
        }
    }
    public void GetImage(string uid, ResponseImgDelegate _mResponseImgDelegate)
    {
        var path = Application.persistentDataPath + "/" + uid;
        // tmpTarget records game state 2 or 3; in any other state it keeps its earlier value.
        if (DorteRia.Global.GlobalVariable.c_gv.iGameState == 2)
            tmpTarget = 2;
        if (DorteRia.Global.GlobalVariable.c_gv.iGameState == 3)
            tmpTarget = 3;



        FileInfo fInfo = new FileInfo(path);
        if (fInfo.Exists && fInfo.Length > 100)
        {
            StartCoroutine(LoadTexture2D(uid, path, _mResponseImgDelegate));
        }
        else
        {
            SendRequest(uid, _mResponseImgDelegate);
        }

    }
    /// <summary>
    /// Builds a sprite over the whole texture with a centered pivot and replaces the caller's
    /// reference with it.
    /// </summary>
    public static void SetImage(ref Sprite image, Texture2D texture)
    {
        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        image = sprite;
    }
    public static void SetImage(ref Sprite image, byte[] textureData)
    {
        if (null != image && null != textureData)
        {
            // The 0x0 size is temporary, since LoadImage resizes the texture to the decoded image.
            Texture2D texture = new Texture2D(0, 0, TextureFormat.ARGB32, false);
            texture.LoadImage(textureData);
            SetImage(ref image, texture);
        }
    }
    public static void SendRequest(string uid, ResponseImgDelegate _mResponseImgDelegate)
    {
        var path = "https://graph.facebook.com/" + uid + "/picture?width=50&height=50";

        HTTPRequest request = new HTTPRequest(new System.Uri(path), HTTPMethods.Get, (req, res) =>
        {
            if (res.IsSuccess)
            {
                // FileMode.Create overwrites any existing cache file for this uid, including one
                // GetImage rejected as too small.
                using (BinaryWriter writer = new BinaryWriter(new FileStream(Application.persistentDataPath + "/" + uid, FileMode.Create)))
                {
                    writer.Write(res.Data);
                    writer.Flush();
                }

                _mResponseImgDelegate(res.DataAsTexture2D);
            }

        });

        request.Send();
    }
}
