/*
 * Fills one row of the ticket history and handles its selection. SET_DATA writes the ticket's
 * texts and keeps its JSON for the details page. A click stores the row's ids on Sorat_GameInfo
 * and raises the shared row-selected event. Every enabled row listens to that event, so the
 * clicked row turns green and opens the details while the others turn white.
 */
using UnityEngine;
using UnityEngine.UI;

public class Sorat_PFB_Hist : MonoBehaviour
{
    /// <summary>
    /// Set in Start by every row, so it refers to whichever row started last.
    /// </summary>
    public static Sorat_PFB_Hist Inst;

    [SerializeField] private Text TxtTick_ID, TxtGame_ID, Txt_Played, Txt_Won,
        Txt_End, Txt_Status, Txt_Drow_TIme, Txt_Ticket_Time, TxtResult;

    /// <summary>
    /// Server "_id" of the ticket, copied to Sorat_GameInfo on click.
    /// </summary>
    public string _id;

    private JSONObject DATA;

    private void Start()
    {
        Inst = this;
    }

    //Row Click
    public void ON_ROW_Click()
    {
        Sorat_GameInfo.Inst.SelectedRow_DATA_ID = _id;
        Sorat_GameInfo.Inst.SelectedRow_DATA_TicketID = TxtGame_ID.text;
        Sorat_EventSystem.SELECTED_HISTORY_ROW(TxtGame_ID.text);
    }


    private void OnEnable()
    {
        // Subscribed only while enabled, so hidden or destroyed rows stop reacting to selection.
        Sorat_EventSystem.Game_History_Row_Selected += IM_SELECTED;
    }

    public void OnDisable()
    {
        Sorat_EventSystem.Game_History_Row_Selected -= IM_SELECTED;
    }

    /// <summary>
    /// Compares by ticket id text: the match turns green and opens the details page with this row's
    /// JSON, and every other row turns white.
    /// </summary>
    private void IM_SELECTED(string TickID)
    {
        if (TickID.Equals(TxtGame_ID.text))
        {
            GetComponent<Image>().color = Color.green;
            Sorat_GameInfo.Inst.SET_DetailsPAGE(TxtGame_ID.text, TxtGame_ID.text, Txt_Played.text, TxtResult.text, Txt_Won.text, DATA);
        }
        else
        {
            GetComponent<Image>().color = Color.white;
        }
    }

    private void IM_NOT_SELECTED(string TxtName_data)
    {
        GetComponent<Image>().color = Color.white;
    }

    /// <summary>
    /// index is only the row's shown number. The net column is played minus won; for example, 100
    /// played and 40 won shows 60. Invariant culture lets "12.5" parse whatever the device locale.
    /// </summary>
    public void SET_DATA(JSONObject data, int index)
    {
        DATA = data;

        TxtTick_ID.text = index.ToString();
        TxtGame_ID.text = data.GetField("ticket_id").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        Txt_Played.text = data.GetField("total_bet_amount").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        Txt_Won.text = data.GetField("total_win_amount").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        Txt_End.text = (double.Parse(Txt_Played.text, System.Globalization.CultureInfo.InvariantCulture) - double.Parse(Txt_Won.text, System.Globalization.CultureInfo.InvariantCulture)).ToString();
        int status = int.Parse(data.GetField("status").ToString().Trim(Casino_Config.Inst.trim_char_arry));
        TxtResult.text = data.GetField("result_card").ToString().Trim(Casino_Config.Inst.trim_char_arry);

        Txt_Drow_TIme.text = data.GetField("draw_time").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        Txt_Ticket_Time.text = data.GetField("createdAt").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        _id = data.GetField("_id").ToString().Trim(Casino_Config.Inst.trim_char_arry);

        // Status codes 0 to 4 map to a label; any other value leaves the previous text, which
        // stays visible when a row is refilled.
        switch (status)             // Switch
        {
            case 0:
                Txt_Status.text = "";
                break;

            case 1:
                Txt_Status.text = "Canceled";
                break;

            case 2:
                Txt_Status.text = "Not claim";
                break;

            case 3:
                Txt_Status.text = "Claim";
                break;

            case 4:
                Txt_Status.text = "Loss";
                break;

            default:

                break;
        }
    }
}
