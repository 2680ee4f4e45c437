/*
 * Shows a one-time privacy-policy consent popup and records the player's agreement in PlayerPrefs.
 * CheckGDPR stores the callback, store market and app version, then either closes at once when
 * consent is already recorded or starts a coroutine. The coroutine looks up the player's country
 * over HTTP. For listed countries, or when the lookup fails, it asks a consent server whether to
 * show the popup; elsewhere it stores consent silently. The OK button stays disabled until the
 * accept toggle is on, and every exit ends in CloseWindow, which runs the callback and destroys
 * this object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;



namespace Dorteria.GDPR
{
    public class PopupDorteriaGDPR : MonoBehaviour
    {
        /// <summary>
        /// Backing field for Instance. It is filled lazily on first access.
        /// </summary>
        private static PopupDorteriaGDPR _instance;

        [Header("Input your game info")]
        [Tooltip("Input your game id (게임이름을 특정하는 것을 약어로 직접 정하시면 됩니다. 예)스윗로드=SR")]
        public string ProjectID = "None";

        [Tooltip("Input your game Privacy Policy link URL")]
        public string URLOutLinkForPP = "http://policy.example/pp.html";

        [Tooltip("게임에서 쓰이는 폰트가 있다면 넣어도 되고 안넣어도 됩니다.")]
        public Font CustomFont;

        [Header("Object link")]
        [Space(10)]
        public GameObject ObjView;
        public Text TextDesc1;
        public Text TextDesc2;

        public Text TextOutLinkPP;

        public Toggle ToggleAccept;

        public GameObject ObjButtonOKEnabled;
        public GameObject ObjButtonOKDisabled;

        /// <summary>
        /// Matched against the lookup's countryCode with List.Contains, an exact, case-sensitive
        /// string comparison.
        /// </summary>
        readonly List<string> listEUCountryCode = new List<string>{
        "BE", // Belgium
        "BG", // Bulgaria
        "CZ", // Czech Republic
        "DK", // Denmark
        "DE", // Germany
        "EE", // Estonia
        "IE", // Ireland
        "GR", // Greece
        "ES", // Spain
        "FR", // France
        "HR", // Croatia
        "IT", // Italy
        "CY", // Cyprus
        "LV", // Latvia
        "LT", // Lithuania
        "LU", // Luxembourg
        "HU", // Hungary
        "MT", // Malta
        "NL", // Netherlands
        "AT", // Austria
        "PL", // Poland
        "PT", // Portugal
        "RO", // Romania
        "SI", // Slovenia
        "SK", // Slovakia
        "FI", // Finland
        "SE", // Sweden
        "GB", // United Kingdom
        "IS", // Iceland
        "LI", // Liechtenstein
        "NO", // Norway
        "CH", // Switzerland
        "EL",
        "UK"};

        /// <summary>
        /// Stays empty when the location lookup fails. It is sent with both the OPEN and AGREE
        /// events.
        /// </summary>
        string countryCode = string.Empty;
        string sAppVersion = string.Empty;
        string sStoreMarket = string.Empty;

        /// <summary>
        /// PlayerPrefs key whose default 0 means no consent is recorded. It is set to 1 after OK is
        /// pressed or when the country is outside the list.
        /// </summary>
        readonly string SavePPKey = "PPAgree";
        /// <summary>
        /// Replaced on every CheckGDPR call, so only the latest caller is notified on close.
        /// </summary>
        Action callbackAfterClose;
        public static PopupDorteriaGDPR Instance
        {
            get
            {
                if (_instance == null)
                {
                    // Prefers an instance already in a loaded scene. Only if none exists does it
                    // build a hidden object that is not saved with the scene.
                    _instance = FindObjectOfType(typeof(PopupDorteriaGDPR)) as PopupDorteriaGDPR;
                    if (_instance == null)
                    {
                        GameObject g = new GameObject();
                        g.hideFlags = HideFlags.HideAndDontSave;
                        _instance = g.AddComponent<PopupDorteriaGDPR>();
                    }
                }
                return _instance;
            }
        }
        void Awake()
        {
            // Keeps the object alive across scene loads, so the lookup coroutine and an open popup
            // survive a scene change.
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// Both optional strings are kept for the analytics events and passed on to the server
        /// request. If the flag is already nonzero, CloseWindow runs synchronously here, so the
        /// callback fires before this method returns.
        /// </summary>
        public void CheckGDPR(bool firstUser, string storeMarket = null, string appVersion = null, Action callback = null)
        {
            int status = PlayerPrefs.GetInt(SavePPKey, 0);
            callbackAfterClose = callback;
            sAppVersion = appVersion;
            sStoreMarket = storeMarket;

            if (status == 0)
            {
                StartCoroutine(waitGetLocation(firstUser, storeMarket, appVersion));
            }
            else
            {
                CloseWindow();
            }
        }

        void Start()
        {
            // Keeps the view hidden until the coroutine decides to show it.
            ObjView.SetActive(false);
        }

        IEnumerator waitGetLocation(bool firstUser, string storeMarket, string appVersion)
        {
            bool countyEU = false;

            WWW www = new WWW("https://pro.ip-api.com/json/?fields=49155&key=YOUR_IP_API_KEY");
            yield return www;

            // A failed, unfinished or unreadable location lookup counts as EU, so the server is still asked
            // whether to show the popup.
            if (!www.isDone || !string.IsNullOrEmpty(www.error))
            {
                countyEU = true;
                Debug.Log(www.error);
            }
            else
            {
                LocationData data = null;
                try
                {
                    data = JsonUtility.FromJson<LocationData>(www.text);
                }
                catch (Exception e)
                {
                    countyEU = true;
                    Debug.Log(e.Message);
                }
                if (data != null)
                {
                    countryCode = data.countryCode;
                    Debug.Log("CountryCode = " + data.countryCode);
                    if (this.listEUCountryCode.Contains(data.countryCode))
                    {
                        countyEU = true;
                    }
                }
            }
            www.Dispose();


            // Countries in the list take the server path. Any other country stores consent
            // immediately.
            if (countyEU)
            {
  
                bool showPopup = false;
                WWWForm form = new WWWForm();
                // The device identifier is always posted. Store market and app version are added
                // only when non-empty.
                form.AddField("deviceID", SystemInfo.deviceUniqueIdentifier); 
                if(string.IsNullOrEmpty(storeMarket) == false){
                    form.AddField("storeMarket", storeMarket);
                }

                if(string.IsNullOrEmpty(appVersion) == false){
                    form.AddField("appVersion", appVersion);
                }

                // The setting GDPR_SERVER_URL, when set, replaces the consent server's address.
                WWW wwwGameServer = new WWW(System.Environment.GetEnvironmentVariable("GDPR_SERVER_URL") ?? "https://common.example/common/gdpr_info", form);
                yield return wwwGameServer;

                // An empty, failed or unreadable server reply also closes without storing consent.
                if (wwwGameServer != null && string.IsNullOrEmpty(wwwGameServer.error) && !string.IsNullOrEmpty(wwwGameServer.text))
                {
                    GDPRStatus data = null;
                    bool parsed = true;
                    try
                    {
                        data = JsonUtility.FromJson<GDPRStatus>(wwwGameServer.text);
                    }
                    catch (Exception e)
                    {
                        parsed = false;
                        Debug.Log(e.Message);
                    }
                    // A parsed reply that is null or has status 2 shows the popup to everyone,
                    // while status 1 shows it only when firstUser is true. For example, status 1
                    // with firstUser false closes without storing the flag, so the next CheckGDPR
                    // call asks the server again. Any other status, or a parse failure, also
                    // closes without storing the flag.
                    if (parsed && (data == null || data.status == 2))
                    {
                        showPopup = true;
                    }
                    else if (parsed && data.status == 1)
                    {
                        if (firstUser)
                            showPopup = true;
                    }

                    if (showPopup)
                    {
                        DorteRia.Networks.c_facebook.SendGDPREvent("COUNTRY_CODE", countryCode, "STORE_MARKET", sStoreMarket, "APP_VERSION", sAppVersion, "STEP", "OPEN");

                        ObjView.SetActive(true);

                        // Server-supplied texts replace the default descriptions only when they
                        // are non-empty.
                        if (data != null && string.IsNullOrEmpty(data.text_1) == false)
                        {
                            TextDesc1.text = data.text_1;
                        }

                        if (data != null && string.IsNullOrEmpty(data.text_2) == false)
                        {
                            TextDesc2.text = data.text_2;
                        }

                        TextOutLinkPP.text = URLOutLinkForPP;

                        // Forces the disabled OK button until the accept toggle turns it on.
                        SetButtonOKInteracable(false);

                        if (CustomFont)
                        {
                            // GetComponentsInChildren without arguments returns only active Text
                            // components, and ObjView was activated just above.
                            Text[] texts = GetComponentsInChildren<Text>();
                            foreach (var label in texts)
                            {
                                label.font = CustomFont;
                            }
                        }
                        // Leaves the popup open without calling CloseWindow. The callback is
                        // deferred until OnPressOK.
                        yield break;
                    }
                }
                wwwGameServer.Dispose();
            }
            else
            {
                // Stored without asking the player, so later CheckGDPR calls close immediately.
                PlayerPrefs.SetInt(SavePPKey, 1);
            }
            // Reached when no popup was shown, whether consent was stored or not.
            CloseWindow();
        }

        private void SetButtonOKInteracable(bool isOn)
        {
            // The enabled and disabled OK objects are toggled as opposites, so exactly one is
            // active.
            ObjButtonOKEnabled.SetActive(isOn);
            ObjButtonOKDisabled.SetActive(!isOn);
        }

        public void OnPressOutLinkPP()
        {
            Application.OpenURL(URLOutLinkForPP);
        }

        public void OnPressAccept()
        {
            // Lets a tap on the accept label flip the toggle. The new value is then forwarded so
            // the OK buttons follow it.
            ToggleAccept.isOn = !ToggleAccept.isOn;

            OnToggleValueChagned(ToggleAccept.isOn);
        }

        public void OnToggleValueChagned(bool isOn)
        {
            SetButtonOKInteracable(isOn);
        }


        public void OnPressOK()
        {
            // Storing the flag before closing means the next CheckGDPR takes the immediate-close
            // path.
            PlayerPrefs.SetInt(SavePPKey, 1);
            DorteRia.Networks.c_facebook.SendGDPREvent("COUNTRY_CODE", countryCode, "STORE_MARKET", sStoreMarket, "APP_VERSION", sAppVersion, "STEP", "AGREE");
            CloseWindow();
        }

        void CloseWindow()
        {
            if (callbackAfterClose != null)
            {
                // Runs before Destroy, so the callback still sees this object alive.
                callbackAfterClose();
            }
            // Destroys the whole GameObject. The next Instance access finds another instance or
            // builds a new one.
            Destroy(gameObject);
        }
    }
}
