/*
 * Fetches server configuration at startup and decides whether the game may proceed. Awake picks a
 * base URL and connection mode, then Start launches CheckHTTPCall, which waits for connectivity,
 * requests the chooseServer endpoint and copies window URLs and versions into GS.Inst. The
 * response then leads to a maintenance countdown that reruns the check when it expires, an update
 * popup when versions differ, or creation of the socket connection. Popups are shown and hidden by
 * scaling between one and zero.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Casino_Config : MonoBehaviour
{
    public static Casino_Config Inst;
    [SerializeField] internal ServerType _serverType;
    [SerializeField] private ConnectionType _connectionType;
    internal ServerConfig _serverConfig;

    [SerializeField] private GameObject maintenancePopup;
    [SerializeField] private GameObject versionUpDatePopup;
    [SerializeField] private Image maintenanceBg;
    [SerializeField] private Image versionUpDateBg;
    [SerializeField] private Text maintenanceTxt;
    [SerializeField] private Text versionUpDateTxt;
    [SerializeField] private Button maintenanceBtn;
    [SerializeField] private Button versionUpDateBtn;
    /// <summary>
    /// True while the maintenance countdown runs; StartTimer loops on it and clears it at expiry.
    /// </summary>
    private bool isUnderMaintence = false;
    /// <summary>
    /// Either "WebSocket" or "ChooseServer"; only "ChooseServer" lets CheckHTTPCall make its
    /// request.
    /// </summary>
    private string connectionTyp = "";
    internal string BaseURL = "";
    internal string S3URL = "";
    [SerializeField] internal string SocketServerURL = "";
    internal char[] trim_char_arry = { '"' };

    /// <summary>
    /// Indexed by the integer value of _serverType, so that enum must map to 0 or 1 or Awake
    /// throws.
    /// </summary>
    internal string[] allServer = new string []{"http://203.0.113.5:3140/", "http://203.0.113.5:3150/"};

  private void Awake()
    {
        Inst = this;
        BaseURL = allServer[(int)_serverType];
        // An environment variable, when set and non-empty, overrides the server chosen in the
        // inspector.
        if (!string.IsNullOrEmpty(System.Environment.GetEnvironmentVariable("CASINO_BASE_URL")))
            BaseURL = System.Environment.GetEnvironmentVariable("CASINO_BASE_URL");
        if (_connectionType.Equals(ConnectionType.WebSocket))
        {
            connectionTyp = "WebSocket";
        }
        else
        {
            connectionTyp = "ChooseServer";
            
        }
    }

    private void Start()
    {
        maintenanceBg.sprite= versionUpDateBg.sprite = GS.Inst.popupBg;
        _serverConfig = new ServerConfig();
        StartCoroutine(CheckHTTPCall());   
    }

    internal IEnumerator CheckHTTPCall()
    {
        while (true)
        {
            // Polls every tenth of a real-time second until a connection is reported, unaffected
            // by time scale.
            if (!NetworkCheck.IsInternetConnection())
            {
                yield return new WaitForSecondsRealtime(0.1f);
                continue;
            }

            // In WebSocket mode the coroutine ends here without contacting the server.
            if (!connectionTyp.Equals("ChooseServer"))
                yield break;

            string urlString;

            if (Application.platform == RuntimePlatform.Android)
            {
                urlString = BaseURL + "chooseServer?det=android";
            }
            else
            {
                urlString = BaseURL + "chooseServer?det=android";
            }
            Debug.Log("bas url_____" + urlString);

            WWW www = new WWW(urlString);
            yield return www;
            // Every branch under a successful response ends the coroutine; only a request error
            // reaches the one-second retry below, and a missing field or unparsable value throws
            // and ends it.
            if (www.error == null)
            {
                JSONObject wwwDATA = new JSONObject(www.text);
                Debug.Log("config ___data_____" + wwwDATA);
                // Trimming strips the quotes JSONObject keeps around string values, so a quoted
                // true becomes parseable by bool.Parse.
                bool isMaintenance = bool.Parse(wwwDATA.GetField("Maintenance").GetField("MM").ToString().Trim(trim_char_arry));
                string appVersion = wwwDATA.GetField("gameVersions").GetField("new_version").ToString().Trim(trim_char_arry);
                Debug.Log("config ___isMaintenance_____" + isMaintenance.ToString());
                GS.Inst.loginUrl = wwwDATA.GetField("Window").GetField("loginUrl").ToString().Trim(trim_char_arry);
                GS.Inst.loginVersion = wwwDATA.GetField("Window").GetField("loginVersion").ToString().Trim(trim_char_arry);

                GS.Inst.homeUrl = wwwDATA.GetField("Window").GetField("HomeUrl").ToString().Trim(trim_char_arry);
                GS.Inst.homeVersion = wwwDATA.GetField("Window").GetField("HomeVersion").ToString().Trim(trim_char_arry);

                GS.Inst.yantraUrl = wwwDATA.GetField("Window").GetField("YantraiwindowUrl").ToString().Trim(trim_char_arry);
                GS.Inst.yantraVersion = wwwDATA.GetField("Window").GetField("YantrawindowVersion").ToString().Trim(trim_char_arry);

                GS.Inst.soratUrl = wwwDATA.GetField("Window").GetField("SoratUrl").ToString().Trim(trim_char_arry);
                GS.Inst.soratVersion = wwwDATA.GetField("Window").GetField("SoratVersion").ToString().Trim(trim_char_arry);

                if (isMaintenance)
                {
                    maintenanceBtn.onClick.RemoveAllListeners();
                    maintenanceBtn.onClick.AddListener(() => { Application.Quit(); });
                    // Not trimmed, so dtdiff must arrive as a bare JSON number; StartTimer counts
                    // it down as seconds.
                    float time = float.Parse(wwwDATA.GetField("Maintenance").GetField("dtdiff").ToString());
                    isUnderMaintence = true;
                    StartCoroutine(StartTimer(time));
                    maintenancePopup.transform.localScale = Vector3.one;
                    yield break;
                }
                else if (appVersion != Application.version)
                {
                    versionUpDateTxt.text = wwwDATA.GetField("gameVersions").GetField("ver_msg").ToString().Trim(trim_char_arry);
                    string excUrl = wwwDATA.GetField("gameVersions").GetField("exe_url").ToString().Trim(trim_char_arry);
                    versionUpDateBtn.onClick.RemoveAllListeners();
                    versionUpDateBtn.onClick.AddListener(()=> { Application.OpenURL(excUrl); });
                    versionUpDateBtn.onClick.AddListener(() =>{ versionUpDatePopup.transform.localScale = Vector3.zero; });
                    versionUpDatePopup.transform.localScale = Vector3.one;
                    yield break;
                }
                else
                {
                    string HOST = wwwDATA.GetField("SOCKET_URL").GetField("host").ToString().Trim('"');
                    string PORT = wwwDATA.GetField("SOCKET_URL").GetField("port").ToString().Trim('"');

                    BaseURL = wwwDATA.GetField("config").GetField("BASE_URL").ToString().Trim('"');
                    SocketServerURL = "ws://" + HOST + ":" + PORT + "/socket.io/?EIO=4&transport=websocket";
                    Debug.Log("URL :" + SocketServerURL); 
                    SocketHandler.Inst.Create(); 
                    yield break;
                }
            }
            yield return new WaitForSecondsRealtime(1f);
        }
    }

    IEnumerator StartTimer(float time)
    {
        while (isUnderMaintence)
        {
            // Counts down by scaled frame time, so a zero time scale also halts the countdown.
            time -= Time.deltaTime;
            maintenanceTxt.text = "Currently, The Game Is Under Maintenance. You Can Access It Again In " + ConvertSecondsToTime(time);
            // On expiry the popup hides and a fresh CheckHTTPCall asks the server again; the loop
            // exits on its next check.
            if (time < 0)
            {
                isUnderMaintence = false;
                StartCoroutine(CheckHTTPCall());
                maintenancePopup.transform.localScale = Vector3.zero;
            }
            yield return null;
        }
    }

    string ConvertSecondsToTime(float seconds)
    {
        // For 3725.5 seconds, hours floor to 1, the 125.5 seconds left floor to 2 minutes, and
        // 3725.5 % 60 leaves 5.5, giving 01:02:05.50.
        int hours = Mathf.FloorToInt(seconds / 3600F);
        int minutes = Mathf.FloorToInt((seconds % 3600) / 60F);
        float remainingSeconds = seconds % 60F;

        return string.Format("{0:D2}:{1:D2}:{2:00.00}", hours, minutes, remainingSeconds);
    }
}
