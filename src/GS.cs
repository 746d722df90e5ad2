using UnityEngine;

/// <summary>
/// Global state kept on the persistent object: the logged-in user, the game being played and the
/// addresses read from the server config. Inst is set in Awake, so other scripts use it from Start.
/// </summary>
public class GS : MonoBehaviour
{
    public static GS Inst;

    internal UserData _userData = new UserData();
    public Sprite popupBg;

    internal bool Rejoin;
    internal string LastScene_name = "";
    public bool Print_V = true;
    public bool Last_10Sec_Bet;
    internal string PrintDrawTime = "";

    internal string loginUrl, loginVersion;
    internal string homeUrl, homeVersion;
    internal string yantraUrl, yantraVersion;
    internal string soratUrl, soratVersion;

    /// <summary>
    /// The game now played, as SocketEventReceiver stores it: "FunTarget" for the 3D game, "Sorat"
    /// for Sorat.
    /// </summary>
    internal string GetCurrentScene
    {
        get { return LastScene_name; }
    }

    private void Awake()
    {
        Inst = this;
    }

    public void iTwin_Open(GameObject obj)
    {
        iTween.ScaleTo(obj, iTween.Hash("x", 1f, "y", 1f, "z", 1f, "time", 0.3f, "easetype", iTween.EaseType.easeOutExpo));
    }

    public void iTwin_Close(GameObject obj, float time)
    {
        iTween.ScaleTo(obj, iTween.Hash("x", 0f, "y", 0f, "z", 0f, "time", time, "easetype", iTween.EaseType.easeOutExpo));
    }
}
