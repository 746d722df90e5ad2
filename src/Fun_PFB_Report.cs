/*
 * Fills one row of the report tables. Each of the three fill methods maps a different JSON shape
 * onto the same Text slots, so what a slot means depends on which method filled it. Most values
 * are shown as trimmed JSON text. The exceptions are a computed difference and a converted time.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Globalization;

public class Fun_PFB_Report : MonoBehaviour
{
    public static Fun_PFB_Report Inst;
    [SerializeField] Text TxtName;
    [SerializeField] Text TxtPlay;
    [SerializeField] Text TxtWin;
    [SerializeField] Text TxtClaim;
    [SerializeField] Text TxtUnClaim;
    [SerializeField] Text TxtEnd;
    [SerializeField] Text TxtCOMM;
    [SerializeField] Text TxtNTP;
    void Start()
    {
        Inst = this;
    }

    public void SET_DATA(JSONObject data)
    {
        TxtName.text = GS.Inst._userData.Name;
        TxtPlay.text = data.GetField("play_amount").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        TxtWin.text = data.GetField("win_amount").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        TxtClaim.text = data.GetField("claim_amount").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        TxtUnClaim.text = data.GetField("unclaim_amount").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        TxtEnd.text = data.GetField("end_amount").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        TxtCOMM.text = data.GetField("commission_amount").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        TxtNTP.text = data.GetField("ntp_amount").ToString().Trim(Casino_Config.Inst.trim_char_arry);
    }
    /// <summary>
    /// For balance records the slots hold sender, receiver, type, opening balance, amount and
    /// bucket, with the creation time in the NTP slot. TxtPlay is left as it was.
    /// </summary>
    public void SET_BALANCE_DATA(JSONObject data)
    {
        TxtName.text = data.GetField("sender").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        TxtWin.text = data.GetField("receiver").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        TxtClaim.text = data.GetField("trnx_type").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        TxtUnClaim.text = data.GetField("opening_bal").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        TxtEnd.text = data.GetField("trnx_amount").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        TxtCOMM.text = data.GetField("total_bucket").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        TxtNTP.text = SetTimeFormet(data.GetField("createdAt").ToString().Trim(Casino_Config.Inst.trim_char_arry));
    }

    /// <summary>
    /// Fills four slots. The third is opening minus closing, so 500 and 320 give 180.
    /// </summary>
    public void SET_GAME_TURNOVER_DATA(JSONObject data)
    {
        TxtName.text = data.GetField("openingBalance").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        TxtWin.text = data.GetField("closingBalance").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        TxtClaim.text = (float.Parse(TxtName.text) - float.Parse(TxtWin.text)).ToString();
        TxtUnClaim.text = data.GetField("date").ToString().Trim(Casino_Config.Inst.trim_char_arry);
    }

    /// <summary>
    /// Uses the same fixed +5:30 conversion and 12-hour format as the history row.
    /// </summary>
    string SetTimeFormet(string time)
    {
        var dateTime = System.DateTime.Parse(time, null, System.Globalization.DateTimeStyles.RoundtripKind);
        var converted_Time = dateTime.Add(new System.TimeSpan(5, 30, 0));//Time zone added
        return converted_Time.ToString("dd/MM/yyyy hh:mm:ss tt", CultureInfo.InvariantCulture);
    }
}
