/*
 * Dispatches each socket message passed to DataReceive by its "en" event name, reading the payload
 * from "data" and the error flag and text from "err" and "msg" at the message root. Most replies
 * follow one pattern: parse the flag, show a popup and return on error, otherwise hand the payload
 * to a singleton manager (GS, HomeHendler, Withdraw_Hendler, YantraGM, Fun_GameInfo,
 * Sorat_Manager, Sorat_GameInfo and others) or ask the server for fresh data through
 * SocketHandler. Login, wallet and close-game replies write balances and identity into
 * GS.Inst._userData, which other scenes then read. The Yantra game info and timer events keep the
 * parsed GameInfo in the shared join field, and the Yantra bet reply fills betPosition before
 * handing it to printing. The serializable classes at the end are the Json.NET shapes for these
 * payloads.
 */
using UnityEngine;
using Newtonsoft.Json;
using System.Collections.Generic;
using TMPro;

using Newtonsoft.Json.Linq;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;

public class SocketEventReceiver : MonoBehaviour
{
    /// <summary>
    /// Assigned only in Start, so it stays null until this component's Start has run; code that
    /// reaches Ints earlier sees null.
    /// </summary>
    public static SocketEventReceiver Ints;        
  
    void Start()
    {
        // No guard against a second instance; whichever component's Start runs last owns Ints.
        Ints = this;
        
    }

    [SerializeField]
    internal GameInfo join;

    [SerializeField]
    internal List<int> betPosition;
    [SerializeField]
    private PBet placeBet;
    /// <summary>
    /// Runs one switch case per event name; names with no case fall through and do nothing. Every
    /// early return below skips the rest of that case, including any server request that would
    /// follow.
    /// </summary>
    internal void DataReceive(JSONObject data)
    {
        // The field's ToString keeps the JSON quotes around a string value, so they are trimmed
        // off before the name can match the case labels.
        string eventName = data.GetField("en").ToString().Trim('"');
        JSONObject eventData = data.GetField("data");

        // Heartbeats are left out of the log because they arrive repeatedly while the connection
        // is up.
        if (eventName != "hb")
        {

            Debug.Log("event name-----" + eventName);
            Debug.Log(eventData);
        }

        switch (eventName)
        {
            case "AppLunchDetails":
                

                // The flag is read from the message root, not from eventData; bool.Parse throws
                // FormatException unless the trimmed text is "true" or "false", in either case.
                if (bool.Parse(data.GetField("err").ToString().Trim(Casino_Config.Inst.trim_char_arry)))
                {
                    // This error path stops the loader before showing the message, so the login
                    // screen does not stay blocked.
                    PreeLoader.Inst.Stop_Loader();
                    CommenMSG.Inst.MSG("LOGIN", data.GetField("msg").ToString().Trim(Casino_Config.Inst.trim_char_arry));
                    return;
                }
                else
                {
                    GS.Inst.Rejoin = bool.Parse(eventData.GetField("rejoin").ToString().Trim(Casino_Config.Inst.trim_char_arry));

                    GS.Inst._userData.Id = eventData.GetField("_id").ToString().Trim(Casino_Config.Inst.trim_char_arry);
                    GS.Inst._userData.Name = eventData.GetField("user_name").ToString().Trim(Casino_Config.Inst.trim_char_arry);
                    // double.Parse uses the current culture and throws on text it cannot read, so
                    // the server must send plain numbers.
                    GS.Inst._userData.TotalChips = double.Parse(eventData.GetField("chips").ToString().Trim(Casino_Config.Inst.trim_char_arry));

                    GS.Inst._userData.WonChips = double.Parse(eventData.GetField("game_winning").ToString().Trim(Casino_Config.Inst.trim_char_arry));

                    // The stored total becomes chips plus winnings: chips 500 and game_winning 120
                    // give TotalChips 620, while WonChips keeps 120.
                    GS.Inst._userData.TotalChips = GS.Inst._userData.TotalChips + GS.Inst._userData.WonChips;
                    GS.Inst._userData.CurrentTableId = eventData.GetField("table_id").ToString().Trim(Casino_Config.Inst.trim_char_arry);

                    // Handles a stored user other than the literal text "null"; when the same name
                    // logs in again, neither branch writes anything.
                    if (PlayerPrefs.HasKey("Last_Login_User") && PlayerPrefs.GetString("Last_Login_User") != "null")
                    {
                        if (PlayerPrefs.GetString("Last_Login_User") != GS.Inst._userData.Name)
                        {
                            // DeleteAll wipes every stored preference when a different user logs
                            // in. That includes the reprint record, and Last_Login_User is not
                            // written back on this path. Only the user name is written back.
                            PlayerPrefs.DeleteAll();
                            PlayerPrefs.SetString("username", GS.Inst._userData.UID);
                        }

                    }
                    else
                    {
                        // First login on this device, or the stored name was "null": the name is
                        // recorded and any saved "userpass" key is removed.
                        PlayerPrefs.SetString("Last_Login_User", GS.Inst._userData.Name);
                        PlayerPrefs.SetString("username", GS.Inst._userData.UID);
                        PlayerPrefs.DeleteKey("userpass");
                    }

                    // The rejoin flag is stored in GS before this point, so it is already there
                    // when the Home scene loads, whichever branch runs.
                    if (GS.Inst.Rejoin == true)
                    {
                        JSSceneLoader.Instance.LoadScene("home", "Home");


                    }
                    else
                    {

                        JSSceneLoader.Instance.LoadScene("home", "Home");



                    }


                }

                break;
            case "hb":
                
                // A heartbeat reply marks the socket as running and sets the pong flag that
                // SocketHandler reads.
                SocketHandler.Inst._socketState = SocketState.Running;
                SocketHandler.Inst.isPongReceived = true;

                break;




            case "OSR":
                // Another session took this account, so the socket is closed before the scene
                // returns to Login.
                CommenMSG.Inst.MSG("MULTIPLE LOGIN", "Other user login same account...!");
                SocketHandler.Inst.CloseSocket();
                JSSceneLoader.Instance.LoadScene("login", "Login");
                break;

            case "ResetPassword":

                // The new password is copied from the open input field before the panel is closed,
                // and only after the server confirms the reset.
                GS.Inst._userData.UPASS = HomeHendler.Inst.Input_NewPass.text;
                HomeHendler.Inst.Close_Changepass_SC();
                PreeLoader.Inst.Stop_Loader();
                CommenMSG.Inst.MSG("PASSWORD RESET", eventData.GetField("message").ToString().Trim(Casino_Config.Inst.trim_char_arry));

                break;

            case "GAME_HISTORY":


                // A panel with x scale at or below zero counts as closed and is opened with
                // iTwin_Open before the rows are filled; an already open panel is refilled in
                // place. GameObject.Find only finds active objects.
                if (GameObject.Find("History").transform.localScale.x <= 0)
                {
                    GS.Inst.iTwin_Open(GameObject.Find("History"));
                }

                HomeHendler.Inst.SET_HOME_HISTORY_DATA(eventData);

                break;


            case "WITHDRAW_DETAILS":

                // Withdraw replies carry their error flag at the root, like the login reply.
                if (bool.Parse(data.GetField("err").ToString().Trim(Casino_Config.Inst.trim_char_arry)))
                {
                    CommenMSG.Inst.MSG("DETAILS ERROR", data.GetField("msg").ToString().Trim(Casino_Config.Inst.trim_char_arry));
                    return;
                }
                else
                {
                    Withdraw_Hendler.Inst.SET_DATA(eventData);
                }
                break;

            case "PLACE_WITHDRAW_REQUEST":

                if (bool.Parse(data.GetField("err").ToString().Trim(Casino_Config.Inst.trim_char_arry)))
                {
                    CommenMSG.Inst.MSG("REQUEST ERROR", data.GetField("msg").ToString().Trim(Casino_Config.Inst.trim_char_arry));
                    return;
                }
                else
                {
                    CommenMSG.Inst.MSG("WITHDRAW REQUEST", "Your request successfully Send...");
                }
                break;


            case "CANCEL_WITHDRAW_REQUEST":

                // This reply uses "flag" instead of "err": a true flag shows the message and
                // returns, so the rows are not cleared and the transaction list is not requested
                // again.
                if (bool.Parse(data.GetField("flag").ToString().Trim(Casino_Config.Inst.trim_char_arry)))
                {
                    CommenMSG.Inst.MSG("REQUEST ERROR", data.GetField("msg").ToString().Trim(Casino_Config.Inst.trim_char_arry));
                    return;
                }

                Withdraw_Hendler.Inst.DE_cells();
                CommenMSG.Inst.MSG("REQUEST CANCEL", "Your request canceled successfully...");
                // After a cancel the transaction list is requested again, so the list on screen
                // picks up the change.
                SocketHandler.Inst.SendData(SocketEventManager.Inst.TRANSACTIONS());
                break;


            case "TRANSACTIONS":

                if (bool.Parse(data.GetField("err").ToString().Trim(Casino_Config.Inst.trim_char_arry)))
                {
                    CommenMSG.Inst.MSG("TRANSECTION LIST ERROR", data.GetField("msg").ToString().Trim(Casino_Config.Inst.trim_char_arry));
                    return;
                }
                else
                {
                    Withdraw_Hendler.Inst.SET_TRANSECTION_LIST(eventData);
                }

                break;

            case "USER_BLOCK":

                // Only a true is_block does anything; on the Login scene the message is shown
                // without reloading it, elsewhere the player is sent back to Login.
                if (bool.Parse(eventData.GetField("is_block").ToString().Trim(Casino_Config.Inst.trim_char_arry)))
                {
                    if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Login")
                    {
                        CommenMSG.Inst.MSG("USER BLOCK", eventData.GetField("message").ToString().Trim(Casino_Config.Inst.trim_char_arry));
                        return;
                    }
                    CommenMSG.Inst.MSG("USER BLOCK", eventData.GetField("message").ToString().Trim(Casino_Config.Inst.trim_char_arry));
                    JSSceneLoader.Instance.LoadScene("login", "Login");
                }
                break;

            case "UPDATED_WALLET":

         
                // Unlike the login reply, chips are stored exactly as sent, without adding
                // game_winning.
                GS.Inst._userData.TotalChips = double.Parse(eventData.GetField("chips").ToString().Trim(Casino_Config.Inst.trim_char_arry));
                GS.Inst._userData.WonChips = double.Parse(eventData.GetField("game_winning").ToString().Trim(Casino_Config.Inst.trim_char_arry));
                // The balance is shown again only in these four scenes; in any other scene the
                // values are stored and nothing is redrawn.
                if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "YantraGame")
                {
                    YantraGM.Instance.SetCraditText( GS.Inst._userData.TotalChips.ToString());
                }
                else if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "YantraGameAndriod")
                {
                    YantraGM.Instance.SetCraditText(GS.Inst._userData.TotalChips.ToString());
                }
                else if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Sorat")
                {
                    Sorat_Manager.Inst.Board_TEXT_DATA_SET();
                }
                else if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Home")
                {
                    HomeHendler.Inst.UPDATE_DASHBOARD_BALANCH();
                }

                break;

            case "ADD_CHILD":
                HomeHendler.Inst.ADD_NEW_CHILD_SET(eventData);
                break;

            case "CHILD_LIST":
                HomeHendler.Inst.CHILD_LIST_SET(eventData);
                break;

            case "TRANSFER":
                // A transfer does not send its own result to the screen; the child list is
                // requested again to refresh balances.
                SocketHandler.Inst.SendData(SocketEventManager.Inst.CHILD_LIST());
                break;


            case "DEDUCT_WALLET":
                // Same refresh as for a transfer: the child list is fetched again after a wallet
                // deduction.
                SocketHandler.Inst.SendData(SocketEventManager.Inst.CHILD_LIST());
                break;


            case "SINGLE_CHANCE_3D_ONE_GAME_INFO":
                // Recorded so other code can tell which game scene was open last.
                GS.Inst.LastScene_name = "FunTarget";

                

                // When the game manager is missing, the scene load below creates it, and the
                // return skips the rest of the case.
                join = JsonConvert.DeserializeObject<GameInfo>(eventData.ToString());
                if (YantraGM.Instance == null)
                {

                    JSSceneLoader.Instance.LoadScene("yantra", "YantraGame");
                    return;
                }
                else
                {
                    YantraGM.Instance.SetJoinGameData();
                }


                break;

            // While the game scene is still loading, YantraGM's Start applies the stored join.
            case "SINGLE_CHANCE_3D_ONE_GAME_TIMER_START":
                // The timer data is stored even if the game scene is not up yet, so a later start
                // finds the newest round.
                join = JsonConvert.DeserializeObject<GameInfo>(eventData.ToString());

                if (YantraGM.Instance != null)
                    YantraGM.Instance.SetNewGameData();
                break;

            case "SINGLE_CHANCE_3D_ONE_PLACE_BET":
                if (bool.Parse(data.GetField("err").ToString().Trim(Casino_Config.Inst.trim_char_arry)))
                {
                    CommenMSG.Inst.MSG("PLACE BET ERROR", data.GetField("msg").ToString().Trim(Casino_Config.Inst.trim_char_arry));
                    return;
                }

                // With printing off the reply is accepted and nothing else happens here, including
                // the BetPlaceSuccessfully call below.
                if (GS.Inst.Print_V)
                {
                    
                    placeBet = JsonConvert.DeserializeObject<PBet>(eventData.ToString());
                    // The raw reply is saved under a fixed key, so one later reprint can rebuild
                    // the last ticket.
                    PlayerPrefs.SetString("LastBetRecordForReprint", eventData.ToString());
                    // Must run before the print call, because betPosition is handed to the printer
                    // by reference in the next steps.
                    SetListElements(placeBet.card_details);
                    string ticketID = placeBet.ticket_id;
                    
                    PrintingManager.Instance.GetTicketDataForPrint(placeBet.draw_datetime, betPosition, ticketID, ticketID);
                    // YantraGM.Instance must exist here; the call is not guarded as it is in the
                    // timer case.
                    YantraGM.Instance.BetPlaceSuccessfully(ticketID);
                }

                break;

            case "SINGLE_CHANCE_3D_ONE_START_SPIN":

                // The spin result is passed straight to the game manager, which must exist when
                // this event arrives.
                RData spin = JsonConvert.DeserializeObject<RData>(eventData.ToString());

                YantraGM.Instance.ShowResult(spin);

                break;

            case "SINGLE_CHANCE_3D_ONE_REPEAT_BET":
                // A successful repeat bet needs no action here; only the error path shows a
                // message.
                if (bool.Parse(data.GetField("err").ToString().Trim(Casino_Config.Inst.trim_char_arry)))
                {
                    CommenMSG.Inst.MSG("REPEAT BET ERROR", data.GetField("msg").ToString().Trim(Casino_Config.Inst.trim_char_arry));
                    return;
                }
                break;

            case "SINGLE_CHANCE_3D_ONE_CANCEL_BET":
                // The loader is stopped before the flag check, so it closes on success and on
                // error alike.
                PreeLoader.Inst.Stop_Loader();
                if (bool.Parse(data.GetField("err").ToString().Trim(Casino_Config.Inst.trim_char_arry)))
                {
                    CommenMSG.Inst.MSG("GAME CANCEL ERROR", data.GetField("msg").ToString().Trim(Casino_Config.Inst.trim_char_arry));
                    return;
                }

                // A cancelled bet refreshes the game history so the cancelled ticket shows its new
                // state.
                Fun_GameInfo.Inst.CLICK_GAME_HISTORY();

                break;

            ////----------------------------- FunGame, SORAT

            
            case "SINGLE_CHANCE_3D_ONE_GAME_HISTORY":
                
                
                
                    // Same error popup text as the claim replies; the history rows come from
                    // game_lists.
                    if (bool.Parse(data.GetField("err").ToString().Trim(Casino_Config.Inst.trim_char_arry)))
                    {
                        CommenMSG.Inst.MSG("TICKET CLAIM ERROR", data.GetField("msg").ToString().Trim(Casino_Config.Inst.trim_char_arry));
                        return;
                    }
                    else
                    {
                        // An empty game_lists clears the old rows and stops the loader here, since
                        // the fill method does not run.
                        if (eventData.GetField("game_lists").Count > 0)
                        {
                            Fun_GameInfo.Inst.GAME_HISTORY_DATA_SET(eventData);
                        }
                        else
                        {
                            Fun_GameInfo.Inst.Destroyee_junk();
                            PreeLoader.Inst.Stop_Loader();
                        }
                    }
                
                break;

            case "SINGLE_CHANCE_3D_ONE_REPORT":

                if (bool.Parse(data.GetField("err").ToString().Trim(Casino_Config.Inst.trim_char_arry)))
                {
                    CommenMSG.Inst.MSG("TICKET CLAIM ERROR", data.GetField("msg").ToString().Trim(Casino_Config.Inst.trim_char_arry));
                    return;
                }
                else
                {
                    // Same empty-list rule as the history reply, but the rows go to the report
                    // view.
                    if (eventData.GetField("game_lists").Count > 0)
                    {
                        Fun_GameInfo.Inst.GAME_REPORT_DATA_SET(eventData);
                    }
                    else
                    {
                        Fun_GameInfo.Inst.Destroyee_junk();
                        PreeLoader.Inst.Stop_Loader();
                    }

                }

                break;

            case "WALLET_LOGS":

                // Wallet logs use the key "lists" instead of "game_lists"; the empty case clears
                // rows and stops the loader.
                if (eventData.GetField("lists").Count > 0)
                {
                    Fun_GameInfo.Inst.BALANCE_LOGS_DATA_SET(eventData);
                }
                else
                {
                    Fun_GameInfo.Inst.Destroyee_junk();
                    PreeLoader.Inst.Stop_Loader();
                }

                break;

            case "SINGLE_CHANCE_3D_ONE_GAME_TURNOVER":
                
                // The Fun panel is checked first and the Sorat panel second, so when both exist
                // only the Fun panel gets the data; with neither, the loader is just stopped.
                if (eventData.GetField("game_lists").Count > 0)
                {
                    if (Fun_GameInfo.Inst != null) { Fun_GameInfo.Inst.GAME_TURNOVER_DATA_SET(eventData); }
                    else if(Sorat_GameInfo.Inst != null) { Sorat_GameInfo.Inst.GAME_TURNOVER_DATA_SET(eventData); }
                    else { PreeLoader.Inst.Stop_Loader(); }


                }
                else
                {
                    // The loader is stopped after the clear in every empty case, whichever panel
                    // exists.
                    if (Fun_GameInfo.Inst != null) { Fun_GameInfo.Inst.Destroyee_junkT(); }
                    else if(Sorat_GameInfo.Inst != null) { Sorat_GameInfo.Inst.Destroyee_junkT(); }
                    
                    PreeLoader.Inst.Stop_Loader();
                }

                break;


            case "SINGLE_CHANCE_3D_ONE_CLAIM":
                // The loader stops first, so it closes on success and on failure.
                PreeLoader.Inst.Stop_Loader();
                if (bool.Parse(data.GetField("err").ToString().Trim(Casino_Config.Inst.trim_char_arry)))
                {
                    CommenMSG.Inst.MSG("TICKET CLAIM", data.GetField("msg").ToString().Trim(Casino_Config.Inst.trim_char_arry));
                    return;
                }

                // Json.NET fills the DateTime fields from the reply; their ToString below uses the
                // current culture.
                claimPrint rClaim = JsonConvert.DeserializeObject<claimPrint>(eventData.ToString());
                // The amount is divided by 100 and shown as whole coins: 5000 and 5050 both give
                // "50".
                string coins = ((int)(rClaim.total_win_amount / 100)).ToString();
                CommenMSG.Inst.MSG("TICKET CLAIM", "Silver Coin " + coins + ".");
                // A result with a dash is split into two numbers: "12-34" prints 12 and 34 with
                // true. A single result such as "7" prints 7, passes 100 in the second number's
                // place, and false. int.Parse throws on any part that is not a whole number.
                if (rClaim.result_card.Contains("-"))
                {
                    string[] numbers = rClaim.result_card.Split('-');

                    PrintingManager.Instance.GenerateClaimForPrint(rClaim.ticket_id, rClaim.createdAt.ToString(), rClaim.draw_time.ToString(), int.Parse(numbers[0]), int.Parse(numbers[1]), coins, true);
                }else
                    PrintingManager.Instance.GenerateClaimForPrint(rClaim.ticket_id, rClaim.createdAt.ToString(), rClaim.draw_time.ToString(), int.Parse(rClaim.result_card), 100, coins, false);
                // The history is refreshed only when the Fun_GameInfo panel is at full scale,
                // meaning it is open on screen.
                if (Fun_GameInfo.Inst.transform.localScale.x >= 1.0f)
                {
                    Fun_GameInfo.Inst.CLICK_GAME_HISTORY();
                    // The claim payload updates the history row after the list refresh is asked
                    // for.
                    Fun_History.Inst.SET_HISTO(eventData);
                }
                break;

            case "SINGLE_CHANCE_3D_ONE_ALL_CLAIM":
                PreeLoader.Inst.Stop_Loader();
                if (bool.Parse(data.GetField("err").ToString().Trim(Casino_Config.Inst.trim_char_arry)))
                {
                    CommenMSG.Inst.MSG("TICKET ALL CLAIM ERROR", data.GetField("msg").ToString().Trim(Casino_Config.Inst.trim_char_arry));
                    return;
                }
                // After a claim-all, the history list is requested again to show the claimed
                // tickets.
                Fun_GameInfo.Inst.CLICK_GAME_HISTORY();
                break;

            case "SINGLE_CHANCE_3D_ONE_CLOSE_GAME":
                PreeLoader.Inst.Stop_Loader();
                if (bool.Parse(data.GetField("err").ToString().Trim(Casino_Config.Inst.trim_char_arry)))
                {
                    CommenMSG.Inst.MSG("GAME LEAVE ERROR", data.GetField("msg").ToString().Trim(Casino_Config.Inst.trim_char_arry));
                    return;
                }
                // The close-game reply sends the balance under "Chips" with a capital C, unlike
                // "chips" elsewhere; it replaces the total before Home loads.
                GS.Inst._userData.TotalChips = double.Parse(eventData.GetField("Chips").ToString().Trim(Casino_Config.Inst.trim_char_arry));
                JSSceneLoader.Instance.LoadScene("home", "Home");
                break;


            //---------------------------------------------------------   SORAT GAME -----------------
          

            case "LUCKY_SORAT_GAME_INFO":
                // Recorded before the join data is applied, so other code knows Sorat was the last
                // game scene.
                GS.Inst.LastScene_name = "Sorat";
                Sorat_Manager.Inst.JOIN_OLD_GAME(eventData);

                break;

            case "LUCKY_SORAT_INIT_GAME":
                
                Sorat_Manager.Inst.START_NEW_ROUND(eventData);
                break;

            case "LUCKY_SORAT_GAME_TIMER_START":
                // The admin label is set before the timer starts, so the timer code can overwrite
                // it.
                Sorat_Manager.Inst.TxtAdminText.text = "Timer Strarted";
                Sorat_Manager.Inst.START_MAIN_TIMER(eventData);
                break;



            case "LUCKY_SORAT_PLACE_BET":
                if (bool.Parse(data.GetField("err").ToString().Trim(Casino_Config.Inst.trim_char_arry)))
                {
                    CommenMSG.Inst.MSG("PLACE BET ERROR", data.GetField("msg").ToString().Trim(Casino_Config.Inst.trim_char_arry));
                    return;
                }
                // The success label is set before printing, and whether or not printing is on.
                Sorat_Manager.Inst.TxtAdminText.text = "Bet successfully placed";
                if (GS.Inst.Print_V)
                {
                  
                    // Sorat printing reads the raw payload itself; no bet positions are copied
                    // here.
                    Sorat_Printing_Manager.Instance.GetTicketDataForPrint(eventData);
                }

                break;



            case "LUCKY_SORAT_REPEAT_BET":
                
                // A successful Sorat repeat bet needs no action here; only errors show a message.
                if (bool.Parse(data.GetField("err").ToString().Trim(Casino_Config.Inst.trim_char_arry)))
                {
                    CommenMSG.Inst.MSG("REPEAT BET ERROR", data.GetField("msg").ToString().Trim(Casino_Config.Inst.trim_char_arry));
                    return;
                }

                break;

            case "LUCKY_SORAT_START_SPIN":
                Sorat_Manager.Inst.START_SPIN(eventData);
                break;

            case "LUCKY_SORAT_WINNER_DECLARE":
                Sorat_Manager.Inst.WINNING_SCREEN(eventData);
                break;

            case "LUCKY_SORAT_WIN":

                Sorat_Manager.Inst.CONGO_WINNING(eventData);
                break;

            case "LUCKY_SORAT_CANCEL_BET":
                // Loader stops before the flag check, as in the other cancel and claim replies.
                PreeLoader.Inst.Stop_Loader();
                if (bool.Parse(data.GetField("err").ToString().Trim(Casino_Config.Inst.trim_char_arry)))
                {
                    CommenMSG.Inst.MSG("GAME CANCEL ERROR", data.GetField("msg").ToString().Trim(Casino_Config.Inst.trim_char_arry));
                    return;
                }
                Sorat_GameInfo.Inst.CLICK_GAME_HISTORY();

                break;

            case "LUCKY_SORAT_CLOSE_GAME":
                PreeLoader.Inst.Stop_Loader();
                if (bool.Parse(data.GetField("err").ToString().Trim(Casino_Config.Inst.trim_char_arry)))
                {
                    CommenMSG.Inst.MSG("GAME LEAVE ERROR", data.GetField("msg").ToString().Trim(Casino_Config.Inst.trim_char_arry));
                    return;
                }
                // Same capitalised "Chips" key as the Yantra close reply.
                GS.Inst._userData.TotalChips = double.Parse(eventData.GetField("Chips").ToString().Trim(Casino_Config.Inst.trim_char_arry));
                JSSceneLoader.Instance.LoadScene("home", "Home");
                break;

            case "LUCKY_SORAT_GAME_HISTORY":
                if (bool.Parse(data.GetField("err").ToString().Trim(Casino_Config.Inst.trim_char_arry)))
                {
                    CommenMSG.Inst.MSG("TICKET CLAIM ERROR", data.GetField("msg").ToString().Trim(Casino_Config.Inst.trim_char_arry));
                    return;
                }
                else
                {
                    // An empty game_lists clears old rows and stops the loader, since the fill
                    // method does not run.
                    if (eventData.GetField("game_lists").Count > 0)
                    {
                        Sorat_GameInfo.Inst.GAME_HISTORY_DATA_SET(eventData);
                    }
                    else
                    {
                        Sorat_GameInfo.Inst.Destroyee_junk();
                        PreeLoader.Inst.Stop_Loader();
                    }
                }

                break;

            case "LUCKY_SORAT_REPORT":

                if (bool.Parse(data.GetField("err").ToString().Trim(Casino_Config.Inst.trim_char_arry)))
                {
                    CommenMSG.Inst.MSG("TICKET CLAIM ERROR", data.GetField("msg").ToString().Trim(Casino_Config.Inst.trim_char_arry));
                    return;
                }
                else
                {
                    // Report replies follow the same empty-list rule as the history replies.
                    if (eventData.GetField("game_lists").Count > 0)
                    {
                        Sorat_GameInfo.Inst.GAME_REPORT_DATA_SET(eventData);
                    }
                    else
                    {
                        Sorat_GameInfo.Inst.Destroyee_junk();
                        PreeLoader.Inst.Stop_Loader();
                    }

                }

                break;

            case "LUCKY_SORAT_CLAIM":
                PreeLoader.Inst.Stop_Loader();
                if (bool.Parse(data.GetField("err").ToString().Trim(Casino_Config.Inst.trim_char_arry)))
                {
                    CommenMSG.Inst.MSG("TICKET CLAIM ERROR", data.GetField("msg").ToString().Trim(Casino_Config.Inst.trim_char_arry));
                    return;
                }
                // The win amount is parsed to a double and formatted again, not passed on as the
                // raw JSON text.
                Sorat_Congratulation.Inst.OPEN_CONGRATS(double.Parse(eventData.GetField("total_win_amount").ToString().Trim(Casino_Config.Inst.trim_char_arry)).ToString());
                // BetPlaced and Take are cleared together, and the win and play labels are zeroed
                // after the history refresh.
                Sorat_Manager.Inst.BetPlaced = false;
                Sorat_Manager.Inst.Take = false;
                Sorat_GameInfo.Inst.CLICK_GAME_HISTORY();

                Sorat_History.Inst.SET_HISTO(eventData);

                Sorat_Manager.Inst.TxtWinChips.text = "WIN : ₹0";
                Sorat_Manager.Inst.TxtPlayChips.text = "0";

                break;


            case "LUCKY_SORAT_CLAIM_TICKET":
                PreeLoader.Inst.Stop_Loader();
                if (bool.Parse(data.GetField("err").ToString().Trim(Casino_Config.Inst.trim_char_arry)))
                {
                    CommenMSG.Inst.MSG("TICKET CLAIM ERROR", data.GetField("msg").ToString().Trim(Casino_Config.Inst.trim_char_arry));
                    return;
                }
                // A single-ticket claim reuses the win screen from the win event and clears
                // BetPlaced and the two labels.
                Sorat_Manager.Inst.CONGO_WINNING(eventData);
                Sorat_Manager.Inst.BetPlaced = false;
                Sorat_Manager.Inst.TxtWinChips.text = "WIN : ₹0";
                Sorat_Manager.Inst.TxtPlayChips.text = "0";

                break;

            case "LUCKY_SORAT_ALL_CLAIM":
                PreeLoader.Inst.Stop_Loader();
                if (bool.Parse(data.GetField("err").ToString().Trim(Casino_Config.Inst.trim_char_arry)))
                {
                    CommenMSG.Inst.MSG("TICKET ALL CLAIM ERROR", data.GetField("msg").ToString().Trim(Casino_Config.Inst.trim_char_arry));
                    return;
                }
                // After a claim-all the Sorat history is requested again to show the claimed
                // tickets.
                Sorat_GameInfo.Inst.CLICK_GAME_HISTORY();
                break;

        }
    }

    /// <summary>
    /// Copies the ten numbered card fields into betPosition in order, slot 0 to slot 9; entries
    /// past the tenth are left as they are. A null position, or a list shorter than ten, throws.
    /// </summary>
    private void SetListElements(CardDetails position)
    {
        betPosition[0] = position._0;
        betPosition[1] = position._1;
        betPosition[2] = position._2;
        betPosition[3] = position._3;
        betPosition[4] = position._4;
        betPosition[5] = position._5;
        betPosition[6] = position._6;
        betPosition[7] = position._7;
        betPosition[8] = position._8;
        betPosition[9] = position._9;
    }

}

/// <summary>
/// One earlier round in GameInfo.last_results; every field stays text as the server sends it.
/// </summary>
[Serializable]
public class LastResult
{
    public string result;  
    public string drawtime;
    public string result_datetime;
}

/// <summary>
/// Json.NET fills it from the Yantra game info and timer payloads; the field names match the JSON
/// keys, so nothing is renamed.
/// </summary>
[Serializable]
public class GameInfo
{
    public string _id;
    public string game_id;
    public string game_type;
    public string game_state;
    public string next_deal_time;
    public int timer;
    public double  total_wallet;
    public List<LastResult> last_results;
    public string notice;
    public double current_time;

}

/// <summary>
/// Payload of the Yantra spin event, deserialized and passed to ShowResult without checks.
/// </summary>
public class RData
{
    public int timer;
    public string win_card;
    public int reward;
}

/// <summary>
/// The JSON keys are the digits "0" to "9", which are not valid C# identifiers, so JsonProperty
/// maps each one to an underscore field.
/// </summary>
[Serializable]
public class CardDetails
{
    [JsonProperty("0")]
    public int _0;
    [JsonProperty("1")]
    public int _1;
    [JsonProperty("2")]
    public int _2;
    [JsonProperty("3")]
    public int _3;
    [JsonProperty("4")]
    public int _4;
    [JsonProperty("5")]
    public int _5;
    [JsonProperty("6")]
    public int _6;
    [JsonProperty("7")]
    public int _7;
    [JsonProperty("8")]
    public int _8;
    [JsonProperty("9")]
    public int _9;
}

/// <summary>
/// Part of the Yantra bet reply used for printing: ticket id, draw time and the ten card values.
/// </summary>
[Serializable]
public class PBet
{
    public string ticket_id;
    public string draw_datetime;
    public CardDetails card_details;
}

/// <summary>
/// Yantra claim reply; result_card is either one number or two numbers joined by a dash.
/// </summary>
public class claimPrint
{
    public string ticket_id;
    /// <summary>
    /// A float; shown as whole coins of 100.
    /// </summary>
    public float total_win_amount;
    public string result_card;
    /// <summary>
    /// Parsed by Json.NET from the date text in the reply and formatted with ToString for the claim
    /// printout.
    /// </summary>
    public DateTime draw_time;
    public DateTime createdAt;
}
