/*
 * Drives the yantra 3D game through a scripted Session and checks, with xUnit facts, its board,
 * stakes, tickets, draws, claims, info screens and report popups. Each fact gets in through
 * Yantra.Enter, and most place bets with Yantra.PlaceBet, which first calls BettingOpen so that
 * SecondsLeft shows enough betting time. Draws are awaited by expecting the server's spin and
 * new-round events, with timeouts built from Server's round and spin lengths. A stake costs eleven
 * credit points a unit from a 10000 starting balance, so every expected credit, total and profit
 * figure below follows from that arithmetic.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Entering the 3D yantra game and waiting for its betting time and draws.</summary>
static class Yantra
{
    /// <summary>
    /// Event names of the game's messages: Spin and NewRound are matched as "event name-----" log
    /// lines, while the others are mostly awaited through ExpectData.
    /// </summary>
    public const string Info = "SINGLE_CHANCE_3D_ONE_GAME_INFO", Bet = "SINGLE_CHANCE_3D_ONE_PLACE_BET",
        Spin = "SINGLE_CHANCE_3D_ONE_START_SPIN", NewRound = "SINGLE_CHANCE_3D_ONE_GAME_TIMER_START", Claim = "SINGLE_CHANCE_3D_ONE_CLAIM";

    /// <summary>
    /// The settings pairs go to Session.LoggedIn unchanged. The game is opened from the home
    /// screen's KaliyaBtn, and the method returns only after the game-info data has arrived and a
    /// short wait has passed, so callers can read the board.
    /// </summary>
    public static Session Enter(string user, params (string, string)[] settings)
    {
        Session s = Session.LoggedIn(user, "1234", settings);
        s.Run("press HomeHendler.KaliyaBtn");
        s.ExpectData(Info);
        s.Run("wait 0.5");
        return s;
    }

    /// <summary>Seconds left in the round, as the countdown shows them ("m : ss").</summary>
    public static int SecondsLeft(Session s)
    {
        // The countdown is parsed as minutes and seconds, so "1 : 05" gives 1*60+5 = 65. If the
        // text does not match, int.Parse gets an empty string and throws.
        Match m = Regex.Match(Session.Value(s.Show("YantraGM"), "TimerText"), @"(\d+) : (\d+)");
        return int.Parse(m.Groups[1].Value) * 60 + int.Parse(m.Groups[2].Value);
    }

    /// <summary>Waits, when needed, for a round with at least seconds of betting left.</summary>
    public static void BettingOpen(Session s, int seconds = 5)
    {
        // Betting locks under 20 seconds, so the round needs 20 plus the requested margin left.
        // With the default 5 and 22 seconds showing, the method waits for the next round.
        if (SecondsLeft(s) < 20 + seconds)
        {
            // The timeout covers the rest of the current round, the spin and ten more, which is
            // enough for the next round to start.
            s.Expect("event name-----" + NewRound, Server.Round3D + Server.Spin + 10);
            s.Run("wait 0.3");
        }
    }

    /// <summary>Stakes units on yantra index and places the bet with Enter; returns the ticket id.</summary>
    public static string PlaceBet(Session s, int index, int units)
    {
        BettingOpen(s);
        // Typing units into the button's BetPosition sets that stake, and Return places all staked
        // cells as one ticket.
        s.Run("type BetSystemYantra.numberButtons[" + index + "].BetPosition " + units, "key Return");
        // Takes the ticket id from the bet data. If the data holds no ticket_id, the group is
        // unmatched and an empty string is returned.
        return Regex.Match(s.ExpectData(Bet), "\"ticket_id\":\"(\\w+)\"").Groups[1].Value;
    }

    /// <summary>
    /// Dumps the game object again on each call, so the value read is always current.
    /// </summary>
    public static string Shown(Session s, string path) => Session.Value(s.Show("YantraGM"), path);
}

public class YantraBoardJobs
{
    [Fact]
    public void Enter_ShowsTheRoundAndLocksBettingUnder20Seconds()
    {
        using (Session s = Yantra.Enter("user13"))
        {
            string board = s.Show("YantraGM");
            Assert.Equal("10000", Session.Value(board, "CraditAmountText"));
            Assert.Equal("user13", Session.Value(board, "UserNameText"));
            Assert.Matches(@"^\d\d:\d\d [AP]M$", Session.Value(board, "DrawTimerTxt"));
            Assert.StartsWith("Draw ", Session.Value(board, "note_1"));
            // The board must list ten past results, each with a non-empty name.
            Assert.Equal(10, Regex.Matches(board, @"LastResults/Result\d/NameTxt: \w").Count);
            int left = Yantra.SecondsLeft(s);
            // OkBet shows no state marker only while betting is open. It is checked only with at
            // least 21 seconds left, so the lock cannot fall between the read and the assert.
            if (left >= 21) Assert.Equal("", Session.Value(board, "OkBet"));
            // Waiting left minus 18 seconds lands at about 18 seconds left, inside the lock. For
            // example, with 50 seconds left the test waits 32.
            s.Run("wait " + Math.Max(0, left - 18));
            Assert.Equal("(locked)", Session.Value(s.Show("YantraGM"), "OkBet"));
            Assert.Equal("(locked)", Yantra.Shown(s, "QuitButton"));
        }
    }

    [Fact]
    public void Stakes_ChargeElevenAUnitAndRefund()
    {
        using (Session s = Yantra.Enter("user14"))
        {
            Yantra.BettingOpen(s, 8);
            // Thirteen units cost 13*11 = 143, so the credit drops from 10000 to 9857, and the
            // total shows units and points.
            s.Run("type BetSystemYantra.numberButtons[3].BetPosition 3", "type BetSystemYantra.numberButtons[0].BetPosition 10");
            Assert.Equal("9857", Yantra.Shown(s, "CraditAmountText"));
            Assert.Equal("13 / 143", Yantra.Shown(s, "TotalBetText"));
            // Typing replaces a stake rather than adding to it: 1+10 = 11 units cost 121, which
            // leaves 9879.
            s.Run("type BetSystemYantra.numberButtons[3].BetPosition 1");
            Assert.Equal("9879", Yantra.Shown(s, "CraditAmountText"));
            // 999 more units would cost 10989, which is more than the credit, so the stake is
            // refused with CreditError and the Shree cell shows "99".
            s.Run("type BetSystemYantra.numberButtons[0].BetPosition 999");
            string board = s.Show("YantraGM");
            Assert.Equal("Not Enough Credit Points !!", Session.Value(board, "CreditError"));
            Assert.Equal("99", Session.Value(board, "Board/Shree/BetPosition"));
            // F2 clears every stake and refunds it, returning the credit to 10000.
            s.Run("key F2");
            Assert.Equal("10000", Yantra.Shown(s, "CraditAmountText"));
            // F3 opens the all-bet field: 5 units on each of the ten cells is 50 units, or 550
            // points, which gives 9450.
            s.Run("key F3", "type YantraGM.allBetInputField 5", "key Return");
            board = s.Show("YantraGM");
            Assert.Equal("9450", Session.Value(board, "CraditAmountText"));
            Assert.Equal("5", Session.Value(board, "Board/Meditation/BetPosition"));
            s.Run("key F2");
            Assert.Equal("10000", Yantra.Shown(s, "CraditAmountText"));
        }
    }

    [Fact]
    public void PlaceBet_PrintsTheTicketAndF4PrintsItAgain()
    {
        using (Session s = Yantra.Enter("user15"))
        {
            Yantra.BettingOpen(s);
            // With nothing staked, Return and F5 must not send a bet message.
            s.Run("key Return", "key F5", "wait 0.3");
            Assert.True(s.Absent("SEND ::{\"en\":\"" + Yantra.Bet));
            // The time is taken before the bet so that Printer.WaitFor only matches jobs printed
            // after it.
            DateTime since = DateTime.Now;
            string ticket = Yantra.PlaceBet(s, 4, 2);
            string printed = Printer.WaitFor(ticket, since);
            Assert.Contains("Planet", printed);
            // Two units at eleven points give 22.
            Assert.Contains("Total Point : 22", printed);
            DateTime reprint = DateTime.Now;
            // The reprint is searched from one second after its start mark, so the first printout
            // of the same ticket is not found again.
            s.Run("wait 1", "key F4");
            Assert.Contains("Planet", Printer.WaitFor(ticket, reprint.AddSeconds(1)));
        }
    }

    [Fact]
    public void NoPrinter_ShowsThePrintError()
    {
        // CUPS_SERVER points at a path that does not exist, so printing the ticket finds no
        // printer and the popup reports it.
        using (Session s = Yantra.Enter("user09", ("CUPS_SERVER", "/nonexistent")))
        {
            Yantra.PlaceBet(s, 2, 1);
            s.Run("wait 0.5");
            string msg = s.Show("CommenMSG");
            Assert.Equal("PRINT ERROR", Session.Value(msg, "MSG_Popup/Txt_Title"));
            Assert.Equal("No printers are installed.", Session.Value(msg, "MSG_Popup/Txt_Message"));
        }
    }

    [Fact]
    public void Cancel_RefundsTheLastTicketOfTheRound()
    {
        using (Session s = Yantra.Enter("user16"))
        {
            // Four units cost 44, leaving 9956.
            Yantra.PlaceBet(s, 1, 4);
            s.Run("wait 0.5");
            Assert.Equal("9956", Yantra.Shown(s, "CraditAmountText"));
            s.Run("press YantraGM.CancelBet");
            s.ExpectData("SINGLE_CHANCE_3D_ONE_CANCEL_BET");
            s.Run("wait 0.5");
            Assert.Equal("10000", Yantra.Shown(s, "CraditAmountText"));
            // After the refund the round has no ticket left to cancel, so a second press ends in
            // the GAME CANCEL ERROR popup.
            s.Run("press YantraGM.CancelBet");
            s.Expect("event name-----SINGLE_CHANCE_3D_ONE_CANCEL_BET");
            s.Run("wait 0.5");
            Assert.Equal("GAME CANCEL ERROR", Session.Value(s.Show("CommenMSG"), "MSG_Popup/Txt_Title"));
        }
    }

    [Fact]
    public void BalanceButtonHidesTheCreditAndQuitGoesHome()
    {
        using (Session s = Yantra.Enter("user17"))
        {
            // The balance button toggles the credit: while it is hidden, the credit text has no
            // value and stars are shown instead.
            s.Run("press YantraGM.balanceButton");
            string board = s.Show("YantraGM");
            Assert.Null(Session.Value(board, "CraditAmountText"));
            Assert.Equal("*****", Session.Value(board, "starText"));
            s.Run("press YantraGM.balanceButton");
            Assert.Equal("10000", Yantra.Shown(s, "CraditAmountText"));
            // Escape closes the game, which sends the close message and returns to home, where the
            // chips show the same balance.
            s.Run("key Escape");
            s.ExpectData("SINGLE_CHANCE_3D_ONE_CLOSE_GAME");
            s.Expect("Current DATE");
            Assert.Equal("₹10000", Session.Value(s.Show("HomeHendler"), "TxtTotalChips"));
        }
    }

    [Fact]
    public void Language_ChosenOnHomeShowsOnTheYantraLabels()
    {
        // The user is logged in without entering the game, so the language is changed on home
        // before the yantra board loads.
        using (Session s = Session.LoggedIn("user18"))
        {
            s.Run("type HomeHendler.languageDD Hindi", "press HomeHendler.KaliyaBtn");
            s.ExpectData(Yantra.Info);
            s.Run("wait 0.5");
            string board = s.Show("YantraGM");
            Assert.Equal("वास्तु", Session.Value(board, "Board/Vastu/Vastu"));
            Assert.Equal("खरीदें", Session.Value(board, "OkBet/Purchase"));
            // The range is the Unicode Devanagari block, so the newest result name must be in
            // Hindi too.
            Assert.Matches("^[\u0900-\u097F, ]+$", Session.Value(board, "LastResults/Result9/NameTxt"));
            // The prefs file is read only after the player logs its quit, and the chosen language
            // must be saved there.
            s.Run("quit");
            s.Expect("player: quit");
            Assert.Contains("\"s_stringLanguage\":\"Hindi\"", System.IO.File.ReadAllText(s.PrefsFile));
        }
    }
}

public class YantraDrawJobs
{
    [Fact]
    public void Draw_ShowsTheResultAndTheTicketIsClaimedByBarcode()
    {
        using (Session s = Yantra.Enter("user19"))
        {
            // Three units go on index 3, the cell that these tests expect to win with the Vastu
            // result.
            string ticket = Yantra.PlaceBet(s, 3, 3);
            // A claim sent before the draw is answered with a request to wait for the round end.
            s.Run("type YantraGM.barcodeInputField " + ticket, "key Return");
            s.ExpectData(Yantra.Claim);
            s.Run("wait 0.3");
            Assert.Equal("Wait for the round end", Session.Value(s.Show("CommenMSG"), "MSG_Popup/Txt_Message"));

            s.Expect("event name-----" + Yantra.Spin, Server.Round3D + 10);
            // The wait after the spin event lets the result reach the board, and betting is open
            // again at that point.
            s.Run("wait 4.5");
            string board = s.Show("YantraGM");
            Assert.Equal("Vastu", Session.Value(board, "resultImage"));
            Assert.Equal("", Session.Value(board, "OkBet"));
            s.Expect("event name-----" + Yantra.NewRound, Server.Spin + 5);
            s.Run("wait 0.3");
            // The newest result is placed in the last slot, Result9.
            Assert.Equal("Vastu", Yantra.Shown(s, "LastResults/Result9/NameTxt"));

            // The invalid barcode "ABC" is entered and the field is then cleared. The later Absent
            // check confirms that it was never sent as a claim.
            s.Run("type YantraGM.barcodeInputField ABC", "key Return", "type YantraGM.barcodeInputField ");
            DateTime since = DateTime.Now;
            s.Run("key Return " + ticket + "\\n");
            s.ExpectData(Yantra.Claim);
            s.Run("wait 0.3");
            // The claim message names the three winning units.
            Assert.Equal("Silver Coin 3.", Session.Value(s.Show("CommenMSG"), "MSG_Popup/Txt_Message"));
            Assert.True(s.Absent("\"ticketID\":\"ABC\""));
            string slip = Printer.WaitFor(ticket, since);
            Assert.Contains("Claim Slip", slip);
            Assert.Contains("Silver Coin 3", slip);
        }
    }
}

public class YantraInfoJobs
{
    /// <summary>
    /// Path prefix of the rows in the history and report list.
    /// </summary>
    const string Rows = "Scroll_HistAndReport/Game_InfoContent/";

    [Fact]
    public void InfoScreen_HistoryDetailsClaimReportLogsTurnoverAndEscape()
    {
        using (Session s = Yantra.Enter("user20"))
        {
            // The two bets cost 22 and 11, which the report later shows as 33 played.
            string win = Yantra.PlaceBet(s, 3, 2);
            string loss = Yantra.PlaceBet(s, 6, 1);
            s.Expect("event name-----" + Yantra.Spin, Server.Round3D + 10);
            s.Run("call Fun_GameInfo.OPEN_INFO_SCREEN");
            s.ExpectData("SINGLE_CHANCE_3D_ONE_GAME_HISTORY");
            s.Run("call Fun_GameInfo.OPEN_FULL_DETAILS", "wait 0.5");
            string info = s.Show("Fun_GameInfo");
            // The newest ticket, the losing one, is listed first and is the one that full details
            // shows.
            Assert.Equal(loss, Session.Value(info, Rows + "PFB_GAME_HIST(Clone)/TxtGame_ID"));
            Assert.Contains("PFB_GAME_HIST(Clone)/Txt_Status: Not claim", info);
            Assert.Equal(loss, Session.Value(info, "FullDetailsBox/Txt_TicketID_Details"));
            Assert.Equal("Vastu", Session.Value(info, "FullDetailsBox/Txt_Result_Details"));

            // Selecting row 1 shows the winning ticket, where 2 units on cell 3 win 200, and cell
            // 6 has no quantity on that ticket.
            s.Run("call Fun_PFB_History[1].ON_ROW_Click", "call Fun_GameInfo.OPEN_VIEW_DETAILS", "wait 0.5");
            info = s.Show("Fun_GameInfo");
            Assert.Equal(win, Session.Value(info, "FullDetailsBox/Txt_TicketID_Details"));
            Assert.Equal("200", Session.Value(info, "viewObject/Row3/Win"));
            Assert.Null(Session.Value(info, "viewObject/Row6/Qty"));

            // Return claims the ticket selected in the details.
            s.Run("key Return");
            s.ExpectData(Yantra.Claim);
            s.Run("wait 0.3");
            Assert.Equal("Silver Coin 2.", Session.Value(s.Show("CommenMSG"), "MSG_Popup/Txt_Message"));

            s.Run("call Fun_GameInfo.CLICK_GAME_REPORT");
            s.ExpectData("SINGLE_CHANCE_3D_ONE_REPORT");
            s.Run("wait 0.3");
            info = s.Show("Fun_GameInfo");
            // The report sums the round: 33 played and 200 claimed.
            Assert.Equal("33", Session.Value(info, Rows + "PFB_REPORT(Clone)/TxtPlay"));
            Assert.Equal("200", Session.Value(info, Rows + "PFB_REPORT(Clone)/TxtClaim"));
            s.Run("call Fun_GameInfo.CLICK_BALANCE_LOGS");
            s.ExpectData("WALLET_LOGS");
            s.Run("call Fun_GameInfo.OPEN_GAME_TURNOVER_SCREEN");
            s.ExpectData("SINGLE_CHANCE_3D_ONE_GAME_TURNOVER");
            s.Run("wait 0.5");
            info = s.Show("Fun_GameInfo");
            Assert.Contains(Rows + "PFB_REPORT(Clone)/TxtClaim: BET", info);
            Assert.Equal("10000", Session.Value(info, "GAME_TURNOVER_SCREEN/Game_TurnoverContent/PFB_REPORT(Clone)/TxtName"));

            // Each Escape closes the top screen: turnover first, then two inner views, and only
            // the fourth Escape hides the info screen.
            s.Run("key Escape", "wait 0.5");
            Assert.Contains("(hidden)", s.Show("Fun_GameInfo.GAME_TURNOVER_SCREEN"));
            Assert.DoesNotContain("(hidden)", s.Show("Fun_GameInfo"));
            s.Run("key Escape", "wait 0.4", "key Escape", "wait 0.4");
            Assert.DoesNotContain("(hidden)", s.Show("Fun_GameInfo"));
            s.Run("key Escape", "wait 0.4");
            Assert.Contains("(hidden)", s.Show("Fun_GameInfo"));
        }
    }

    [Fact]
    public void InfoScreen_DatesCancelReprintAndAllClaim()
    {
        using (Session s = Yantra.Enter("user21"))
        {
            s.Run("call Fun_GameInfo.OPEN_INFO_SCREEN");
            s.ExpectData("SINGLE_CHANCE_3D_ONE_GAME_HISTORY");
            // Reprint with no ticket selected must not leave the loader showing.
            s.Run("call Fun_GameInfo.CLICL_REPRINT", "wait 0.2");
            Assert.Null(Session.Value(s.Show("PreeLoader"), "Loader"));
            // Picking the first calendar item sets the start date to the first of the month, so
            // the filter runs from 1/M/yyyy up to today as d/M/yyyy.
            s.Run("call Fun_GameInfo.CLICK_FROM_CALANDR", "call CalendarDateItem[0].OnDateItemClick", "call Fun_GameInfo.CLICL_VIEW");
            DateTime now = DateTime.Now;
            s.Expect("\"is_filter\":true,\"start_date\":\"1/" + now.Month + "/" + now.Year + "\",\"end_date\":\"" + now.ToString("d/M/yyyy") + "\"");
            Assert.Equal("1-" + now.Month + "-" + now.Year, Session.Value(s.Show("Fun_GameInfo"), "TxtFrom_CAL"));
            // Refresh resets the from date to today.
            s.Run("call Fun_GameInfo.CLICK_REFRESH");
            Assert.Equal(now.ToString("d/M/yyyy"), Session.Value(s.Show("Fun_GameInfo"), "TxtFrom_CAL"));
            s.Run("call Fun_GameInfo.CLOSE_INFO_SCREEN", "wait 0.4");

            string win = Yantra.PlaceBet(s, 3, 1);
            // The winning ticket belongs to the earlier round. The open ticket is placed in the
            // new round, so cancel and reprint act on it.
            s.Expect("event name-----" + Yantra.NewRound, Server.Round3D + Server.Spin + 10);
            string open = Yantra.PlaceBet(s, 0, 1);
            s.Run("call Fun_GameInfo.OPEN_INFO_SCREEN");
            s.ExpectData("SINGLE_CHANCE_3D_ONE_GAME_HISTORY");
            s.Run("call Fun_GameInfo.CLICK_CENCEL_BET");
            s.ExpectData("SINGLE_CHANCE_3D_ONE_CANCEL_BET");
            s.ExpectData("SINGLE_CHANCE_3D_ONE_GAME_HISTORY");
            s.Run("wait 0.3");
            Assert.Contains("PFB_GAME_HIST(Clone)/Txt_Status: Canceled", s.Show("Fun_GameInfo"));
            DateTime since = DateTime.Now;
            s.Run("call Fun_GameInfo.CLICL_REPRINT");
            Assert.Contains("Shree", Printer.WaitFor(open, since));
            s.Run("call Fun_GameInfo.CLICK_ALL_CLAIM");
            s.ExpectData("SINGLE_CHANCE_3D_ONE_ALL_CLAIM");
            // After all-claim, the history must report the winning ticket with status 3.
            Assert.Matches("\"ticket_id\":\"" + win + "\"[^}]*\"status\":3", s.ExpectData("SINGLE_CHANCE_3D_ONE_GAME_HISTORY"));
            s.Run("wait 0.3");
            Assert.Contains("PFB_GAME_HIST(Clone)/Txt_Status: Claim", s.Show("Fun_GameInfo"));
        }
    }
}

public class YantraPopupJobs
{
    /// <summary>
    /// Path prefix of each ticket row in the ticket record popup.
    /// </summary>
    const string Records = "TicketRecordPopup/Content/YantraTicketRecordPrefeb(Clone)/";

    [Fact]
    public void ReportPopups_FillFromTheServerAndClaimTakesMoney()
    {
        using (Session s = Yantra.Enter("user22"))
        {
            // Three tickets cost 22+11+11. Cancel refunds the last one, which leaves 33 played.
            string win = Yantra.PlaceBet(s, 3, 2);
            Yantra.PlaceBet(s, 6, 1);
            string cancelled = Yantra.PlaceBet(s, 7, 1);
            s.Run("press YantraGM.CancelBet");
            s.Expect("event name-----SINGLE_CHANCE_3D_ONE_CANCEL_BET");
            s.Run("call YantraPopupManager.PopupButtonClicked 0");
            s.ExpectData("cancelbetReport");
            s.Run("wait 0.3");
            Assert.Equal(cancelled, Session.Value(s.Show("YantraPopupManager"), "CancelPopup/Content/YantraCanclePrefeb(Clone)/TicketName"));

            s.Run("call YantraPopupManager.PopupButtonClicked 1");
            s.ExpectData("TicketRecordReport");
            s.Run("wait 0.3");
            // The claim button stays locked while the round is open.
            Assert.Equal("(locked)", Session.Value(s.Show("YantraPopupManager"), Records + "claim"));
            // Calling ClaimClicked directly still reaches the server, which answers with status 4
            // and the round-end message.
            s.Run("call YantraTicketRecordPrefeb[1].ClaimClicked");
            Assert.Contains("\"status\":4", s.ExpectData("takeMoney"));
            s.Run("wait 0.3");
            Assert.Equal("Wait For The Round End", Session.Value(s.Show("YantraGM"), "ErrorPopup/ErrorPopupText"));

            s.Expect("event name-----" + Yantra.Spin, Server.Round3D + 10);
            s.Run("call YantraPopupManager.PopupButtonClicked 1");
            s.ExpectData("TicketRecordReport");
            s.Run("wait 0.3");
            string records = s.Show("YantraPopupManager");
            Assert.Contains(Records + "Barcode: " + win + "\n" + Records + "Quantity: 2\n" + Records + "Win: 200", records);
            // Profit and loss is played minus won: 33 - 200 = -167.
            Assert.Equal("-167", Session.Value(records, "TicketRecordPopup/ticketRecordprofitLoss"));
            s.Run("press YantraTicketRecordPrefeb[1].claim");
            Assert.Contains("\"status\":1", s.ExpectData("takeMoney"));
            s.Run("wait 0.5");
            // Credit after the paid claim is 10000 - 33 + 200 = 10167.
            Assert.Equal("10167", Yantra.Shown(s, "CraditAmountText"));
            // The losing ticket's claim returns status 2 and the better-luck popup.
            s.Run("call YantraTicketRecordPrefeb[0].ClaimClicked");
            Assert.Contains("\"status\":2", s.ExpectData("takeMoney"));
            s.Run("wait 0.3");
            Assert.Equal("Better Luck Next Time", Yantra.Shown(s, "BLNTPopup/Text"));

            // Popup 3 reloads ticket records. Popup 4 loads the balance history, which must list
            // the cancel refund without opening BalanceLogPopup.
            s.Run("call YantraPopupManager.PopupButtonClicked 3");
            s.ExpectData("TicketRecordReport");
            s.Run("call YantraPopupManager.PopupButtonClicked 4");
            s.ExpectData("BalanceHistoryReport");
            s.Run("wait 0.3");
            string history = s.Show("YantraPopupManager");
            Assert.Contains("Discription: Cancel of ticket " + cancelled, history);
            Assert.DoesNotContain("BalanceLogPopup", history);
        }
    }
}

public class YantraRules
{
    [Fact]
    public void AllBetOverCreditIsRefused_AndClosedBettingRevertsEdits()
    {
        using (Session s = Yantra.Enter("user24"))
        {
            Yantra.BettingOpen(s, 3);
            // Four units on index 2 cost 44. The all-bet of 100 would be 100*10*11 = 11000, more
            // than the 9956 left, so it is refused and no cell changes.
            s.Run("type BetSystemYantra.numberButtons[2].BetPosition 4", "key F3", "type YantraGM.allBetInputField 100", "key Return");
            string board = s.Show("YantraGM");
            Assert.Equal("Not Enough Credit Points !!", Session.Value(board, "CreditError"));
            Assert.Equal("", Session.Value(board, "Board/Shree/BetPosition"));
            Assert.Equal("9956", Session.Value(board, "CraditAmountText"));
            // Escape closes the all-bet field, and the wait reaches the lock under 20 seconds.
            s.Run("key Escape", "wait " + Math.Max(0, Yantra.SecondsLeft(s) - 18));
            // Edits typed while betting is locked are reverted, so both cells and the credit keep
            // their values.
            s.Run("type BetSystemYantra.numberButtons[2].BetPosition 9", "type BetSystemYantra.numberButtons[5].BetPosition 2");
            board = s.Show("YantraGM");
            Assert.Equal("4", Session.Value(board, "Board/Sudarshan/BetPosition"));
            Assert.Equal("", Session.Value(board, "Board/Love/BetPosition"));
            Assert.Equal("9956", Session.Value(board, "CraditAmountText"));
            s.Run("key Return", "key F5", "show CommenMSG");
            // Waits up to 20 for the first line that is either a bet being sent or the popup dump.
            // The popup has to come first, which shows that no bet was sent after the lock.
            Assert.Equal("[CommenMSG]", s.Expect(l => l == "[CommenMSG]" || l.StartsWith("SEND ::{\"en\":\"" + Yantra.Bet), "the bet or the popup", 20));
        }
    }
}
