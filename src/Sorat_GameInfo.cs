/*
 * Runs the info screen: a history tab, a report tab, a turnover popup and a details popup. Button
 * handlers play a sound and send socket requests, and most of them also show the loader. The
 * *_DATA_SET methods take each reply, stop the loader, destroy the old rows and create one prefab
 * per entry of "game_lists". OpenedHistory records the active tab and decides which request view
 * and refresh send and what reprint prints. Panels and buttons are shown or hidden by setting
 * localScale to one or zero, not by activating objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Sorat_GameInfo : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it stays null until this component has started.
    /// </summary>
    public static Sorat_GameInfo Inst;

    [SerializeField] private Text TxtFrom_CAL;
    [SerializeField] private Text Txt_To_CAL;
    [SerializeField] private Image BG_GAMEHISTORY;
    [SerializeField] private Image BG_GAMEREPORT;
    [SerializeField] private Sprite Select_HISTORY_REPORT_IMG;
    [SerializeField] private Sprite UN_Select_HISTORY_REPORT_IMG;
    [SerializeField] private GameObject PFB_GAME_HIST;
    [SerializeField] private GameObject PFB_GAME_REPORT;
    [SerializeField] private GameObject PFB_GAME_TURNOVER;
    [SerializeField] internal GameObject GAME_TURNOVER_SCREEN;
    /// <summary>
    /// CLICL_SINGLE_CLAIM sends SelectedRow_DATA_TicketID, but nothing in this class writes either
    /// of these two fields.
    /// </summary>
    public string SelectedRow_DATA_ID;
    public string SelectedRow_DATA_TicketID;
    /// <summary>
    /// True on the history tab and false on the report tab.
    /// </summary>
    private bool OpenedHistory;
    // Details
    [SerializeField] private Text Txt_TicketID_Details;
    [SerializeField] private Text Txt_GameID_Details;
    [SerializeField] private Text Txt_PlaayedAmount_Details;
    [SerializeField] private Text Txt_Won_Details;
    [SerializeField] private Text Txt_Result_Details;
    [SerializeField] private GameObject BTN_ALLCLAIM, BTN_DETAILS, BTN_CLAIM, BTN_CENCEL, BTN_REPRINT;
    /// <summary>
    /// Set by SET_DetailsPAGE and used only for reprint on the history tab. Destroying rows does
    /// not reset it.
    /// </summary>
    private JSONObject RePrintData;
    /// <summary>
    /// Holds the first row of the last report reply, which reprint uses on the report tab.
    /// </summary>
    private JSONObject RePrint_ReportData;
    [SerializeField] private ScrollRect Scroll_HistAndReport;
    [SerializeField] private RectTransform Scroll_Content;
    [SerializeField] private Image bg, bg_DailyTurnover;
    [SerializeField] private GameObject DailyTurnoverBtn;
    [SerializeField] internal GameObject FullDetailsBox;
    /// <summary>
    /// Rows of the history or report list, kept so they can be destroyed before a refill or on
    /// close; JunkTList does the same for turnover rows.
    /// </summary>
    private List<GameObject> JunkList = new List<GameObject>();
    private List<GameObject> JunkTList = new List<GameObject>();
    void Start()
    {
        Inst = this;
        DateTime dateTime = DateTime.Now;
        // Both date fields start at today, with day and month written without leading zeros.
        // CLICL_VIEW sends these texts as the filter range.
        TxtFrom_CAL.text = Txt_To_CAL.text = dateTime.ToString("d/M/yyyy");
        bg.sprite = GS.Inst.popupBg;
        bg_DailyTurnover.sprite = GS.Inst.popupBg;
        DailyTurnoverBtn.transform.localScale = Vector3.one;
    }

    // Update is called once per frame
    void Update()
    {
        // Escape acts only while this screen is visible (non-zero scale). It closes the topmost
        // layer: turnover first, then details, then the whole screen. The returns make one press
        // close one layer.
        if (Input.GetKeyDown(KeyCode.Escape) && gameObject.transform.localScale.x != 0)
        {
            if (GAME_TURNOVER_SCREEN.transform.localScale.x != 0)
            {
                CLOSE_GAME_TURNOVER_SCREEN();
                return;
            }
            if (FullDetailsBox.transform.localScale.x != 0)
            {
                CLOSE_DETAILS_POP();
                return;
            }
            CLOSE_INFO_SCREEN();
        }
    }
    /// <summary>
    /// true scales the details, claim, cancel and reprint buttons to zero and false restores them;
    /// BTN_ALLCLAIM is never touched here.
    /// </summary>
    void BUTON_HIDE(bool action)
    {
        if (!action)
        {
            BTN_DETAILS.transform.localScale = Vector3.one;
            BTN_CENCEL.transform.localScale = Vector3.one;
            BTN_CLAIM.transform.localScale = Vector3.one;
            BTN_REPRINT.transform.localScale = Vector3.one;
        }
        else
        {
            BTN_DETAILS.transform.localScale = Vector3.zero;
            BTN_CLAIM.transform.localScale = Vector3.zero;
            BTN_CENCEL.transform.localScale = Vector3.zero;
            BTN_REPRINT.transform.localScale = Vector3.zero;
        }
    }
    public void GAME_HISTORY_DATA_SET(JSONObject data)
    {
        // Scrolling stays off while rows are rebuilt, and Scroll_START moves the content back to
        // the top before turning it on again.
        Scroll_HistAndReport.enabled = false;
        Destroyee_junk();
        PreeLoader.Inst.Stop_Loader();
        for (int k = 0; k < data.GetField("game_lists").Count; k++)
        {
            // GameObject.Find runs on every pass and only finds an active object named
            // "Game_InfoContent".
            GameObject G_hisT = Instantiate(PFB_GAME_HIST, GameObject.Find("Game_InfoContent").transform);
            JunkList.Add(G_hisT);
            // Rows are numbered from 1. Clicking the first row fills the details at once; an empty
            // list creates no rows and clicks nothing.
            G_hisT.GetComponent<Sorat_PFB_Hist>().SET_DATA(data.GetField("game_lists")[k], k + 1);
            if (k.Equals(0)) G_hisT.GetComponent<Sorat_PFB_Hist>().ON_ROW_Click();
        }
        Scroll_START();
    }
    public void GAME_REPORT_DATA_SET(JSONObject data)
    {
        Scroll_HistAndReport.enabled = false;
        Destroyee_junk();
        PreeLoader.Inst.Stop_Loader();
        for (int k = 0; k < data.GetField("game_lists").Count; k++)
        {
            GameObject G_hisT = Instantiate(PFB_GAME_REPORT, GameObject.Find("Game_InfoContent").transform);
            JunkList.Add(G_hisT);
            G_hisT.GetComponent<Sorat_PFB_Report>().SET_DATA(data.GetField("game_lists")[k]);
            // Only the first report row is kept for reprint.
            if (k.Equals(0)) RePrint_ReportData = data.GetField("game_lists")[k];
        }
        Scroll_START();
    }
    /// <summary>
    /// Unlike the other two setters, this one leaves the scroll rect enabled and does not reset its
    /// position.
    /// </summary>
    public void GAME_TURNOVER_DATA_SET(JSONObject data)
    {
        Destroyee_junkT();
        PreeLoader.Inst.Stop_Loader();
        for (int k = 0; k < data.GetField("game_lists").Count; k++)
        {
            GameObject G_hisT = Instantiate(PFB_GAME_TURNOVER, GameObject.Find("Game_TurnoverContent").transform);
            JunkTList.Add(G_hisT);
            G_hisT.GetComponent<Fun_PFB_Report>().SET_GAME_TURNOVER_DATA(data.GetField("game_lists")[k]);
        }
    }
    public void Destroyee_junkT()
    {
        for (int j = 0; j < JunkTList.Count; j++)
        {
            // Destroy takes effect at the end of the frame, so the list can be cleared right away.
            Destroy(JunkTList[j]);
        }
        JunkTList.Clear();
    }
    public void Destroyee_junk()
    {
        // Also calls EVENT_SYSTEM_CLEAR before the rows are destroyed; this step does not run for
        // turnover rows.
        Sorat_EventSystem.Inst.EVENT_SYSTEM_CLEAR();
        for (int j = 0; j < JunkList.Count; j++)
        {
            Destroy(JunkList[j]);
        }
        JunkList.Clear();
    }

    public void CLOSE_GAME_TURNOVER_SCREEN()
    {
        Destroyee_junkT();
        CalendarController.Inst._calendarPanel.SetActive(false);
        // Hides any open calendar and destroys the turnover rows before the close call, passing
        // 0.3f.
        GS.Inst.iTwin_Close(GAME_TURNOVER_SCREEN, 0.3f);
    }
    public void OPEN_GAME_TURNOVER_SCREEN()
    {
        // The request goes out before the panel opens; its rows arrive later through
        // GAME_TURNOVER_DATA_SET.
        SocketHandler.Inst.SendData(SocketEventManager.Inst.FUN_GAME_TURNOVER());
        GS.Inst.iTwin_Open(GAME_TURNOVER_SCREEN);
    }
    void Scroll_START()
    {
        Scroll_Content.anchoredPosition3D = Vector3.zero;
        Scroll_HistAndReport.enabled = true;
    }
    public void CLOSE_INFO_SCREEN()
    {
        Lucky12_SoundManager.Inst.PlaySFX(0);
        Destroyee_junk();
        CalendarController.Inst._calendarPanel.SetActive(false);
        GS.Inst.iTwin_Close(gameObject, 0.3f);
    }
    public void OPEN_INFO_SCREEN()
    {
        Lucky12_SoundManager.Inst.PlaySFX(0);
        OpenedHistory = true;
        // Sends an unfiltered history request without showing the loader, then selects the history
        // tab.
        SocketHandler.Inst.SendData(SocketEventManager.Inst.LUCKY_SORAT_GAME_HISTORY(false, "", ""));
        GS.Inst.iTwin_Open(gameObject);
        SEE_GAME_HISTORY();
    }
    void SEE_GAME_HISTORY()
    {
        OpenedHistory = true;
        BG_GAMEHISTORY.sprite = Select_HISTORY_REPORT_IMG;
        BG_GAMEREPORT.sprite = UN_Select_HISTORY_REPORT_IMG;
        GameObject.Find("DetailsHeader_History").transform.localScale = Vector3.one;
        GameObject.Find("DetailsHeader_Report").transform.localScale = Vector3.zero;
        // The history tab shows the per-row action buttons; SEE_GAME_REPORT hides them.
        BUTON_HIDE(false);
    }
    void SEE_GAME_REPORT()
    {
        OpenedHistory = false;
        BG_GAMEREPORT.sprite = Select_HISTORY_REPORT_IMG;
        BG_GAMEHISTORY.sprite = UN_Select_HISTORY_REPORT_IMG;
        GameObject.Find("DetailsHeader_Report").transform.localScale = Vector3.one;
        GameObject.Find("DetailsHeader_History").transform.localScale = Vector3.zero;
        BUTON_HIDE(true);
    }
    public void CLICK_GAME_HISTORY()
    {
        Lucky12_SoundManager.Inst.PlaySFX(0);
        PreeLoader.Inst.Show();
        // Sends an unfiltered request; the date fields are ignored until view is pressed.
        SocketHandler.Inst.SendData(SocketEventManager.Inst.LUCKY_SORAT_GAME_HISTORY(false, "", ""));
        SEE_GAME_HISTORY();
    }
    public void CLICK_GAME_REPORT()
    {
        Lucky12_SoundManager.Inst.PlaySFX(0);
        PreeLoader.Inst.Show();
        SocketHandler.Inst.SendData(SocketEventManager.Inst.LUCKY_SORAT_REPORT(false, "", ""));
        SEE_GAME_REPORT();
    }
    public void CLICK_FROM_CALANDR()
    {
        Lucky12_SoundManager.Inst.PlaySFX(0);
        // Moves the calendar to x -150 under the From field, or 116 under the To field for
        // CLICK_TO_CALANDER, and keeps its y. ShowCalendar receives the Text the choice goes to.
        GameObject.Find("CalendarController").transform.localPosition = new Vector3(-150f, GameObject.Find("CalendarController").transform.localPosition.y, 0);
        CalendarController.Inst.ShowCalendar(TxtFrom_CAL);
    }

    public void CLICK_TO_CALANDER()
    {
        Lucky12_SoundManager.Inst.PlaySFX(0);
        GameObject.Find("CalendarController").transform.localPosition = new Vector3(116, GameObject.Find("CalendarController").transform.localPosition.y, 0);
        CalendarController.Inst.ShowCalendar(Txt_To_CAL);
    }
    public void CLICL_VIEW()
    {
        Lucky12_SoundManager.Inst.PlaySFX(0);
        PreeLoader.Inst.Show();
        // Sends a filtered request (true plus both date texts) for whichever tab is active.
        if (!OpenedHistory)
        {
            SocketHandler.Inst.SendData(SocketEventManager.Inst.LUCKY_SORAT_REPORT(true, TxtFrom_CAL.text, Txt_To_CAL.text));
        }
        else
        {
            SocketHandler.Inst.SendData(SocketEventManager.Inst.LUCKY_SORAT_GAME_HISTORY(true, TxtFrom_CAL.text, Txt_To_CAL.text));
        }
    }
    public void CLICL_SINGLE_CLAIM()
    {
        Lucky12_SoundManager.Inst.PlaySFX(0);
        PreeLoader.Inst.Show();
        SocketHandler.Inst.SendData(SocketEventManager.Inst.LUCKY_SORAT_CLAIM_TICKET(Inst.SelectedRow_DATA_TicketID));
    }
    public void CLICL_REPRINT()
    {
        Lucky12_SoundManager.Inst.PlaySFX(0);
        PreeLoader.Inst.Show();
        // On the report tab this prints the first report row. On the history tab it prints the
        // data last passed to SET_DetailsPAGE. Nothing prints before a row has been shown.
        if (!OpenedHistory)
        {
            if (RePrint_ReportData != null)
                Sorat_Printing_Manager.Instance.GenerateFileForPrint_REPORT(RePrint_ReportData);
        }
        else if (RePrintData != null)
        {
            Sorat_Printing_Manager.Instance.GetTicketDataForPrint(RePrintData);
        }
        // Printing needs no socket reply, so the loader shown above is stopped here.
        PreeLoader.Inst.Stop_Loader();
    }
    public void CLICK_ALL_CLAIM()
    {
        Lucky12_SoundManager.Inst.PlaySFX(0);
        PreeLoader.Inst.Show();
        SocketHandler.Inst.SendData(SocketEventManager.Inst.LUCKY_SORAT_ALL_CLAIM());
    }
    public void CLICK_REFRESH()
    {
        Lucky12_SoundManager.Inst.PlaySFX(0);
        PreeLoader.Inst.Show();
        // Refresh resends the unfiltered request for the active tab, so a date filter applied
        // through view is dropped.
        if (OpenedHistory)
        {
            SocketHandler.Inst.SendData(SocketEventManager.Inst.LUCKY_SORAT_GAME_HISTORY(false, "", ""));
            return;
        }
        SocketHandler.Inst.SendData(SocketEventManager.Inst.LUCKY_SORAT_REPORT(false, "", ""));
    }
    public void CLICK_CENCEL_BET()
    {
        Lucky12_SoundManager.Inst.PlaySFX(0);
        PreeLoader.Inst.Show();
        SocketHandler.Inst.SendData(SocketEventManager.Inst.LUCKY_SORAT_CANCEL_BET());
    }
    public void OPEN_FULL_DETAILS()
    {
        Lucky12_SoundManager.Inst.PlaySFX(0);
        GS.Inst.iTwin_Open(FullDetailsBox);
    }
    public void SET_DetailsPAGE(string ticketid, string gameid, string totplayed, string result, string mainWon, JSONObject Data)
    {
        Txt_TicketID_Details.text = ticketid;
        Txt_GameID_Details.text = gameid;
        // The played and won amounts get a rupee sign in front; the other fields are shown as
        // given.
        Txt_PlaayedAmount_Details.text = "₹" + totplayed;
        Txt_Result_Details.text = result;
        Txt_Won_Details.text = "₹" + mainWon;

        // Keeps the whole row data so reprint on the history tab prints the row shown last.
        RePrintData = Data;
    }
    public void CLOSE_DETAILS_POP()
    {
        Lucky12_SoundManager.Inst.PlaySFX(0);
        GS.Inst.iTwin_Close(FullDetailsBox, 0.3f);

    }
}
