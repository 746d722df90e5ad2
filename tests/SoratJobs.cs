/*
 * Tests for the Sorat game, built on the Sorat helpers. Enter logs in and opens the game.
 * BettingOpen reads the board and, if betting is closed or nearly over, waits for the next round.
 * Stake selects a chip and clicks boxes, and PlaceBet chains these steps, presses Return and
 * returns the ticket id from the bet payload. The server's fixed Kite winner lets the tests
 * predict payouts, and each test uses its own user so their balances stay apart.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Entering the Sorat game and waiting for its betting time.</summary>
static class Sorat
{
    /// <summary>
    /// Event names the player logs after "event name-----", and that ExpectData waits for.
    /// </summary>
    public const string Info = "LUCKY_SORAT_GAME_INFO", Bet = "LUCKY_SORAT_PLACE_BET", NewRound = "LUCKY_SORAT_GAME_TIMER_START",
        Spin = "LUCKY_SORAT_START_SPIN", Win = "LUCKY_SORAT_WIN";

    public static Session Enter(string user, params (string, string)[] settings)
    {
        // The settings go to the player's environment, not to the server.
        Session s = Session.LoggedIn(user, "1234", settings);
        s.Run("press HomeHendler.SoratBtn");
        s.ExpectData(Info);
        // The short wait lets the board draw the game info just received.
        s.Run("wait 0.5");
        return s;
    }

    /// <summary>Waits, when needed, for a round with betting open for a few seconds more.</summary>
    public static void BettingOpen(Session s)
    {
        string board = s.Show("Sorat_Manager");
        // TryParse leaves left at 0 when the timer text is missing or not a number, which forces a
        // wait.
        int.TryParse(Session.Value(board, "Sorat_Timmerhendler/TXT_Timer_Counter"), out int left);
        // Value gives "" for a BTN_BET line with no value, which means the button is neither
        // locked nor missing. With 13 seconds left, or a "(locked)" button, the helper waits for
        // the next timer-start event for up to 20 + 6 + 10 = 36 seconds.
        if (Session.Value(board, "BTN_BET") != "" || left < 14)
        {
            s.Expect("event name-----" + NewRound, Server.RoundSorat + Server.Spin + 10);
            s.Run("wait 0.3");
        }
    }

    /// <summary>Picks the chip (1, 5, 10, 50, 100, 500 are chips 0-5) and clicks each box once.</summary>
    public static void Stake(Session s, int chip, params string[] boxes)
    {
        // The index picks a chip: 0 = 1, 1 = 5, 2 = 10, 3 = 50, 4 = 100, 5 = 500. Two clicks with
        // chip 2 stake 20.
        s.Run("press Sorat_Betselection[" + chip + "].gameObject");
        foreach (string box in boxes) s.Run("click " + box);
    }

    public static string PlaceBet(Session s, int chip, params string[] boxes)
    {
        BettingOpen(s);
        Stake(s, chip, boxes);
        // Return places the staked bet.
        s.Run("key Return");
        // Groups[1].Value is "" when the payload holds no ticket_id.
        return Regex.Match(s.ExpectData(Bet), "\"ticket_id\":\"(\\w+)\"").Groups[1].Value;
    }

    public static string Shown(Session s, string path) => Session.Value(s.Show("Sorat_Manager"), path);
}

/// <summary>
/// xUnit puts each test class in its own collection, so the four classes here run in parallel,
/// within the six-thread limit.
/// </summary>
public class SoratBoardJobs
{
    [Fact]
    public void Enter_ShowsTheGameAndARejoinRedrawsTheBet()
    {
        using (Session s = Sorat.Enter("user26", ("GS_PRINT_V", "false")))
        {
            string board = s.Show("Sorat_Manager");
            Assert.Matches(@"^GAME ID : \d+$", Session.Value(board, "TxtGameID"));
            Assert.Equal("10000", Session.Value(board, "TxtTotalBalance"));
            Assert.Equal("1", Session.Value(board, "TxtMin_IN"));
            Assert.Equal("5000", Session.Value(board, "TxtMax_IN"));
            Assert.Matches(@"^\d\d:\d\d [AP]M$", Session.Value(board, "Txt_DROW_TIME"));
            // The board keeps ten past winners, in slots Slot0 to Slot9.
            Assert.Equal(10, Regex.Matches(board, @"Sorat_History/Slot\d \[image\]: \w+").Count);

            // Two clicks with chip 2 stake 20 on Kite. After leaving and coming back in the same
            // round, the server reports that 20, and the board redraws it with the bet button
            // locked.
            Sorat.PlaceBet(s, 2, "Kite", "Kite");
            s.Run("call Sorat_Manager.CLOSE_GAME");
            s.Expect("Current DATE");
            s.Run("press HomeHendler.SoratBtn");
            Assert.Contains("\"user_total_bet_amount\":20", s.ExpectData(Sorat.Info));
            s.Run("wait 0.5");
            board = s.Show("Sorat_Manager");
            Assert.Equal("20", Session.Value(board, "Kite/BetBox/Text"));
            Assert.Equal("(locked)", Session.Value(board, "BTN_BET"));
        }
    }

    [Fact]
    public void Stakes_ChipsClicksDoubleClearRepeatAndTheLimit()
    {
        using (Session s = Sorat.Enter("user27"))
        {
            Sorat.BettingOpen(s);
            // Three stakes of 10 give Kite 20 and Sun 10, so 30 is played and the balance drops
            // from 10000 to 9970.
            Sorat.Stake(s, 2, "Kite", "Kite", "Sun");
            string board = s.Show("Sorat_Manager");
            Assert.Equal("20", Session.Value(board, "Kite/BetBox/Text"));
            Assert.Equal("9970", Session.Value(board, "TxtTotalBalance"));
            Assert.Equal("30", Session.Value(board, "TxtPlayChips"));
            // Right-clicking Sun removes its 10. Double then raises Kite from 20 to 40, so the
            // balance is 10000 - 40 = 9960.
            s.Run("click Sun right", "call Sorat_Manager.CLICK_DOUBLE");
            board = s.Show("Sorat_Manager");
            Assert.Null(Session.Value(board, "Sun/BetBox/Text"));
            Assert.Equal("40", Session.Value(board, "Kite/BetBox/Text"));
            Assert.Equal("9960", Session.Value(board, "TxtTotalBalance"));
            s.Run("call Sorat_Manager.CLICK_CLEAR");
            Assert.Equal("10000", Sorat.Shown(s, "TxtTotalBalance"));

            // Eleven 500 chips would be 5500. The box stops at the 5000 limit shown as TxtMax_IN,
            // and Double cannot raise it further, leaving a balance of 5000.
            Sorat.Stake(s, 5, "Ball", "Ball", "Ball", "Ball", "Ball", "Ball", "Ball", "Ball", "Ball", "Ball", "Ball");
            s.Run("call Sorat_Manager.CLICK_DOUBLE");
            board = s.Show("Sorat_Manager");
            Assert.Equal("5000", Session.Value(board, "Ball/BetBox/Text"));
            Assert.Equal("Bet Limit 5000 !", Session.Value(board, "TxtAdminText"));
            Assert.Equal("5000", Session.Value(board, "TxtTotalBalance"));
            s.Run("key Return");
            s.ExpectData(Sorat.Bet);
            // Repeat after placing shows the same 5000 stake and locks its button.
            s.Run("call Sorat_Manager.CLICK_REPET");
            board = s.Show("Sorat_Manager");
            Assert.Equal("5000", Session.Value(board, "Ball/BetBox/Text"));
            Assert.Equal("(locked)", Session.Value(board, "BTN_REPET"));
        }
    }

    [Fact]
    public void PlaceBet_PrintsTheTicketWithItsLabels()
    {
        using (Session s = Sorat.Enter("user28"))
        {
            Sorat.BettingOpen(s);
            // Return with nothing staked must send no bet.
            s.Run("key Return", "wait 0.2");
            Assert.True(s.Absent("SEND ::{\"en\":\"" + Sorat.Bet));
            DateTime since = DateTime.Now;
            string ticket = Sorat.PlaceBet(s, 2, "Kite", "Kite", "Sun");
            // The ticket id returned by PlaceBet must appear in the printed PDF.
            string printed = Printer.WaitFor(ticket, since);
            Assert.Contains("Game Name : TITLI", printed);
            Assert.Matches(@"7 KITE\s+20", printed);
            Assert.Matches(@"3 SUN\s+10", printed);
            Assert.Contains("Total Point : 30", printed);
            // The board's stakes are cleared once the bet is placed.
            Assert.Null(Sorat.Shown(s, "Kite/BetBox/Text"));

            // Back into the same round, more tickets may be bought.
            s.Run("call Sorat_Manager.CLOSE_GAME");
            s.Expect("Current DATE");
            s.Run("press HomeHendler.SoratBtn");
            // Re-entering keeps the round's earlier 30 as the user's total, and a further ticket
            // can still be bought.
            Assert.Contains("\"user_total_bet_amount\":30", s.ExpectData(Sorat.Info));
            s.Run("wait 0.5");
            since = DateTime.Now;
            // Chip 0 stakes 1 on Gariyo, which the ticket prints as SPINNING TOP.
            Sorat.Stake(s, 0, "Gariyo");
            s.Run("key Return");
            string bet = s.ExpectData(Sorat.Bet);
            Assert.Contains("\"card_details\":{\"Gariyo\":1}", bet);
            Assert.Matches(@"8 SPINNING TOP\s+1", Printer.WaitFor(Regex.Match(bet, "\"ticket_id\":\"(\\w+)\"").Groups[1].Value, since));
        }
    }
}

public class SoratRoundJobs
{
    [Fact]
    public void Round_CountsDownLocksSpinsToTheWinnerAndCongratulates()
    {
        using (Session s = Sorat.Enter("user29"))
        {
            // Enter may land mid-round, so the limit covers a whole round and spin before the next
            // game starts.
            s.Expect("event name-----LUCKY_SORAT_INIT_GAME", Server.RoundSorat + Server.Spin + 10);
            s.Run("wait 0.2");
            // SORAT_INIT_SECONDS is 2, so the countdown before a game is a single digit.
            Assert.Matches(@"^Game \d+ starts in \d$", Sorat.Shown(s, "TxtAdminText"));
            s.Expect("event name-----" + Sorat.NewRound, 10);
            // Kite gets 20 and Rose 10, so 30 is staked.
            Sorat.PlaceBet(s, 2, "Kite", "Kite", "Rose");
            // Waiting RoundSorat - 9 = 11 seconds moves into the round's last seconds, where the
            // bet button is locked and clicks no longer stake.
            s.Run("wait " + (Server.RoundSorat - 9));
            string board = s.Show("Sorat_Manager");
            Assert.Equal("(locked)", Session.Value(board, "BTN_BET"));
            s.Run("click Sun");
            Assert.Null(Sorat.Shown(s, "Sun/BetBox/Text"));

            s.Expect("event name-----" + Sorat.Spin, 15);
            s.ExpectData("LUCKY_SORAT_WINNER_DECLARE", 10);
            // Kite is the fixed winner, so 20 staked on Kite pays 200. The balance then reads
            // 10000 - 30 + 200 = 10170.
            Assert.Contains("\"total_win_amount\":200", s.ExpectData(Sorat.Win, 5));
            s.Run("wait 1.5");
            board = s.Show("Sorat_Manager");
            Assert.Equal("Kite", Session.Value(board, "Kite/KiteWinAnim"));
            Assert.Null(Session.Value(board, "Rose/RoseWinAnim"));
            // Slot9 holds the newest winner.
            Assert.Equal("Kite", Session.Value(board, "Sorat_History/Slot9"));
            Assert.Equal("10170", Session.Value(board, "TxtTotalBalance"));
            Assert.Equal("200", Session.Value(s.Show("Sorat_Congratulation"), "TXT_WON_AMOUNT"));
        }
    }

    [Fact]
    public void LastTenSeconds_PlacesTheStakedBetByItself()
    {
        // With GS_LAST_10SEC_BET on, a staked bet is not sent at once; it is placed near the end
        // of the round.
        using (Session s = Sorat.Enter("user31", ("GS_LAST_10SEC_BET", "true")))
        {
            Sorat.BettingOpen(s);
            // Chip 1 stakes 5 on Cow, which the automatic bet must carry as {"Cow":5}.
            Sorat.Stake(s, 1, "Cow");
            Assert.True(s.Absent("SEND ::{\"en\":\"" + Sorat.Bet));
            // The wait may last up to a whole round.
            Assert.Contains("\"card_details\":{\"Cow\":5}", s.ExpectData(Sorat.Bet, Server.RoundSorat));
            s.Run("wait 0.3");
            Assert.Equal("(locked)", Sorat.Shown(s, "BTN_BET"));
        }
    }
}

/// <summary>
/// Covers claiming winnings by ticket id and by auto claim.
/// </summary>
public class SoratClaimJobs
{
    [Fact]
    public void TicketClaimById_ShowsTheWinAndResetsTheBoardTexts()
    {
        using (Session s = Sorat.Enter("user32"))
        {
            // The 26-second wait is longer than a 20-second round plus a 6-second spin, so the
            // Kite ticket has been decided when the game is opened again.
            string ticket = Sorat.PlaceBet(s, 2, "Kite");
            s.Run("call Sorat_Manager.CLOSE_GAME", "wait 26", "press HomeHendler.SoratBtn");
            s.ExpectData(Sorat.Info, 40);
            s.Expect("event name-----" + Sorat.NewRound, Server.RoundSorat + Server.Spin + 10);
            // "abc" is not a ticket id, so no claim request carrying a ticketID may be sent.
            s.Run("type Sorat_ScenTicket.Input_Claim_Ticket abc", "wait 0.2");
            Assert.True(s.Absent("\"ticketID\""));
            // The lower-case id is still accepted. A stake of 10 on the winning Kite pays 100.
            s.Run("type Sorat_ScenTicket.Input_Claim_Ticket " + ticket.ToLower(), "wait 0.2");
            Assert.Contains("\"total_win_amount\":100", s.ExpectData("LUCKY_SORAT_CLAIM_TICKET"));
            s.Run("wait 1.5");
            string board = s.Show("Sorat_Manager");
            Assert.Equal("WIN : ₹0", Session.Value(board, "TxtWinChips"));
            Assert.Equal("0", Session.Value(board, "TxtPlayChips"));
            Assert.Equal("100", Session.Value(s.Show("Sorat_Congratulation"), "TXT_WON_AMOUNT"));
            // Claiming the same ticket a second time gives a TICKET CLAIM ERROR.
            s.Run("type Sorat_ScenTicket.Input_Claim_Ticket " + ticket);
            s.Expect("event name-----LUCKY_SORAT_CLAIM_TICKET");
            s.Run("wait 0.3");
            Assert.Equal("TICKET CLAIM ERROR", Session.Value(s.Show("CommenMSG"), "MSG_Popup/Txt_Title"));
        }
    }

    [Fact]
    public void AutoClaim_PaysAWinWhileAwayAndCloseGoesHome()
    {
        using (Session s = Sorat.Enter("user33"))
        {
            s.Run("press Sorat_Manager.Toggle_AC");
            // Toggling auto claim sends the flag to the server at once.
            Assert.Contains("\"auto_claim\":true", s.Expect("SEND ::{\"en\":\"LUCKY_SORAT_AUTO_ON_OFF\""));
            Sorat.PlaceBet(s, 3, "Kite");
            s.Run("call Sorat_Manager.CLOSE_GAME");
            // Chip 3 stakes 50, so closing the game reports 10000 - 50 = 9950.
            Assert.Contains("\"Chips\":9950", s.ExpectData("LUCKY_SORAT_CLOSE_GAME"));
            s.Expect("Current DATE");
            Assert.Equal("₹9950", Session.Value(s.Show("HomeHendler"), "TxtTotalChips"));
            s.ExpectData("UPDATED_WALLET", Server.RoundSorat + 10);
            s.Run("wait 0.3");
            // Auto claim pays 500 for the 50 on Kite while the user is on Home: 9950 + 500 =
            // 10450.
            Assert.Equal("₹10450", Session.Value(s.Show("HomeHendler"), "TxtTotalChips"));
        }
    }
}

/// <summary>
/// Drives the game's info screen: history rows, claims, cancel, reprint, report, date filters and
/// Escape.
/// </summary>
public class SoratInfoJobs
{
    /// <summary>
    /// The scroll content path that both history rows and report rows sit under.
    /// </summary>
    const string Rows = "Scroll_HistAndReport/Game_InfoContent/";

    [Fact]
    public void InfoScreen_HistoryClaimCancelReprintReportAndDates()
    {
        using (Session s = Sorat.Enter("user34"))
        {
            // This Kite ticket wins once the wait below lets its round finish. The Sun ticket is
            // placed in the new round and stays open.
            string win = Sorat.PlaceBet(s, 2, "Kite");
            s.Run("call Sorat_Manager.CLOSE_GAME", "wait 26", "press HomeHendler.SoratBtn");
            s.ExpectData(Sorat.Info, 40);
            string open = Sorat.PlaceBet(s, 2, "Sun");
            s.Run("call Sorat_GameInfo.OPEN_INFO_SCREEN");
            s.ExpectData("LUCKY_SORAT_GAME_HISTORY");
            s.Run("call Sorat_GameInfo.OPEN_FULL_DETAILS", "wait 0.5");
            string info = s.Show("Sorat_GameInfo");
            // The first history row and the full details show the newest ticket, the open Sun one.
            Assert.Equal(open, Session.Value(info, Rows + "PFB_GAME_HIST(Clone)/TxtGame_ID"));
            Assert.Equal(open, Session.Value(info, "FullDetailsBox/Txt_TicketID_Details"));
            Assert.Contains("PFB_GAME_HIST(Clone)/Txt_Status: Not claim", info);

            DateTime since = DateTime.Now;
            s.Run("call Sorat_GameInfo.CLICL_REPRINT");
            Assert.Contains("3 SUN", Printer.WaitFor(open, since));
            s.Run("call Sorat_GameInfo.CLICK_CENCEL_BET");
            s.ExpectData("LUCKY_SORAT_CANCEL_BET");
            s.ExpectData("LUCKY_SORAT_GAME_HISTORY");
            s.Run("wait 0.3");
            Assert.Contains("PFB_GAME_HIST(Clone)/Txt_Status: Canceled", s.Show("Sorat_GameInfo"));
            // Row index 1 is the older, winning Kite ticket. Claiming it pays 100.
            s.Run("call Sorat_PFB_Hist[1].ON_ROW_Click", "call Sorat_GameInfo.CLICL_SINGLE_CLAIM");
            Assert.Contains("\"total_win_amount\":100", s.ExpectData("LUCKY_SORAT_CLAIM_TICKET"));
            s.Run("call Sorat_GameInfo.CLICK_ALL_CLAIM");
            s.ExpectData("LUCKY_SORAT_ALL_CLAIM");
            // All claim then leaves the winning ticket with status 3 in the refreshed history.
            Assert.Matches("\"ticket_id\":\"" + win + "\"[^}]*\"status\":3", s.ExpectData("LUCKY_SORAT_GAME_HISTORY"));

            s.Run("call Sorat_GameInfo.CLICK_GAME_REPORT");
            s.ExpectData("LUCKY_SORAT_REPORT");
            s.Run("wait 0.3");
            info = s.Show("Sorat_GameInfo");
            Assert.Equal("user34", Session.Value(info, Rows + "PFB_GAME_REPORT(Clone)/TxtName"));
            // Play shows 10, the one Kite stake with chip 2 left after the Sun ticket was
            // cancelled.
            Assert.Equal("10", Session.Value(info, Rows + "PFB_GAME_REPORT(Clone)/TxtPlay"));
            since = DateTime.Now;
            s.Run("call Sorat_GameInfo.CLICL_REPRINT");
            Assert.Contains("Sale Point : 10", Printer.WaitFor("Retailer Name : user34", since));

            // Two days of last month hold no tickets: no rows are left listed, Refresh brings them back.
            DateTime last = DateTime.Now.AddMonths(-1);
            // Calendar items 0 and 1 pick the 1st and the 2nd of the previous month. The request
            // writes them as day-month-year, without zero padding.
            s.Run("call Sorat_GameInfo.CLICK_FROM_CALANDR", "call CalendarController.MonthPrev", "call CalendarDateItem[0].OnDateItemClick",
                "call Sorat_GameInfo.CLICK_TO_CALANDER", "call CalendarDateItem[1].OnDateItemClick", "call Sorat_GameInfo.CLICL_VIEW");
            s.Expect("\"is_filter\":true,\"start_date\":\"1-" + last.Month + "-" + last.Year + "\",\"end_date\":\"2-" + last.Month + "-" + last.Year + "\"");
            s.ExpectData("LUCKY_SORAT_REPORT");
            s.Run("wait 0.3");
            Assert.DoesNotContain("PFB_GAME_REPORT(Clone)", s.Show("Sorat_GameInfo"));
            s.Run("call Sorat_GameInfo.CLICK_GAME_HISTORY");
            s.ExpectData("LUCKY_SORAT_GAME_HISTORY");
            s.Run("call Sorat_GameInfo.CLICL_VIEW");
            s.ExpectData("LUCKY_SORAT_GAME_HISTORY");
            s.Run("wait 0.3");
            Assert.DoesNotContain("PFB_GAME_HIST(Clone)", s.Show("Sorat_GameInfo"));
            s.Run("call Sorat_GameInfo.CLICK_REFRESH");
            s.ExpectData("LUCKY_SORAT_GAME_HISTORY");
            s.Run("wait 0.3");
            Assert.Contains("PFB_GAME_HIST(Clone)/TxtGame_ID: " + open, s.Show("Sorat_GameInfo"));
            s.Run("call Sorat_GameInfo.OPEN_GAME_TURNOVER_SCREEN");
            s.ExpectData("SINGLE_CHANCE_3D_ONE_GAME_TURNOVER");
            s.Run("wait 0.5");
            Assert.Equal("10000", Session.Value(s.Show("Sorat_GameInfo"), "GAME_TURNOVER_SCREEN/Game_TurnoverContent/PFB_GAME_TURNOVER(Clone)/TxtName"));
            // Each Escape closes the topmost layer: first the turnover screen, then the full
            // details, then the info screen itself.
            s.Run("key Escape", "wait 0.4");
            Assert.Contains("(hidden)", s.Show("Sorat_GameInfo.GAME_TURNOVER_SCREEN"));
            s.Run("key Escape", "wait 0.4");
            Assert.Contains("(hidden)", s.Show("Sorat_GameInfo.FullDetailsBox"));
            Assert.DoesNotContain("(hidden)", s.Show("Sorat_GameInfo"));
            s.Run("key Escape", "wait 0.4");
            Assert.Contains("(hidden)", s.Show("Sorat_GameInfo"));
        }
    }
}
