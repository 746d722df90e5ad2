/*
 * Drives an info screen with three server-backed lists (game history, game report and balance
 * logs), a separate daily turnover list, a details popup and a bet view popup. Button handlers
 * send a request through SocketHandler, switch the tab visuals and clear the old rows. Each
 * *_DATA_SET method takes a JSON reply, stops the loader and rebuilds the rows from a prefab under
 * the object named "Game_InfoContent" or "Game_TurnoverContent". OpenedHistory and OpenBalance
 * record the active tab and decide which request CLICL_VIEW and CLICK_REFRESH send.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class Fun_GameInfo : MonoBehaviour
{
    public static Fun_GameInfo Inst;
    [SerializeField] private Text TxtFrom_CAL;
    [SerializeField] private Text Txt_To_CAL;

    [SerializeField] private Image BG_GAMEHISTORY;
    [SerializeField] private Image BG_GAMEREPORT;
    [SerializeField] private Image BG_BALANCELOGS;

    [SerializeField] private Sprite Select_HISTORY_REPORT_IMG;
    [SerializeField] private Sprite UN_Select_HISTORY_REPORT_IMG;
    [SerializeField] private GameObject PFB_GAME_HIST;
    [SerializeField] private GameObject PFB_GAME_REPORT;
    [SerializeField] private GameObject PFB_BALANCE_LOG;
    [SerializeField] private GameObject PFB_GAME_TURNOVER;
    [SerializeField] internal GameObject GAME_TURNOVER_SCREEN;
    /// <summary>
    /// Rows of the history, report and balance lists; Destroyee_junk destroys them and empties this
    /// list.
    /// </summary>
    private List<GameObject> JunkList = new List<GameObject>();
    /// <summary>
    /// Turnover rows are kept apart so the turnover list and the info lists can be cleared
    /// independently.
    /// </summary>
    private List<GameObject> JunkTList = new List<GameObject>();
    public string SelectedRow_DATA_ID;
    /// <summary>
    /// Sent by CLICL_SINGLE_CLAIM and CLICK_CENCEL_BET; it is not assigned anywhere in this class.
    /// </summary>
    public string SelectedRow_TicketID;

    /// <summary>
    /// Together with OpenBalance this encodes the tab: history is (true, false), report is (false,
    /// false) and balance is (false, true).
    /// </summary>
    private bool OpenedHistory;
    private bool OpenBalance;
    [SerializeField] private Button BtnViewBets;
    [SerializeField] private Text Txt_TicketID_Details;
    [SerializeField] private Text Txt_GameID_Details;
    [SerializeField] private Text Txt_PlaayedAmount_Details;
    [SerializeField] private Text Txt_Won_Details;
    [SerializeField] private Text Txt_Result_Details;
    [SerializeField] private GameObject BTN_ALLCLAIM;
    [SerializeField] private GameObject BTN_DETAILS;
    [SerializeField] private GameObject BTN_CLAIM;
    [SerializeField] private GameObject BTN_REPRINT;
    [SerializeField] private GameObject BTN_CENCEL;
    [SerializeField] private GameObject CalendarObj;
    /// <summary>
    /// Row JSON last passed to SET_DetailsPAGE; CLICL_REPRINT deserializes it.
    /// </summary>
    JSONObject RePrintData;
    JSONObject RePrint_ReportData;
    [SerializeField] private ScrollRect Scroll_HistAndReport;
    [SerializeField] private RectTransform Scroll_Content;
    [SerializeField] private Image bg;
    [SerializeField] private Image bg_DailyTurnover;
    [SerializeField] private GameObject DailyTurnoverBtn;

    [SerializeField]
    internal List<int> betPosition;
    [Header(" ---------- view Object Popup -----------")]
    [SerializeField]
    internal GameObject viewObject;
    [SerializeField]
    internal GameObject FullDetailsBox;
    
    

    [SerializeField] private List<YantraViewPrefeb> yantraViewPrefebs;
    /// <summary>
    /// Indexed by result numbers and by slot index, so it needs an entry for every index that can
    /// arrive.
    /// </summary>
    [SerializeField] private List<string> yantraNameList;

    void Start()
    {
        Inst = this;

        DateTime dateTime = DateTime.Now;
        // Both date fields start at today's date in day/month/year form without zero padding.
        TxtFrom_CAL.text = Txt_To_CAL.text = dateTime.ToString("d/M/yyyy");
        bg.sprite = GS.Inst.popupBg;
        bg_DailyTurnover.sprite = GS.Inst.popupBg;
        DailyTurnoverBtn.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Passing true hides the detail buttons by scaling them to zero, and false restores them. The
    /// claim and reprint buttons change only when isNewUiYantra is false. Scaling leaves the
    /// objects active.
    /// </summary>
    private void BUTON_HIDE(bool action)
    {
        if (!action)
        {
            BTN_DETAILS.transform.localScale = Vector3.one;
            if (!YantraGM.Instance.isNewUiYantra)
            {
                BTN_CLAIM.transform.localScale = Vector3.one;
                BTN_REPRINT.transform.localScale = Vector3.one;
            }
        }
        else
        {
            BTN_DETAILS.transform.localScale = Vector3.zero;
            if (!YantraGM.Instance.isNewUiYantra)
            {
                BTN_CLAIM.transform.localScale = Vector3.zero;
                BTN_REPRINT.transform.localScale = Vector3.zero;
            }

        }
    }

    public void GAME_HISTORY_DATA_SET(JSONObject data)
    {
        // Scrolling stays off while the rows are rebuilt; Scroll_START moves the content back and
        // turns it on again.
        Scroll_HistAndReport.enabled = false;
        // Must run before the loop, because Destroyee_junk also empties the row-selection events
        // and would otherwise drop anything the new rows register.
        Destroyee_junk();
        PreeLoader.Inst.Stop_Loader();
        // An empty "game_lists" array leaves the list empty with the loader stopped. Row numbers
        // passed to SET_DATA start at 1.
        for (int i = 0; i < data.GetField("game_lists").Count; i++)
        {
            GameObject G_hisT = Instantiate(PFB_GAME_HIST, GameObject.Find("Game_InfoContent").transform);
            JunkList.Add(G_hisT);
            G_hisT.GetComponent<Fun_PFB_History>().SET_DATA(data.GetField("game_lists")[i], i + 1);
            // Clicks the first row in code so that a row is already selected when the list
            // appears.
            if (i.Equals(0))
            {
                G_hisT.GetComponent<Fun_PFB_History>().ON_ROW_Click();
            }
        }

        Scroll_START();
    }
    
    public void GAME_REPORT_DATA_SET(JSONObject data)
    {
        Scroll_HistAndReport.enabled = false;
        Destroyee_junk();
        PreeLoader.Inst.Stop_Loader();
        for (int i = 0; i < data.GetField("game_lists").Count; i++)
        {
            GameObject G_hisT = Instantiate(PFB_GAME_REPORT, GameObject.Find("Game_InfoContent").transform);
            JunkList.Add(G_hisT);
            G_hisT.GetComponent<Fun_PFB_Report>().SET_DATA(data.GetField("game_lists")[i]);
            if (i.Equals(0))
            {
                // Only the first report row is kept.
                RePrint_ReportData = data.GetField("game_lists")[i];
            }
        }

        Scroll_START();
    }

    public void BALANCE_LOGS_DATA_SET(JSONObject data)
    {
        Scroll_HistAndReport.enabled = false;
        Destroyee_junk();
        PreeLoader.Inst.Stop_Loader();
        for (int i = 0; i < data.GetField("lists").Count; i++)
        {
            GameObject G_balance = Instantiate(PFB_BALANCE_LOG, GameObject.Find("Game_InfoContent").transform);
            JunkList.Add(G_balance);
            // Balance rows reuse the Fun_PFB_Report component and read the "lists" key instead of
            // "game_lists".
            G_balance.GetComponent<Fun_PFB_Report>().SET_BALANCE_DATA(data.GetField("lists")[i]);
        }

        Scroll_START();
    }
    
    public void GAME_TURNOVER_DATA_SET(JSONObject data)
    {
        // The turnover list does not toggle scrolling or clear the row events; it only replaces
        // its own rows.
        Destroyee_junkT();
        PreeLoader.Inst.Stop_Loader();
        for (int i = 0; i < data.GetField("game_lists").Count; i++)
        {
            GameObject G_hisT = Instantiate(PFB_GAME_TURNOVER, GameObject.Find("Game_TurnoverContent").transform);
            JunkTList.Add(G_hisT);
            G_hisT.GetComponent<Fun_PFB_Report>().SET_GAME_TURNOVER_DATA(data.GetField("game_lists")[i]);
        }
    }

    public void Destroyee_junkT()
    {
        for (var i = 0; i < JunkTList.Count; i++)
        {
            Destroy(JunkTList[i]);
        }

        JunkTList.Clear();
    }
    public void Destroyee_junk()
    {
        // Row-selection events are cleared on every call, including those made from tab switches
        // and from closing the screen.
        Fun_EventSystem.Inst.EVENT_SYSTEM_CLEAR();
        for (var i = 0; i < JunkList.Count; i++)
        {
            Destroy(JunkList[i]);
        }

        JunkList.Clear();
    }

    private void Scroll_START()
    {
        // Resets the content to its anchor so a refilled list starts at the beginning.
        Scroll_Content.anchoredPosition3D = Vector3.zero;
        Scroll_HistAndReport.enabled = true;
    }
    public void CLOSE_INFO_SCREEN()
    {
        Destroyee_junk();
        Destroyee_junkT();
        CalendarController.Inst._calendarPanel.SetActive(false);
        GS.Inst.iTwin_Close(this.gameObject, 0.3f);
        if (!YantraGM.Instance.isNewUiYantra)
        {
            YantraGM.Instance.shreeInputField.Select();
        }
    }

    public void OPEN_INFO_SCREEN()
    {
        OpenedHistory = true;
        OpenBalance = false;
        // Requests history without a date range, and, unlike CLICK_GAME_HISTORY, does not show the
        // loader.
        SocketHandler.Inst.SendData(SocketEventManager.Inst.FUN_GAME_HISTORY(false,"",""));
        GS.Inst.iTwin_Open(this.gameObject);
        SEE_GAME_HISTORY();
    }

    public void CLOSE_GAME_TURNOVER_SCREEN()
    {
        Destroyee_junkT();
        CalendarController.Inst._calendarPanel.SetActive(false);
        GS.Inst.iTwin_Close(GAME_TURNOVER_SCREEN, 0.3f);
    }

    public void OPEN_GAME_TURNOVER_SCREEN()
    {
        SocketHandler.Inst.SendData(SocketEventManager.Inst.FUN_GAME_TURNOVER());
        GS.Inst.iTwin_Open(GAME_TURNOVER_SCREEN);
    }

    void SEE_GAME_HISTORY()
    {
        OpenedHistory = true;
        OpenBalance = false;
        BG_GAMEHISTORY.sprite = Select_HISTORY_REPORT_IMG;
        BG_GAMEREPORT.sprite = UN_Select_HISTORY_REPORT_IMG;
        BG_BALANCELOGS.sprite = UN_Select_HISTORY_REPORT_IMG;
        // GameObject.Find returns only active objects, so the three header objects must stay
        // active; their visibility is controlled by scale.
        GameObject.Find("DetailsHeader_History").transform.localScale = Vector3.one;
        GameObject.Find("DetailsHeader_Report").transform.localScale = Vector3.zero;
        GameObject.Find("DetailsHeader_Balance").transform.localScale = Vector3.zero;
        BUTON_HIDE(false);
        // Clears the old tab's rows right after the request is sent; the reply's *_DATA_SET clears
        // again before filling.
        Destroyee_junk();
    }

    void SEE_GAME_REPORT()
    {
        OpenedHistory = false;
        OpenBalance = false;
        BG_GAMEREPORT.sprite = Select_HISTORY_REPORT_IMG;
        BG_GAMEHISTORY.sprite = UN_Select_HISTORY_REPORT_IMG;
        BG_BALANCELOGS.sprite = UN_Select_HISTORY_REPORT_IMG;
        GameObject.Find("DetailsHeader_Report").transform.localScale = Vector3.one;
        GameObject.Find("DetailsHeader_History").transform.localScale = Vector3.zero;
        GameObject.Find("DetailsHeader_Balance").transform.localScale = Vector3.zero;
        BUTON_HIDE(true);
        Destroyee_junk();
    }

    void SEE_GAME_BALANCE_LOG()
    {
        OpenedHistory = false;
        OpenBalance = true;
        BG_BALANCELOGS.sprite = Select_HISTORY_REPORT_IMG;
        BG_GAMEREPORT.sprite = UN_Select_HISTORY_REPORT_IMG;
        BG_GAMEHISTORY.sprite = UN_Select_HISTORY_REPORT_IMG;
        GameObject.Find("DetailsHeader_Balance").transform.localScale = Vector3.one;
        GameObject.Find("DetailsHeader_Report").transform.localScale = Vector3.zero;
        GameObject.Find("DetailsHeader_History").transform.localScale = Vector3.zero;
        BUTON_HIDE(true);
        Destroyee_junk();
    }

    public void CLICK_GAME_HISTORY()
    {
        PreeLoader.Inst.Show();
        SocketHandler.Inst.SendData(SocketEventManager.Inst.FUN_GAME_HISTORY(false,"",""));
        SEE_GAME_HISTORY();
    }

    public void CLICK_GAME_REPORT()
    {
        PreeLoader.Inst.Show();
        SocketHandler.Inst.SendData(SocketEventManager.Inst.FUN_REPORT(false,"",""));
        SEE_GAME_REPORT();
    }

    public void CLICK_BALANCE_LOGS()
    {
        PreeLoader.Inst.Show();
        SocketHandler.Inst.SendData(SocketEventManager.Inst.FUN_BALANCE_LOGS(false,"", ""));
        SEE_GAME_BALANCE_LOG();
    }

    public void CLICK_FROM_CALANDR()
    {
        // Shifts the calendar to x -150 for the From field (116 for the To field), keeping its y.
        // ShowCalendar receives the Text that shows the chosen date.
        CalendarObj.transform.localPosition = new Vector3(-150f, CalendarObj.transform.localPosition.y, 0f);
        CalendarController.Inst.ShowCalendar(TxtFrom_CAL);
    }

    public void CLICK_TO_CALANDER()
    {
        CalendarObj.transform.localPosition = new Vector3(116f, CalendarObj.transform.localPosition.y, 0f);
        CalendarController.Inst.ShowCalendar(Txt_To_CAL);
    }

    public void CLICL_VIEW()
    {
        PreeLoader.Inst.Show();
        // Branch order picks the tab: balance first, then report when history is not open,
        // otherwise history. Any '-' in the date texts becomes '/', so d-M-yyyy is sent as
        // d/M/yyyy.
        if (OpenBalance)
        {
            SocketHandler.Inst.SendData(SocketEventManager.Inst
                .FUN_BALANCE_LOGS(true, TxtFrom_CAL.text.Replace("-", "/"), Txt_To_CAL.text.Replace("-", "/")));
        }
        else if(!OpenedHistory)
        {
            SocketHandler.Inst.SendData(SocketEventManager.Inst.FUN_REPORT(true, TxtFrom_CAL.text.Replace("-", "/"), Txt_To_CAL.text.Replace("-", "/")));
        }
        else
        {
            SocketHandler.Inst.SendData(SocketEventManager.Inst.FUN_GAME_HISTORY(true, TxtFrom_CAL.text.Replace("-", "/"), Txt_To_CAL.text.Replace("-", "/")));
        }
    }

    public void CLICL_SINGLE_CLAIM()
    {
        PreeLoader.Inst.Show();
        SocketHandler.Inst.SendData(SocketEventManager.Inst.FUN_CLAIM(SelectedRow_TicketID));
    }

    public void CLICL_REPRINT()
    {
        PreeLoader.Inst.Show();
        // Reprints only from the history tab after a details row has been set; otherwise the
        // loader is shown and stopped at once. The PBet's ten card stakes fill betPosition, and
        // the ticket id is passed in both id parameters.
        if (OpenedHistory && RePrintData != null)
        {
            PBet rdata = JsonConvert.DeserializeObject<PBet>(RePrintData.ToString());
            SetListElements(rdata.card_details);
            string tId = rdata.ticket_id;
            PrintingManager.Instance.GetTicketDataForPrint(rdata.draw_datetime, betPosition,tId,tId);
        }
        PreeLoader.Inst.Stop_Loader();
    }

    /// <summary>
    /// Fields _0 through _9 map to slots 0 through 9.
    /// </summary>
    private void SetListElements(CardDetails position)
    {
        betPosition[0] =position._0;
        betPosition[1] =position._1;
        betPosition[2] =position._2;
        betPosition[3] =position._3;
        betPosition[4] =position._4;
        betPosition[5] =position._5;
        betPosition[6] =position._6;
        betPosition[7] =position._7;
        betPosition[8] =position._8;
        betPosition[9] =position._9;
        
    }

    
    public void CLICK_ALL_CLAIM()
    {
        PreeLoader.Inst.Show();
        SocketHandler.Inst.SendData(SocketEventManager.Inst.FUN_ALL_CLAIM());
    }

    public void CLICK_REFRESH()
    {
        PreeLoader.Inst.Show();
        if (OpenBalance)
        {
            SocketHandler.Inst.SendData(SocketEventManager.Inst.FUN_BALANCE_LOGS(false,"", ""));
        }
        else if(OpenedHistory)
        {
            SocketHandler.Inst.SendData(SocketEventManager.Inst.FUN_GAME_HISTORY(false,"",""));
        }
        else
        {
            SocketHandler.Inst.SendData(SocketEventManager.Inst.FUN_REPORT(false,"",""));
        }
        
        
        // Refresh fetches without a date range, so both date fields go back to today.
        DateTime dateTime = DateTime.Now;
        TxtFrom_CAL.text = Txt_To_CAL.text = dateTime.ToString("d/M/yyyy");
    }

    public void CLICK_CENCEL_BET()
    {
        PreeLoader.Inst.Show();
        SocketHandler.Inst.SendData(SocketEventManager.Inst.FUN_CANCEL_BET(SelectedRow_TicketID));
    }

    public void OPEN_FULL_DETAILS()
    {
        GS.Inst.iTwin_Open(FullDetailsBox);
    }

    /// <summary>
    /// An empty result means no result yet: it shows "-" and hides the buttons. Otherwise the
    /// result is one index into yantraNameList, or, when reward is 3, two indices joined by '-'.
    /// For example, "2-7" shows the names at 2 and 7 joined by " &amp; ". The row JSON is stored
    /// for reprint in every case.
    /// </summary>
    public void SET_DetailsPAGE(string ticketid, string gameid, string totplayed, string result, string mainWon, JSONObject Data, int reward)
    {
        Txt_TicketID_Details.text = ticketid;
        Txt_GameID_Details.text = gameid;
        Txt_PlaayedAmount_Details.text = totplayed;
        BtnViewBets.interactable = false;
        if (result != "")
        {
            if (reward != 3)
            {
                // A non-numeric result makes Int32.Parse throw, leaving the won text and
                // RePrintData unchanged.
                Txt_Result_Details.text = yantraNameList[Int32.Parse(result)];
            }
            else
            {
                var resultArray =result.Split('-');
                var result1 = Int32.Parse(resultArray[0]);
                var result2 = Int32.Parse(resultArray[1]);
                Txt_Result_Details.text = yantraNameList[result1] + " & " + yantraNameList[result2];
            }

            BtnViewBets.interactable = true;
            BUTON_HIDE(false);
        }
        else
        {
            Txt_Result_Details.text = "-";
            BUTON_HIDE(true);
        }

        Txt_Won_Details.text = mainWon;
        RePrintData = Data;
    }

    public void CLOSE_DETAILS_POP()
    {
        GS.Inst.iTwin_Close(FullDetailsBox, 0.3f);
    }


    public void OPEN_VIEW_DETAILS()
    {
        GS.Inst.iTwin_Open(viewObject);
    }
    
    public void CLOSE_VIEW_DETAILS()
    {
        GS.Inst.iTwin_Close(viewObject, 0.3f);
    }

    /// <summary>
    /// The loop runs to yantraViewPrefebs.Count, so betPosition and yantraNameList need at least
    /// that many entries. Slots with a zero stake are hidden; the others show their name, stake and
    /// a won value, which is "0" everywhere when won is "0".
    /// </summary>
    internal void SetViewPopupData(List<int> betPosition, String winPosition, String won, String xValue)
    {
        for (var index = 0; index < yantraViewPrefebs.Count; index++)
        {
            if (betPosition[index] != 0)
            {
                if (won != "0")
                {
                    // When xValue is not "3", winPosition is a single index, and only that slot
                    // shows won.
                    if (xValue != "3")
                    {
                        if (Int32.Parse(winPosition) == index)
                        {
                            yantraViewPrefebs[index].SetObjectData(yantraNameList[index], betPosition[index].ToString(),won);
                        }
                        else
                        {
                            yantraViewPrefebs[index].SetObjectData(yantraNameList[index], betPosition[index].ToString(),"0");
                        }
                        
                    }
                    else
                    {
                        // When xValue is "3", winPosition holds two indices such as "2-7", and
                        // both of those slots show their stake times 100; a stake of 5 shows 500.
                        var resultArray = winPosition.Split('-');
                        int result1 = Int32.Parse(resultArray[0]);
                        int result2 = Int32.Parse(resultArray[1]);
                        if (result1 == index || result2 == index)
                        {
                            yantraViewPrefebs[index].SetObjectData(yantraNameList[index], betPosition[index].ToString(), (betPosition[index] * 100).ToString());
                        }
                        else
                        {
                            yantraViewPrefebs[index].SetObjectData(yantraNameList[index], betPosition[index].ToString(), "0");
                        }
                        
                    }
                }
                else
                {
                    yantraViewPrefebs[index].SetObjectData(yantraNameList[index], betPosition[index].ToString(),"0");
                }
                yantraViewPrefebs[index].gameObject.SetActive(true);
            }
            else
            {
                yantraViewPrefebs[index].gameObject.SetActive(false);
            }
        }
    }
}
