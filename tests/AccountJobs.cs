/*
 * Tests that each start a player process through Session, type commands into it, wait for its log
 * lines and read the screen it prints through show. Most tests log in on the shared server with
 * Session.LoggedIn, under a user name of their own, so balances and passwords do not clash between
 * tests running in parallel. A step usually follows the same order: Run a command, Expect the log
 * line it causes, which also moves the session's cursor past that line, wait briefly so the screen
 * is redrawn, then Show an object and pick values out with Session.Value.
 */
using System;
using System.IO;
using Xunit;

/// <summary>The start, the login and the home screen.</summary>
public class AccountJobs
{
    [Fact]
    public void Start_WaitsOutMaintenanceThenConnects()
    {
        // A separate server keeps the maintenance setting away from the shared server that other
        // tests use at the same time.
        var server = new Server(("MAINTENANCE_SECONDS", "5"));
        // The finally block kills this test's node process even when an assertion or Expect
        // throws.
        try
        {
            using (var s = new Session(server))
            {
                s.Expect("config ___isMaintenance_____True");
                s.Run("wait 1");
                // With MAINTENANCE_SECONDS at 5, any remaining time after the 1-second wait is
                // below ten seconds, so the prefix "00:00:0" matches whichever second is shown.
                Assert.Contains("Under Maintenance. You Can Access It Again In 00:00:0", s.Show("Casino_Config"));
                // The 15-second limit covers the rest of the 5-second maintenance plus the
                // connection.
                s.Expect("URL :ws://127.0.0.1:", 15);
                s.Expect("hb <== RESPONSE", 15);
                // The show output marks an inactive object "(hidden)", so this checks that the
                // popup was closed after connecting.
                Assert.Contains("(hidden)", s.Show("Casino_Config.maintenancePopup"));
            }
        }
        finally { server.Stop(); }
    }

    [Fact]
    public void ServerDown_AsksAgainOnceASecond()
    {
        // Nothing listens at this base URL, so every request the player makes fails and it keeps
        // retrying.
        using (var s = new Session(settings: ("CASINO_BASE_URL", "http://127.0.0.1:1/")))
        {
            s.Expect("bas url_____");
            System.Threading.Thread.Sleep(3000);
            // Count only sees lines after the first match. At one try per second, about three more
            // lines appear in 3 seconds; the range 1 to 4 allows for timing jitter.
            Assert.InRange(s.Count("bas url_____"), 1, 4);
        }
    }

    [Fact]
    public void OtherServerVersion_ShowsTheUpdatePopupAndDoesNotConnect()
    {
        // The player reports 0.9 while the server offers 1.0, which is what triggers the update
        // popup.
        using (var s = new Session(appVersion: "0.9"))
        {
            s.Expect("config ___isMaintenance_____False");
            s.Run("wait 0.5");
            Assert.Equal("Version 1.0 is available. Please update the game.", Session.Value(s.Show("Casino_Config"), "VersionUpDatePopup/versionUpDateTxt"));
            // Absent only checks lines after the config line found above, which is where a
            // connection line would appear.
            Assert.True(s.Absent("URL :ws://"));
        }
    }

    [Fact]
    public void Login_LoadsHomeAndKeepsTheUser()
    {
        using (var s = Session.LoggedIn("user01"))
        {
            string home = s.Show("HomeHendler");
            Assert.Equal("user01", Session.Value(home, "TxtUserName"));
            // Every seeded user starts with 10000 chips, and the other tests rely on that starting
            // amount too.
            Assert.Equal("₹10000", Session.Value(home, "TxtTotalChips"));
            // Quitting lets the player write its prefs file, so the file is read only after the
            // quit line appears.
            s.Run("quit");
            s.Expect("player: quit");
            Assert.Contains("\"username\":\"user01\"", File.ReadAllText(s.PrefsFile));
            // The saved prefs must hold the user name but not the password.
            Assert.DoesNotContain("userpass", File.ReadAllText(s.PrefsFile));
        }
    }

    [Fact]
    public void WrongPassword_ShowsTheServerMessageAndStaysOnLogin()
    {
        using (var s = new Session())
        {
            s.Login("user02", "9999");
            s.Expect("event name-----AppLunchDetails");
            s.Run("wait 0.5");
            string msg = s.Show("CommenMSG");
            Assert.Equal("LOGIN", Session.Value(msg, "MSG_Popup/Txt_Title"));
            Assert.Equal("Invalid user name or password", Session.Value(msg, "MSG_Popup/Txt_Message"));
            // The show output lists an input field as "[input]" followed by its text, so the typed
            // name is still on the login screen.
            Assert.Contains("Input_UserName [input]: user02", s.Show("LoginHendler"));
        }
    }

    [Fact]
    public void EmptyPassword_ShowsAMessageAndSendsNothing()
    {
        using (var s = new Session())
        {
            // With an empty password the check stays in the player; the cursor sits just after the
            // heartbeat line from Login, so Absent covers everything sent after that.
            s.Login("user02", "");
            s.Run("wait 0.5");
            Assert.Equal("Please enter user name and password.!", Session.Value(s.Show("CommenMSG"), "MSG_Popup/Txt_Message"));
            Assert.True(s.Absent("SEND ::"));
        }
    }

    [Fact]
    public void SecondLoginElsewhere_ClosesTheFirstSessionAndReturnsToLogin()
    {
        // Both sessions use the same user. The second login makes the server send OSR to the first
        // session, and the nested using blocks dispose the second session before the first.
        using (var first = Session.LoggedIn("user03"))
        using (var second = Session.LoggedIn("user03"))
        {
            first.Expect("event name-----OSR");
            first.Run("wait 0.5");
            Assert.Equal("MULTIPLE LOGIN", Session.Value(first.Show("CommenMSG"), "MSG_Popup/Txt_Title"));
            Assert.DoesNotContain("(hidden)", first.Show("LoginHendler"));
            // Logging the first session in again in turn pushes the second session out, which is
            // why the second session then expects OSR.
            first.Login("user03");
            first.Expect("Current DATE");
            second.Expect("event name-----OSR");
        }
    }

    [Fact]
    public void BlockedUser_SeesTheMessageAndGoesBackToLogin()
    {
        using (var s = Session.LoggedIn("user04"))
        {
            // Calls the server's admin route directly, outside the player, to block user04 while
            // that user is logged in.
            Server.Shared.Get("admin/block?user_name=user04&message=Blocked%20by%20admin");
            s.Expect("event name-----USER_BLOCK");
            s.Run("wait 1");
            Assert.Equal("Blocked by admin", Session.Value(s.Show("CommenMSG"), "MSG_Popup/Txt_Message"));
            Assert.DoesNotContain("(hidden)", s.Show("LoginHendler"));
            s.Login("user04");
            s.Expect("event name-----AppLunchDetails");
            s.Run("wait 0.5");
            // A blocked user's login is refused with the LOGIN popup instead of reaching Home.
            Assert.Equal("LOGIN", Session.Value(s.Show("CommenMSG"), "MSG_Popup/Txt_Title"));
        }
    }

    [Fact]
    public void TransferToAChild_RedrawsTheWalletAndTheChildList()
    {
        using (var s = Session.LoggedIn("user05"))
        {
            s.Run("call HomeHendler.Open_Add_Child", "call HomeHendler.Add_Child_Clicked");
            // Only the prefix is matched, because the child name starts with the parent's name
            // followed by "c".
            string child = s.Expect("\"user_name\":\"user05c");
            s.Expect("event name-----CHILD_LIST");
            s.Run("wait 0.5");
            string shown = s.Show("HomeHendler");
            Assert.StartsWith("Username : user05c", Session.Value(shown, "NewChildPopup/newChildUsername"));
            Assert.Equal("0", Session.Value(shown, "AddChildScreen/childContent/PFB_CHILD(Clone)/balance"));

            // Traced balances: the wallet is 10000 minus a transfer of 300 to the child, giving
            // 9700, and the child then holds 300.
            s.Run("type ChildPrefeb[0].updateBalance 300", "call ChildPrefeb[0].Add_Balance");
            s.Expect("event name-----UPDATED_WALLET");
            s.Expect("event name-----CHILD_LIST");
            s.Run("wait 0.5");
            shown = s.Show("HomeHendler");
            Assert.Equal("₹9700", Session.Value(shown, "TxtTotalChips"));
            Assert.Equal("300", Session.Value(shown, "AddChildScreen/childContent/PFB_CHILD(Clone)/balance"));

            // Taking 120 back gives the child 300 - 120 = 180 and the wallet 9700 + 120 = 9820.
            s.Run("type ChildPrefeb[0].updateBalance 120", "call ChildPrefeb[0].Minus_Balance");
            s.Expect("event name-----CHILD_LIST");
            s.Run("wait 0.5");
            shown = s.Show("HomeHendler");
            Assert.Equal("₹9820", Session.Value(shown, "TxtTotalChips"));
            Assert.Equal("180", Session.Value(shown, "AddChildScreen/childContent/PFB_CHILD(Clone)/balance"));
        }
    }

    [Fact]
    public void Dashboard_ShowsTheUserAndCloseQuits()
    {
        using (var s = Session.LoggedIn("user06"))
        {
            Assert.Equal("user06", Session.Value(s.Show("HomeHendler"), "TxtUserName"));
            // Pressing the close button on Home quits the whole player.
            s.Run("press HomeHendler.Close_Button");
            s.Expect("player: quit");
        }
    }

    [Fact]
    public void ChangePassword_ChecksTheFieldsAndTheNewPasswordWorks()
    {
        using (var s = Session.LoggedIn("user07"))
        {
            // Validation order: an old password other than 1234 gives the "current password"
            // message first, and only with the right old password do empty or mismatching new
            // fields get their own messages.
            s.Run("call HomeHendler.Open_ChangePass_SC", "type HomeHendler.Input_OldPass 123", "call HomeHendler.Btn_ChangePassword", "wait 0.4");
            Assert.Equal("Please enter your current password.!", Session.Value(s.Show("CommenMSG"), "MSG_Popup/Txt_Message"));
            s.Run("type HomeHendler.Input_OldPass 1234", "call HomeHendler.Btn_ChangePassword", "wait 0.4");
            Assert.Equal("Please enter new or confirm password.!", Session.Value(s.Show("CommenMSG"), "MSG_Popup/Txt_Message"));
            s.Run("type HomeHendler.Input_NewPass 5678",
                "type HomeHendler.Input_ConfPass 5679", "call HomeHendler.Btn_ChangePassword", "wait 0.4");
            Assert.Equal("New password and confirm password not match.!", Session.Value(s.Show("CommenMSG"), "MSG_Popup/Txt_Message"));
            // A wrong old password is still reported even after the new and confirm fields match.
            s.Run("type HomeHendler.Input_ConfPass 5678", "type HomeHendler.Input_OldPass 4321", "call HomeHendler.Btn_ChangePassword", "wait 0.4");
            Assert.Equal("Please enter your current password.!", Session.Value(s.Show("CommenMSG"), "MSG_Popup/Txt_Message"));
            s.Run("type HomeHendler.Input_OldPass 1234", "call HomeHendler.Btn_ChangePassword");
            s.Expect("event name-----ResetPassword");
            s.Run("wait 0.5");
            Assert.Equal("PASSWORD RESET", Session.Value(s.Show("CommenMSG"), "MSG_Popup/Txt_Title"));
            Assert.Contains("(hidden)", s.Show("HomeHendler.PassScreen"));
            // The second change uses 5678 as the old password, which proves the first change took
            // effect. The user is left with 8765.
            s.Run("call HomeHendler.Open_ChangePass_SC", "type HomeHendler.Input_OldPass 5678", "type HomeHendler.Input_NewPass 8765",
                "type HomeHendler.Input_ConfPass 8765", "call HomeHendler.Btn_ChangePassword");
            s.Expect("event name-----ResetPassword");
        }
        // A fresh session logging in with 8765 proves the server stored the final password.
        using (var again = Session.LoggedIn("user07", "8765"))
            Assert.Equal("user07", Session.Value(again.Show("HomeHendler"), "TxtUserName"));
    }

    [Fact]
    public void HomeHistory_DefaultsToTodayAndShowsTheTotals()
    {
        using (Session s = Sorat.Enter("user08"))
        {
            // Chip 3 is worth 50, so today's history should show 50 played.
            Sorat.PlaceBet(s, 3, "Cow");
            s.Run("call Sorat_Manager.CLOSE_GAME");
            s.Expect("Current DATE");
            s.Run("call HomeHendler.Open_History");
            // The history request defaults its "from" date to today, in dd/MM/yyyy form.
            s.Expect("\"from\":\"" + DateTime.Now.ToString("dd/MM/yyyy") + "\"");
            s.Run("wait 1");
            string shown = s.Show("HomeHendler");
            Assert.Equal(DateTime.Now.ToString("dd"), Session.Value(shown, "History/F_Txt_Date"));
            Assert.Equal("50", Session.Value(shown, "History/Txt_TotalPlay"));
            Assert.Equal("50", Session.Value(shown, "History/Txt_Total_End"));
            // A from/to range in the next year holds no bets, so the total played drops to 0.
            s.Run("type HomeHendler.F_Txt_Year " + (DateTime.Now.Year + 1), "type HomeHendler.T_Txt_Year " + (DateTime.Now.Year + 1), "call HomeHendler.Open_History");
            s.Expect("event name-----GAME_HISTORY");
            s.Run("wait 0.5");
            Assert.Equal("0", Session.Value(s.Show("HomeHendler"), "History/Txt_TotalPlay"));
        }
    }

    [Fact]
    public void Withdraw_RequestIsListedAndCancelledFromItsRow()
    {
        using (var s = Session.LoggedIn("user10"))
        {
            // Opening the withdraw screen requests the transaction list first.
            s.Run("call Withdraw_Hendler.Open_WDT_SCREEN");
            s.Expect("event name-----TRANSACTIONS");
            // Amount 0 is expected to stay in the player, while 20000 is more than the 10000
            // balance, so the server answers with an error.
            s.Run("type Withdraw_Hendler.Input_Withdraw_Amount 0", "call Withdraw_Hendler.Btn_Withdraw",
                "type Withdraw_Hendler.Input_Withdraw_Amount 20000", "call Withdraw_Hendler.Btn_Withdraw");
            s.Expect("event name-----PLACE_WITHDRAW_REQUEST");
            s.Run("wait 0.5");
            Assert.Equal("REQUEST ERROR", Session.Value(s.Show("CommenMSG"), "MSG_Popup/Txt_Title"));
            Assert.True(s.Absent("\"amount\":\"0\""));

            s.Run("type Withdraw_Hendler.Input_Withdraw_Amount 250", "call Withdraw_Hendler.Btn_Withdraw");
            s.Expect("event name-----PLACE_WITHDRAW_REQUEST");
            s.Run("call Withdraw_Hendler.Open_WDT_SCREEN");
            s.Expect("event name-----TRANSACTIONS");
            s.Run("wait 0.5");
            string shown = s.Show("Withdraw_Hendler");
            // A pending request leaves the shown balance at 10000.
            Assert.Equal("₹10000", Session.Value(shown, "Txt_Withdraw_Balanch"));
            Assert.Equal("Pending", Session.Value(shown, "Scroll/Content/PFB_TR(Clone)/Txt_Status"));

            // PFB_Transection[0] is the first row. Cancelling it once changes its status, and
            // cancelling it again yields a REQUEST ERROR.
            s.Run("call PFB_Transection[0].BTN_CANCEL_REQUEST");
            s.Expect("event name-----TRANSACTIONS");
            s.Run("wait 0.5");
            Assert.Equal("Cancelled", Session.Value(s.Show("Withdraw_Hendler"), "Scroll/Content/PFB_TR(Clone)/Txt_Status"));
            s.Run("call PFB_Transection[0].BTN_CANCEL_REQUEST");
            s.Expect("event name-----CANCEL_WITHDRAW_REQUEST");
            s.Run("wait 0.5");
            Assert.Equal("REQUEST ERROR", Session.Value(s.Show("CommenMSG"), "MSG_Popup/Txt_Title"));
        }
    }

    [Fact]
    public void SettingsAndNewChildPopup_OpenAndClose()
    {
        using (var s = Session.LoggedIn("user12"))
        {
            // The popups open and close with a delay, so each show waits half a second first.
            s.Run("call HomeHendler.Home_Setting_Open", "wait 0.5");
            Assert.DoesNotContain("(hidden)", s.Show("HomeHendler.settingScreen"));
            s.Run("call HomeHendler.Home_Setting_Close", "wait 0.5");
            Assert.Contains("(hidden)", s.Show("HomeHendler.settingScreen"));
            s.Run("call HomeHendler.Add_Child_Clicked");
            s.Expect("event name-----CHILD_LIST");
            s.Run("call HomeHendler.New_Child_Close", "wait 0.5");
            Assert.Contains("(hidden)", s.Show("HomeHendler.newChildPopup"));
        }
    }
}
