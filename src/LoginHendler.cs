/*
 * Fills the user name saved from the last login and starts the HTTP config check when the socket
 * is closed. On login it stores the credentials in GS and sends them over the socket.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The login screen: user name and password, the user name filled from the last login.
/// </summary>
public class LoginHendler : MonoBehaviour
{
    public InputField Input_UserName, Input_Password;

    void Start()
    {
        Input_UserName.text = PlayerPrefs.GetString("username", "");
        // Only the Close state starts the check; None, the state before any Create, does not.
        if (SocketHandler.Inst._socketState == SocketState.Close)
        {
            Casino_Config.Inst.StartCoroutine(Casino_Config.Inst.CheckHTTPCall());
        }
    }

    public void BTN_Login()
    {
        // If either field is empty, a popup is shown and nothing is sent.
        if (Input_UserName.text == "" || Input_Password.text == "")
        {
            CommenMSG.Inst.MSG("LOGIN", "Please enter user name and password.!");
            return;
        }

        GS.Inst._userData.UID = Input_UserName.text;
        GS.Inst._userData.UPASS = Input_Password.text;
        PreeLoader.Inst.Show();
        SocketHandler.Inst.SendData(SocketEventManager.Inst.AppLunchDetails(Input_UserName.text, Input_Password.text));
    }
}
