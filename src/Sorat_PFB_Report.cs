/*
 * Fills one report row's eight Text labels from a JSON object, each value converted to a string
 * and stripped at both ends of the characters in Casino_Config.Inst.trim_char_arry.
 */
using UnityEngine;
using UnityEngine.UI;

public class Sorat_PFB_Report : MonoBehaviour
{
    public static Sorat_PFB_Report Inst;

    [SerializeField] Text TxtName, TxtPlay, TxtWin, TxtClaim, TxtUnClaim, TxtEnd, TxtCOMM, TxtNTP;

    /// <summary>
    /// Inst is overwritten on every Start, so it points at whichever row started last.
    /// </summary>
    void Start()
    {
        Inst = this;
    }

    /// <summary>
    /// Values are shown exactly as trimmed, with no number parsing or formatting, so whatever text
    /// the data holds appears unchanged.
    /// </summary>
    public void SET_DATA(JSONObject data)
    {
        TxtName.text = data.GetField("user_name").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        TxtPlay.text = data.GetField("play_amount").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        TxtWin.text = data.GetField("win_amount").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        TxtClaim.text = data.GetField("claim_amount").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        TxtUnClaim.text = data.GetField("unclaim_amount").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        TxtEnd.text = data.GetField("end_amount").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        TxtCOMM.text = data.GetField("commission_amount").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        TxtNTP.text = data.GetField("ntp_amount").ToString().Trim(Casino_Config.Inst.trim_char_arry);

    }
}
