// The "YantraGame" scene: the 3D yantra game in the old UI (typed quantities), its info screen
// with the calendar, the last-wins strip, the report popups and the ticket printer.
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Compose;

static partial class Scenes
{
    /// <summary>
    /// The ten yantras in bet order; index i names position i in every list built here.
    /// </summary>
    static readonly string[] Yantras = { "Shree", "Vasikarn", "Sudarshan", "Vastu", "Planet", "Love", "Tara", "Grah", "Matsya", "Meditation" };

    /// <summary>The ten rows (name, quantity, win) of a bet breakdown panel.</summary>
    static List<YantraViewPrefeb> ViewRows(GameObject view) =>
        Enumerable.Range(0, 10).Select(i => Add<YantraViewPrefeb>("Row" + i, view)).ToList();

    /// <summary>The date picker, on the object named "CalendarController": panel, month, year, days.</summary>
    static CalendarController Calendar(GameObject parent)
    {
        // Shared by both game scenes; the prefab is a day item with a Text child.
        CalendarController cal = Add<CalendarController>("CalendarController", parent);
        cal._calendarPanel = Obj("_calendarPanel", cal.gameObject);
        cal._yearNumText = Add<Text>("_yearNumText", cal._calendarPanel);
        cal._monthNumText = Add<Text>("_monthNumText", cal._calendarPanel);
        cal._itemContent = Obj("_itemContent", cal._calendarPanel).transform;
        GameObject day = Obj("Day", null, typeof(CalendarDateItem));
        Add<Text>("Text", day);
        cal._item = Prefab(day);
        return cal;
    }

    public static void YantraGame()
    {
        GameObject canvas = Obj("YantraCanvas", null);
        List<string> names = Yantras.ToList();

        // The game board: the bet system (ten yantras with their name and quantity), the buttons
        // with their labels, the result, the last results, the notes and the popups.
        YantraGM gm = Add<YantraGM>("YantraGM", canvas);
        GameObject g = gm.gameObject;
        // Creates a text under parent, sets it, and stores it in the gm field of the same name, so
        // each label name must match a field.
        void Label(GameObject parent, string field, string text)
        {
            Text t = Add<Text>(field, parent);
            t.text = text;
            Set(gm, field, t);
        }
        // The draw time is set before any frame runs.
        gm.time = 300;
        Set(gm, "betPosition", Zeros(10));
        BetSystemYantra bets = Add<BetSystemYantra>("Board", g);
        // Ten bet buttons named after their yantra, each with its index, a label field named after
        // the yantra and its own quantity input.
        bets.numberButtons = Enumerable.Range(0, 10).Select(i =>
        {
            BetButtonYantra b = Add<BetButtonYantra>(Yantras[i], bets.gameObject);
            b.Index = i;
            Label(b.gameObject, Yantras[i], Yantras[i]);
            Set(b, "BetPosition", Add<TMP_InputField>("BetPosition", b.gameObject));
            return b;
        }).ToArray();
        // The first button's input is read back from its private field to give the first yantra's
        // input.
        gm.shreeInputField = Get<TMP_InputField>(bets.numberButtons[0], "BetPosition");
        // Each tuple is a button field, its label field and the label's text.
        foreach (var (button, label, text) in new[] { ("OkBet", "Purchase", "Purchase"), ("PrintBet", "Print", "Print"), ("ClearBet", "Clear", "Clear"),
            ("CancelBet", "Cancel", "Cancel"), ("ReprintBet", "Reprint", "Reprint"), ("QuitButton", "Exit", "Exit"), ("allBet", "Multi", "Multi"), ("barcodeSubmitButton", "Submit", "Submit") })
        {
            Button b = Add<Button>(button, g);
            Set(gm, button, b);
            Label(b.gameObject, label, text);
        }
        Set(gm, "barcodeInputField", Add<TMP_InputField>("barcodeInputField", g));
        // The label object is named Cradit to match its field, though it shows "Credit".
        foreach (var (label, text) in new[] { ("View", "View"), ("UserName", "User Name"), ("Cradit", "Credit"), ("DTimer", "Draw Timer"), ("DTime", "Draw Time") })
            Label(g, label, text);
        gm.CraditAmountText = Add<TMP_Text>("CraditAmountText", g);
        // The credit text and the balance text are the same object.
        Set(gm, "balanceText", gm.CraditAmountText);
        TMP_Text stars = Add<TMP_Text>("starText", g);
        stars.text = "*****";
        stars.gameObject.SetActive(false);
        Set(gm, "starText", stars);
        gm.CreditError = Add<TMP_Text>("CreditError", g);
        gm.CreditError.gameObject.SetActive(false);

        // The new UI's parts and the break screen, not shown in the old UI.
        GameObject hidden = Obj("Hidden", g);
        hidden.SetActive(false);
        foreach (string field in new[] { "craditAmountUiText", "timerUiTxt", "drawTimerUiTxt", "currentTimeUiTxt", "currentDateUiTxt", "TotalTicketText", "TotalBetUiText", "noteUi_1", "noteUi_2" })
            Set(gm, field, Add<Text>(field, hidden));
        foreach (string field in new[] { "currentTimeTxt", "currentDateTxt", "msg_1", "msg_2", "timerTxt" })
            Set(gm, field, Add<TMP_Text>(field, hidden));
        foreach (string field in new[] { "BetButtonArea", "lastDrawPanel", "coinArea", "break1Image", "break2Image" })
            Set(gm, field, Obj(field, hidden));
        Set(gm, "resultSprite", Sprites(Yantras));
        Set(gm, "xValueSprite", Sprites("2X", "DoubleDhamaka"));
        GameObject dd = Obj("doubleDhamakaObject", g);
        Set(gm, "doubleDhamakaObject", dd);
        Set(gm, "doubleDhamakaImage1", Add<Image>("doubleDhamakaImage1", dd));
        Set(gm, "doubleDhamakaImage2", Add<Image>("doubleDhamakaImage2", dd));
        GameObject last = Obj("LastResults", g);
        // Ten last-result slots, each given its own dateUiTxt under the hidden parent.
        Set(gm, "resultObjects", Enumerable.Range(0, 10).Select(i =>
        {
            YantraResultObject r = Add<YantraResultObject>("Result" + i, last);
            Set(r, "yantraList", Sprites(Yantras));
            Set(r, "yantraNameList", names);
            Set(r, "dateUiTxt", Add<Text>("dateUiTxt", hidden));
            return r;
        }).ToList());
        gm.note_2 = Add<TMP_Text>("note_2", g);
        gm.note_2.gameObject.SetActive(false);

        GameObject allBetPopup = Closed(Obj("AllBetPopup", g));
        Set(gm, "allBetPopupObj", allBetPopup);
        Set(gm, "allBetInputField", Add<InputField>("allBetInputField", allBetPopup));
        // Each popup gets a text; it is stored in the gm field only when its text is empty, and
        // the popup starts inactive.
        foreach (var (popup, field, text) in new[] { ("ErrorPopup", "ErrorPopupText", ""), ("cancelErrorPopup", "cancelErrorTxt", ""), ("BLNTPopup", "Text", "Better Luck Next Time") })
        {
            GameObject box = Obj(popup, g);
            Set(gm, popup, box);
            TMP_Text t = Add<TMP_Text>(field, box);
            t.text = text;
            if (text == "") Set(gm, field, t);
            box.SetActive(false);
        }

        // The info screen: tabs, dates, the rows' scroll, details, the bet breakdown, turnover.
        Fun_GameInfo info = Add<Fun_GameInfo>("Fun_GameInfo", canvas);
        // The info screen starts closed by zero scale.
        GameObject f = Closed(info.gameObject);
        foreach (var (header, text) in new[] { ("DetailsHeader_History", "History"), ("DetailsHeader_Report", "Report"), ("DetailsHeader_Balance", "Balance Logs") })
            Add<Text>(header, f).text = text;
        ScrollRect scroll = Add<ScrollRect>("Scroll_HistAndReport", f);
        scroll.content = (RectTransform)Obj("Game_InfoContent", scroll.gameObject).transform;
        Set(info, "Scroll_HistAndReport", scroll);
        Set(info, "Scroll_Content", scroll.content);
        // These buttons are stored as objects, each carrying a Button.
        foreach (string button in new[] { "BTN_ALLCLAIM", "BTN_DETAILS", "BTN_CLAIM", "BTN_REPRINT", "BTN_CENCEL", "DailyTurnoverBtn" })
            Set(info, button, Obj(button, f, typeof(Button)));
        GameObject details = Closed(Obj("FullDetailsBox", f));
        Set(info, "FullDetailsBox", details);
        foreach (string field in new[] { "Txt_TicketID_Details", "Txt_GameID_Details", "Txt_PlaayedAmount_Details", "Txt_Won_Details", "Txt_Result_Details" })
            Set(info, field, Add<Text>(field, details));
        Set(info, "BtnViewBets", Add<Button>("BtnViewBets", details));
        GameObject view = Closed(Obj("viewObject", f));
        Set(info, "viewObject", view);
        // Ten rows for the bet breakdown view, matching the ten yantras.
        Set(info, "yantraViewPrefebs", ViewRows(view));
        Set(info, "yantraNameList", names);
        Set(info, "betPosition", Zeros(10));
        GameObject turnover = Closed(Obj("GAME_TURNOVER_SCREEN", f));
        Set(info, "GAME_TURNOVER_SCREEN", turnover);
        Obj("Game_TurnoverContent", turnover);
        // The history row is given its sprites and ten zero positions before Prefab, since Prefab
        // fills only what is still empty.
        GameObject hist = Obj("PFB_GAME_HIST", null, typeof(Image), typeof(Fun_PFB_History));
        Set(hist.GetComponent<Fun_PFB_History>(), "resultSprite", Sprites(Yantras));
        Set(hist.GetComponent<Fun_PFB_History>(), "xValueSprite", Sprites("2X", "DoubleDhamaka"));
        Set(hist.GetComponent<Fun_PFB_History>(), "betPosition", Zeros(10));
        Set(info, "PFB_GAME_HIST", Prefab(hist));
        // One report prefab serves all three report fields.
        GameObject report = Prefab(Obj("PFB_REPORT", null, typeof(Fun_PFB_Report)));
        foreach (string field in new[] { "PFB_GAME_REPORT", "PFB_BALANCE_LOG", "PFB_GAME_TURNOVER" }) Set(info, field, report);

        Set(info, "CalendarObj", Calendar(f).gameObject);

        // The last-wins strip: a number text (child 0) and an x image (child 1) per slot.
        Fun_History history = Add<Fun_History>("Fun_History", canvas);
        // Each slot's number text is child 0 and its x image child 1.
        history.WIn_History_List = Enumerable.Range(0, 10).Select(i =>
        {
            Fun_HistCard card = Add<Fun_HistCard>("Slot" + i, history.gameObject);
            card.MyBG = card.gameObject.AddComponent<Image>();
            card.TxtCard_No = Add<Text>("Number", card.gameObject);
            Set(card, "MyXImage", Add<Image>("X", card.gameObject));
            return card.gameObject;
        }).ToList();
        Add<Fun_EventSystem>("Fun_EventSystem", canvas);

        // The report popups: six tabs, each a button, its image and its panel with the rows.
        YantraPopupManager pm = Add<YantraPopupManager>("YantraPopupManager", canvas);
        // The popup manager starts closed by zero scale.
        GameObject p = Closed(pm.gameObject);
        string[] tabs = { "Cancel", "TicketRecord", "Tab2", "BalanceLog", "BalanceHistory", "ProfitLoss" };
        // One tab per name, each a button and its image, named like "CancelTab".
        List<GameObject> tabButtons = tabs.Select(t => Obj(t + "Tab", p, typeof(Button), typeof(Image))).ToList();
        Set(pm, "popupButtons", tabButtons.Select(x => x.GetComponent<Button>()).ToList());
        Set(pm, "popupButtonImages", tabButtons.Select(x => x.GetComponent<Image>()).ToList());
        // Two colours, green then white.
        Set(pm, "popupButtonColor", new List<Color> { Color.green, Color.white });
        List<GameObject> panels = tabs.Select(t => Obj(t + "Popup", p)).ToList();
        // Panels start inactive.
        panels.ForEach(x => x.SetActive(false));
        Set(pm, "popupObjects", panels);
        // Tab2 (index 2) gets no content area or row prefab.
        foreach (var (i, area, row) in new[] { (0, "cancelContentArea", typeof(YantraCanclePrefeb)), (1, "ticketRecordContentArea", typeof(YantraTicketRecordPrefeb)),
            (3, "balanceLogContentArea", typeof(YantraBalanceLogPrefeb)), (4, "balanceHistoryContentArea", typeof(YantraBalanceHistoryPrefeb)), (5, "profitLossContentArea", typeof(YantraProfitLossPrefeb)) })
        {
            // Each listed panel gets a child named "Content" as its rows' parent.
            Set(pm, area, Obj("Content", panels[i]));
            GameObject prefab = Obj(row.Name, null, row);
            // Only the ticket record row gets ten zero bet positions.
            if (i == 1) Set(prefab.GetComponent(row), "betPosition", Zeros(10));
            // The prefab field is named from the area field: "cancelContentArea" becomes
            // "cancelPrefeb".
            Set(pm, area.Replace("ContentArea", "Prefeb"), Prefab(prefab).GetComponent(row));
        }
        // The ticket record totals sit on panel 1, the TicketRecord panel.
        foreach (string field in new[] { "ticketRecordtotalPurchase", "ticketRecordprofitLoss", "ticketRecordtotalWinning" })
            Set(pm, field, Add<TMP_Text>(field, panels[1]));
        GameObject popupView = Obj("viewObject", p);
        popupView.SetActive(false);
        Set(pm, "viewObject", popupView);
        Set(pm, "yantraViewPrefebs", ViewRows(popupView));
        Set(pm, "yantraNameList", names);

        // The printer gets the yantra names in bet order.
        Set(Add<PrintingManager>("PrintingManager", canvas), "yantraNameList", names);
        // Filled last, so only fields still empty get defaults.
        FillAll(canvas);
    }
}
