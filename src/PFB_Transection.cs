/*
 * Fills one withdraw row from a server record and keeps the record's _id, so the cancel button
 * sends a cancel request for exactly that record.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One withdraw request in Withdraw_Hendler's list. Its cancel button cancels that request.
/// </summary>
public class PFB_Transection : MonoBehaviour
{
    [SerializeField] private Text Txt_Amount, Txt_Status, Txt_Date;
    private string Wid;

    public void SET_TRANSECTION_DATA(JSONObject data)
    {
        // ToString gives JSON text, so string values come back quoted; Trim removes the characters
        // in trim_char_arry from both ends.
        Wid = data.GetField("_id").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        Txt_Amount.text = data.GetField("amount").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        Txt_Status.text = data.GetField("status").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        Txt_Date.text = data.GetField("createdAt").ToString().Trim(Casino_Config.Inst.trim_char_arry);
    }

    public void BTN_CANCEL_REQUEST()
    {
        SocketHandler.Inst.SendData(SocketEventManager.Inst.CANCEL_WITHDRAW_REQUEST(Wid));
    }
}
