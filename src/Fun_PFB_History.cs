/*
 * Shows one row of the ticket history list. SET_DATA fills it from a server JSON record, keeps the
 * record, stakes and reward multiplier, and shows the result sprites. Clicking a row stores its
 * ids on Fun_GameInfo and raises a selection event carrying the ticket id. Every enabled row hears
 * it: the matching row turns green and sends its details to Fun_GameInfo, and the others turn
 * white. Handlers are added in OnEnable and removed in OnDisable, so only active rows respond.
 */
using System.Collections.Generic;
using TMPro;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using System.Globalization;

public class Fun_PFB_History : MonoBehaviour
{
    public static Fun_PFB_History Inst;
    [SerializeField] Text TxtTick_ID, TxtGame_ID, Txt_Played, Txt_Won, Txt_End;
    [SerializeField] Text Txt_Status, Txt_Drow_TIme, Txt_Ticket_Time, Txt_Results;
    public string _id;
    [SerializeField] internal CardDetails position;
    [SerializeField] internal List<int> betPosition;
    JSONObject DATA;
    string drawTime;
    [Header("------------------ Result Amimation ----------------------")]
    [SerializeField] private Image resultImage;
    [SerializeField] private List<Sprite> resultSprite;
    [SerializeField] private GameObject doubleDhamakaObject;
    [SerializeField] private Image doubleDhamakaImage1, doubleDhamakaImage2;
    [SerializeField] private List<Sprite> xValueSprite;
    [SerializeField] private Image xValueImage;
    int reward;

    void Start()
    {
        Inst = this;
    }
    /// <summary>
    /// The clicked row is highlighted by its own IM_SELECTED handler when the event comes back with
    /// its id.
    /// </summary>
    public void ON_ROW_Click()
    {
        Fun_GameInfo.Inst.SelectedRow_DATA_ID = _id;
        Fun_GameInfo.Inst.SelectedRow_TicketID = TxtGame_ID.text;
        Fun_EventSystem.SELECTED_HISTORY_ROW(TxtGame_ID.text);
    }

    void OnEnable()
    {
        Fun_EventSystem.Game_History_Row_Selected += IM_SELECTED;
    }

    public void OnDisable()
    {
        Fun_EventSystem.Game_History_Row_Selected -= IM_SELECTED;
    }

    void IM_SELECTED(string TickID)
    {
        if (TickID.Equals(TxtGame_ID.text))
        {
            GetComponent<Image>().color = Color.green;
            Fun_GameInfo.Inst.SET_DetailsPAGE(TxtGame_ID.text, drawTime, Txt_Played.text, Txt_Results.text, Txt_Won.text, DATA, reward);
            // Only tickets that have a result get the per-number popup.
            if (Txt_Results.text != "")
            {
                SetListElements();
                Fun_GameInfo.Inst.SetViewPopupData(betPosition, Txt_Results.text, Txt_Won.text, reward.ToString());
            }
        }
        else
        {
            GetComponent<Image>().color = Color.white;
        }
    }

    /// <summary>
    /// Turns each stored stake back into entered units by integer division by 11, so 33 becomes 3.
    /// betPosition needs at least ten entries.
    /// </summary>
    void SetListElements()
    {
        betPosition[0] = position._0/11;
        betPosition[1] = position._1/11;
        betPosition[2] = position._2/11;
        betPosition[3] = position._3/11;
        betPosition[4] = position._4/11;
        betPosition[5] = position._5/11;
        betPosition[6] = position._6/11;
        betPosition[7] = position._7/11;
        betPosition[8] = position._8/11;
        betPosition[9] = position._9/11;
    }

    void IM_NOT_SELECTED(string TxtName_data)
    {
        GetComponent<Image>().color = Color.white;
    }

    public void SET_DATA(JSONObject data, int index)
    {
        DATA = data;
        TxtTick_ID.text = index.ToString();
        TxtGame_ID.text = data.GetField("ticket_id").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        Txt_Played.text = data.GetField("total_bet_amount").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        Txt_Won.text = data.GetField("total_win_amount").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        // Both values are parsed as the server writes them, with a dot. For example, played 100
        // and won 40 show 60.
        Txt_End.text = (double.Parse(Txt_Played.text, CultureInfo.InvariantCulture) - double.Parse(Txt_Won.text, CultureInfo.InvariantCulture)).ToString();
        // The status code chooses the label in the switch at the end. A code outside 0–4 leaves
        // the previous label.
        int _status = int.Parse(data.GetField("status").ToString().Trim(Casino_Config.Inst.trim_char_arry));
        Txt_Results.text = data.GetField("result_card").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        Txt_Drow_TIme.text = SetTimeFormet(data.GetField("draw_time").ToString().Trim(Casino_Config.Inst.trim_char_arry));
        Txt_Ticket_Time.text = SetTimeFormet(data.GetField("createdAt").ToString().Trim(Casino_Config.Inst.trim_char_arry));
        _id = data.GetField("_id").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        drawTime = data.GetField("draw_time_formatted").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        // The reward value chooses how the result is shown: 0 shows one sprite, 2 shows one sprite
        // plus the first multiplier sprite, and 3 shows two results.
        reward = int.Parse(data.GetField("x_reward_amount").ToString().Trim(Casino_Config.Inst.trim_char_arry));
        // The same record is read a second time as PBet only to get card_details.
        var _data = JsonConvert.DeserializeObject<PBet>(data.ToString());
        position = _data.card_details;
        // An empty result means the draw has not happened, so no image is shown. A result's digits
        // index resultSprite directly.
        if(Txt_Results.text != "")
        {
            if (reward == 0)
            {
               
                resultImage.sprite = resultSprite[int.Parse(Txt_Results.text)];
                resultImage.gameObject.SetActive(true);
            }
            else if (reward == 2)
            {
                resultImage.sprite = resultSprite[int.Parse(Txt_Results.text)];
                resultImage.gameObject.SetActive(true);
                xValueImage.sprite = xValueSprite[0];
                xValueImage.gameObject.SetActive(true);
            }
            else if (reward == 3)
            {
                // A double result such as "4-7" shows sprites 4 and 7 with the second multiplier
                // sprite.
                string[] FinalRes = Txt_Results.text.Split('-');
                int resultOne = int.Parse(FinalRes[0]);
                int resultTwo = int.Parse(FinalRes[1]);
                doubleDhamakaImage1.sprite = resultSprite[resultOne];
                doubleDhamakaImage2.sprite = resultSprite[resultTwo];
                doubleDhamakaObject.gameObject.SetActive(true);
                xValueImage.sprite = xValueSprite[1];
                xValueImage.gameObject.SetActive(true);
            }
        }
        switch (_status)
        {
            case 0: Txt_Status.text = ""; break;
            case 1: Txt_Status.text = "Canceled"; break;
            case 2: Txt_Status.text = "Not claim"; break;
            case 3: Txt_Status.text = "Claim"; break;
            case 4: Txt_Status.text = "Loss"; break;
        }
    }

    /// <summary>
    /// Parses the timestamp with its kind kept, adds a fixed 5 h 30 min, and prints a 12-hour time
    /// with AM/PM. An input hour of 18:00 prints as 11:30:00 PM.
    /// </summary>
    string SetTimeFormet(string time)
    {
        var dateTime = System.DateTime.Parse(time, null, System.Globalization.DateTimeStyles.RoundtripKind);
        var converted_Time = dateTime.Add(new System.TimeSpan(5, 30, 0));//Time zone added
        return converted_Time.ToString("dd/MM/yyyy hh:mm:ss tt", CultureInfo.InvariantCulture);
    }
}
