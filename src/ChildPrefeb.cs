using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class ChildPrefeb : MonoBehaviour
{
    [SerializeField] private Text userName;
    [SerializeField] private Text balance;
    [SerializeField] private Text win;
    [SerializeField] private InputField updateBalance;

    /// <summary>
    /// Reads user_name, chips and updatedAt; the win label shows the formatted updatedAt time.
    /// </summary>
    public void SET_DATA(JSONObject data)
    {
        userName.text = data.GetField("user_name").ToString().Trim(Casino_Config.Inst.trim_char_arry); 
        balance.text = data.GetField("chips").ToString().Trim(Casino_Config.Inst.trim_char_arry); 
        win.text = SetTimeFormet(data.GetField("updatedAt").ToString().Trim(Casino_Config.Inst.trim_char_arry)); 
    }

    private string SetTimeFormet(string time)
    {
        // Parse the time string into a UTC DateTime value
        DateTime parsedTime = DateTime.Parse(time, null, DateTimeStyles.AdjustToUniversal);

        // The time zone offset as a TimeSpan
        TimeSpan timeZoneOffset = new TimeSpan(5, 30, 0);

        // Convert the time to the desired time zone (e.g., UTC+5:30)
        DateTime localTime = parsedTime.Add(timeZoneOffset);

        // Format the time as "dd/MM/yyyy hh:mm:ss tt" (12-hour format with AM/PM indicator)
        return localTime.ToString("dd/MM/yyyy hh:mm:ss tt", CultureInfo.InvariantCulture);
    }

    public void Add_Balance()
    {
        // float.Parse throws on empty or non-numeric input, so nothing is sent then.
        SocketHandler.Inst.SendData(SocketEventManager.Inst.TRANSFER(userName.text, float.Parse(updateBalance.text)));
    }

    public void Minus_Balance()
    {
        SocketHandler.Inst.SendData(SocketEventManager.Inst.DEDUCT_WALLET(userName.text, float.Parse(updateBalance.text)));
    }
}
