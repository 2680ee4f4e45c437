/*
 * Lazily resolved singleton that toggles two loading objects and a loading illustration. When no
 * instance is in the scene, it creates one and parents it under the object that carries
 * c_dontdestroy.
 */
using UnityEngine;

public class Loading : MonoBehaviour
{
    private static Loading _instance;

    public GameObject _Loading;
    public GameObject _Loading_k;

    public SpriteRenderer _loadingIllust;

    public SpriteRenderer _loadingICharacter;

    public static Loading instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(Loading)) as Loading;

                if (_instance == null)
                {
                    GameObject go = new GameObject("Loading");
                    _instance = go.AddComponent<Loading>();

                    Transform persistDataParent = FindObjectOfType<c_dontdestroy>().transform;
                    go.transform.SetParent(persistDataParent);
                }
            }

            return _instance;
        }
    }

    void Start()
    {
        // Both loading objects start hidden until setObject or setObject_K turns one on.
        _Loading.SetActive(false);
        _Loading_k.SetActive(false);
    }

    public void setObject(bool isB)
    {
        _Loading.SetActive(isB);
    }

    public void setObject_K(bool isB)
    {
        _Loading_k.SetActive(isB);
    }

    public void ShowLoadingImage()
    {
        // activeInHierarchy is also false when a parent is inactive; in that case the
        // illustration's own active flag is still set.
        if (_loadingIllust.gameObject.activeInHierarchy == true)
            return;

        _loadingIllust.gameObject.SetActive(true);
    }

    public void HideLoadingImage()
    {
        _loadingIllust.color = Color.white;
        _loadingICharacter.color = Color.white;
        DisableLoadingImage();
    }

    /// <summary>
    /// Only the illustration's object is deactivated; the character renderer just has its colour
    /// reset to opaque white.
    /// </summary>
    public void DisableLoadingImage()
    {
        _loadingIllust.gameObject.SetActive(false);
        _loadingIllust.color = Color.white;
        _loadingICharacter.color = Color.white;
    }
}
