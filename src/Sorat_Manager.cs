/*
 * Runs the betting screen of a number-spinner game. It turns mouse clicks and keys into chips on
 * the number boxes, sends bets and claims over the socket, and updates timers, buttons and texts
 * as server events arrive. JOIN_OLD_GAME rebuilds the screen on entry, and START_NEW_ROUND,
 * START_MAIN_TIMER, START_SPIN, WINNING_SCREEN and CONGO_WINNING follow the round as it moves on.
 * The flags CLICK_ACTION, Take and BetPlaced are shared by these calls and decide which input and
 * buttons work. The last bet is saved in PlayerPrefs as two parallel lists, box indexes and
 * amounts, so it can be shown again after a rejoin.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Sorat_Manager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other code can reach the live screen; a second instance would overwrite it.
    /// </summary>
    public static Sorat_Manager Inst;

    public string GameID = "";
    /// <summary>
    /// Prefix of the round countdown text; START_NEW_ROUND fills it, and start_roundtimer and
    /// STOP_ROUND_TIMER empty it.
    /// </summary>
    private string AdminMessage = "";

    /// <summary>
    /// CLICK_DOUBLE and CLICK_REPET act only when the shown balance is at least this amount.
    /// </summary>
    public int Selected_Bet_Amount;
    /// <summary>
    /// Seconds from the server's "timer" field; in JOIN_OLD_GAME a value of 10 or less locks
    /// betting.
    /// </summary>
    internal int GameMainTimer;
    internal int GameSpinTimer;
    internal int RoundStartTimer;
    /// <summary>
    /// Winning number from "win_card", also saved under "lastWiningSR_Number".
    /// </summary>
    internal string Win_Number;

    /// <summary>
    /// Reward from the spin event, kept as text; "0" hides the multiplier, and any other value is
    /// used as a sprite name in SHOW_SPINED_VALUE.
    /// </summary>
    public string X_Value;

    /// <summary>
    /// Sent with the first game-info request while true; JOIN_OLD_GAME sets it false.
    /// </summary>
    public bool GameType_isBET;
    /// <summary>
    /// Master switch for all of Update's input, set by DISABLE_BUTTON_AFTER_10SEC.
    /// </summary>
    public bool CLICK_ACTION;

    public Button BTN_INFO;
    public Button BTN_CLEAR;
    public Button BTN_REPET;
    public Button BTN_DOUBLE;
    public Button BTN_BET;
    public Button BTN_TAKE;

    public JSONObject Last_BetSelected_List = new JSONObject();

    [SerializeField] private Sorat_Spinner Spinner;
    [SerializeField] private Sorat_Timmerhendler TimerHendler;
    /// <summary>
    /// The index of a box in this list is what BET_SEND saves, so the order must stay the same
    /// between runs for a restored bet to land on the same boxes.
    /// </summary>
    [SerializeField] private List<Sorat_0_To_9_NumberHendler> AllBox_LIST;
    [SerializeField] private GameObject SpinX_Value_OBJ;
    public List<Sprite> xSprits;
    [SerializeField] private Text Txt_CenterSpin_Number;

    public Animator TakeAnimator;

    public Text TxtAdminText;

    [SerializeField] private Toggle Toggle_AC;
    [SerializeField] public Text TxtGameID, TxtTotalBalance, TxtWinChips, TxtPlayChips,Txt_DROW_TIME;

    [SerializeField] private GameObject Spinner_Circle;
    /// <summary>
    /// Boxes that held a bet in the last send or restore; CLICK_REPET replays from this list.
    /// </summary>
    [SerializeField] private List<Sorat_0_To_9_NumberHendler> Last_BETBOX_LIST;
    public double TotalWin_Chips;

    public double TotalPlay_Chips;

    public bool Play_Plus;

    /// <summary>
    /// True while a win waits to be taken; Update ignores input, and bet, double, clear and repeat
    /// do nothing until it is false.
    /// </summary>
    public bool Take;

    /// <summary>
    /// Stops Enter from sending a second bet in the same round; START_MAIN_TIMER resets it.
    /// </summary>
    public bool BetPlaced;

    /// <summary>
    /// Seconds a left press must last before it starts adding chips on every frame.
    /// </summary>
    public float holdTime = 0.4f;               //LONGTAP

    /// <summary>
    /// True when no left press is being tracked; it goes false on press and true again on release.
    /// </summary>
    bool held = true;                           //LONGTAP

    float startTime, timer;                     //LONGTAP

    //MIN MAX
    [Header("---------MININUM MAXIMUM----------")]
    [SerializeField] Text TxtMin_IN, TxtMax_IN;

    /// <summary>
    /// Parsed from bet_config min.in; Min_OUT below holds the max.in value.
    /// </summary>
    [SerializeField] internal int Min_IN;
    [SerializeField] internal int Min_OUT;

    /// <summary>
    /// Scratch flag for a right click; it stays true only when every box's bet text is empty after
    /// the removal.
    /// </summary>
    private bool Box_Blank;

    //**************************************************************
    private void Awake()
    {
        // Sets the singleton and the default state before Start sends the first request.
        Inst = this;
        Win_Number = "";
        GameType_isBET = true;
        CLICK_ACTION = true;
        Play_Plus = true;
        BetPlaced = false;

        RoundStartTimer = 0;
        GameMainTimer = 0;
        GameSpinTimer = 0;
        GameID = "";
        X_Value = "0";
        Take = false;
    }

    private void Start()
    {
        // Asks the server for the game state; GameType_isBET is still true here.
        SocketHandler.Inst.SendData(SocketEventManager.Inst.LUCKY_SORAT_GAME_INFO(GameType_isBET));
        // Sends the auto toggle's current state once at start.
        AC(Toggle_AC.isOn);
    }

    private void Update()
    {
        // Input counts only while clicks are allowed and no win waits to be taken.
        if (CLICK_ACTION && !Take)
        {
            // The board reacts only while the info panel is collapsed to zero width.
            if (Sorat_GameInfo.Inst.transform.localScale.x <= 0)
            {
                // The first frame of a left press places one chip at once and starts timing the
                // hold; held stays false until release, so this branch runs once per press.
                if (Input.GetMouseButtonDown(0) && held)
                {
                    startTime = Time.time;
                    timer = startTime;
                    held = false;
                    // A zero-direction 2D raycast hits only the collider under the cursor point;
                    // that collider is expected to carry a number box component.
                    RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                    if (hit.collider != null)
                    {
                        Lucky12_SoundManager.Inst.PlaySFX(0);
                        hit.collider.gameObject.GetComponent<Sorat_0_To_9_NumberHendler>().ON_CLICK_LEFT_MOUSE_BUTTON();

                        // After a new chip the repeat button is turned off, so the last bet can't
                        // be stacked on top of fresh chips.
                        if (BTN_REPET.interactable == true)
                        {
                            BTN_REPET.interactable = false;
                        }
                    }
                }

                // A right click removes from the box under the cursor, then scans all boxes:
                // repeat turns back on only when the board is left empty.
                if (Input.GetMouseButtonDown(1))
                {
                    Box_Blank = true;
                    RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                    if (hit.collider != null)
                    {
                        Lucky12_SoundManager.Inst.PlaySFX(0);
                        hit.collider.gameObject.GetComponent<Sorat_0_To_9_NumberHendler>().On_Click_Right_Mouse();

                        for (int x = 0; x < AllBox_LIST.Count; x++)
                        {
                            if (AllBox_LIST[x].Txt_MyBet.text != "")
                            {
                                Box_Blank = false;
                            }
                        }
                        if (Box_Blank)
                        {
                            BTN_REPET.interactable = true;
                        }
                        else
                        {
                            BTN_REPET.interactable = false;
                        }
                    }
                }

                // While the button stays down, a chip is added on every frame after holdTime; for
                // example, holding for 1 s at 60 fps adds the first chip plus about 36 more after
                // the 0.4 s mark.
                if (Input.GetKey(KeyCode.Mouse0) && held == false)
                {
                    timer += Time.deltaTime;
                    if (timer > startTime + holdTime)
                    {
                        RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                        if (hit.collider != null)
                        {
                            Lucky12_SoundManager.Inst.PlaySFX(0);
                            hit.collider.gameObject.GetComponent<Sorat_0_To_9_NumberHendler>().ON_CLICK_LEFT_MOUSE_BUTTON();

                            if (BTN_REPET.interactable == true)
                            {
                                BTN_REPET.interactable = false;
                            }
                        }
                    }
                }

                // Release re-arms the press branch for the next click.
                if (Input.GetMouseButtonUp(0))
                {
                    held = true;
                }

                #region     KEYBORD COMMANDS
                //Enter
                if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
                {
                    // Enter confirms the claim in the info panel when it is open; otherwise it
                    // sends the bet once per round.
                    if (Sorat_GameInfo.Inst.transform.localScale.x != 0)
                    {
                        Sorat_GameInfo.Inst.CLICL_SINGLE_CLAIM();
                        return;
                    }
                    else
                    {
                        if (!Inst.BetPlaced)
                        {
                            BET_SEND();
                            return;
                        }
                    }
                }

                //Escape
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    // Escape closes the innermost open panel first (turnover, then details, then
                    // info) and leaves the game only when none is open.
                    if (Sorat_GameInfo.Inst.gameObject.transform.localScale.x != 0)
                    {
                        if (Sorat_GameInfo.Inst.GAME_TURNOVER_SCREEN.transform.localScale.x != 0)
                        {
                            Sorat_GameInfo.Inst.CLOSE_GAME_TURNOVER_SCREEN();
                        }
                        else if (Sorat_GameInfo.Inst.FullDetailsBox.transform.localScale.x != 0)
                        {
                            Sorat_GameInfo.Inst.CLOSE_DETAILS_POP();
                   
                        }
                        else
                        {
                            Sorat_GameInfo.Inst.CLOSE_INFO_SCREEN();
                        }
                    }
                    else
                    {
                        CLOSE_GAME();
                    }
                    return;
                }

                //F5
                if (Input.GetKeyDown(KeyCode.F5))
                {
                    // F5 clears the board just as the Clear button does.
                    CLICK_CLEAR();
                }
                #endregion
            }
        }
    }

    /// <summary>
    /// Sends the toggle's current state to the server whenever the toggle changes.
    /// </summary>
    public void AC(bool ac)
    {
        SocketHandler.Inst.SendData(SocketEventManager.Inst.LUCKY_SORAT_AUTO_ON_OFF(Toggle_AC.isOn));
    }

    /// <summary>
    /// True unlocks board clicks and the Clear, Repeat, Double and Bet buttons together, and false
    /// locks them all; the Take button is left as it is.
    /// </summary>
    internal void DISABLE_BUTTON_AFTER_10SEC(bool Enable_Disable)
    {
        CLICK_ACTION = Enable_Disable;
        BTN_CLEAR.interactable = Enable_Disable;
        BTN_REPET.interactable = Enable_Disable;
        BTN_DOUBLE.interactable = Enable_Disable;
        BTN_BET.interactable = Enable_Disable;
    }

    /// <summary>
    /// Gathers every box whose bet text is not empty into card_details, keyed by the box's
    /// GameObject name. Example: boxes 2 and 7 holding 10 and 50 give two fields with those
    /// amounts, and the saved lists become [2,7] and the matching ["10","50"].
    /// </summary>
    public void BET_SEND()
    {
        Lucky12_SoundManager.Inst.PlaySFX(0);
        if (!Take)
        {
            JSONObject req = new JSONObject();

            JSONObject data_ = new JSONObject();
            JSONObject Bet_Details = new JSONObject();
            JSONObject BET_KEY = new JSONObject();
            JSONObject BET_Value = new JSONObject();
            // Emptied first so the list holds only this bet.
            Last_BETBOX_LIST.Clear();
            BET_KEY.Clear();
            BET_Value.Clear();

            for (int i = 0; i < AllBox_LIST.Count; i++)
            {
                if (AllBox_LIST[i].Txt_MyBet.text != "")
                {
                    // int.Parse throws if a box's bet text is not a whole number.
                    Bet_Details.AddField(AllBox_LIST[i].name, int.Parse(AllBox_LIST[i].Txt_MyBet.text));
                    AllBox_LIST[i].My_Last_BetValue = AllBox_LIST[i].Txt_MyBet.text;
                    Last_BETBOX_LIST.Add(AllBox_LIST[i]);

                    BET_KEY.Add(i);
                    BET_Value.Add(AllBox_LIST[i].Txt_MyBet.text);
                }
            }
            // An empty JSONObject prints "null", so nothing is sent or saved when no box holds a
            // bet.
            if (Bet_Details.ToString() != "null")
            {
                req.AddField("en", "LUCKY_SORAT_PLACE_BET");
                req.AddField("_id", GS.Inst._userData.Id);
                data_.AddField("card_details", Bet_Details);
                req.AddField("data", data_);
                req.AddField("AC", CHECK_AC());

                SocketHandler.Inst.SendData(req);
                // Saved when the request is sent, so a later restore rebuilds exactly what was
                // sent.
                PlayerPrefs.SetString("lastChipsSR_data", BET_KEY.ToString());
                PlayerPrefs.SetString("lastBetSR_data", BET_Value.ToString());
                PlayerPrefs.SetString("lastWiningSR_Number", Win_Number);

                // In print mode the board is wiped so another ticket can be bought; otherwise the
                // round is locked after one bet.
                if (GS.Inst.Print_V)
                {
                    Clear_Old_Bet_List();
                }
                else
                {
                    BetPlaced = true;
                    DISABLE_BUTTON_AFTER_10SEC(false);
                }

                BTN_REPET.interactable = true;
                Play_Plus = false;
            }
        }
    }

    private void Clear_Old_Bet_List()
    {
        for (int i = 0; i < AllBox_LIST.Count; i++)
        {
            AllBox_LIST[i].IM_CLEAR();
        }
    }

    /// <summary>
    /// Supplies the "AC" field of the bet request from the toggle.
    /// </summary>
    private bool CHECK_AC()
    {
        Lucky12_SoundManager.Inst.PlaySFX(0);
        if (Toggle_AC.isOn)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Rebuilds the screen from the server snapshot in order: wallet, stake, win, draw time and
    /// limits, then history and board texts, then timers for the current game state, and last the
    /// saved bet shown again on the boxes.
    /// </summary>
    public void JOIN_OLD_GAME(JSONObject data)
    {
        PreeLoader.Inst.Stop_Loader();
        Take = false;
        // Trim removes the quote characters that JSON string values keep; every field read here
        // follows this pattern.
        string _gameState = data.GetField("game_state").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        GameID = data.GetField("game_id").ToString().Trim(Casino_Config.Inst.trim_char_arry);

        // The server's win_card is used unless a win waits to be taken and a number was stored.
        if (Take == false || !PlayerPrefs.HasKey("lastWiningSR_Number"))
        {
            Win_Number = data.GetField("win_card").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        }
        else
        {
            Win_Number = PlayerPrefs.GetString("lastWiningSR_Number");
        }

        // double.Parse throws if a field is missing or not numeric.
        GS.Inst._userData.TotalChips = double.Parse(data.GetField("total_wallet").ToString().Trim(Casino_Config.Inst.trim_char_arry));
        TotalPlay_Chips = double.Parse(data.GetField("user_total_bet_amount").ToString().Trim(Casino_Config.Inst.trim_char_arry));
        TotalWin_Chips = double.Parse(data.GetField("win").ToString().Trim(Casino_Config.Inst.trim_char_arry));
        GameType_isBET = false;
        Txt_DROW_TIME.text = data.GetField("next_deal_time").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        SET_MIN_MAX
            (
            data.GetField("bet_config").GetField("min").GetField("in").ToString().Trim(Casino_Config.Inst.trim_char_arry),
            data.GetField("bet_config").GetField("max").GetField("in").ToString().Trim(Casino_Config.Inst.trim_char_arry)
            );

        // A bet amount above zero from the server means this player already bet in this round
        // (in print mode the board is wiped and more tickets may be bought).
        if (TotalPlay_Chips > 0 && !GS.Inst.Print_V)
        {
            BetPlaced = true;
        }

        if (!Take)
        {
            Sorat_History.Inst.SET_HISTO(data);
        }
        else
        {
            JSONObject lastHist1 = new JSONObject(PlayerPrefs.GetString("LastHistSR_Data"));
            Sorat_History.Inst.SET_HISTO(lastHist1);
        }

        Board_TEXT_DATA_SET();

        // Only these two states change timers and buttons; any other state leaves them as they
        // were.
        switch (_gameState)         //SWITCH COMMAND
        {
            case "game_timer_start":
                GameMainTimer = int.Parse(data.GetField("timer").ToString().Trim(Casino_Config.Inst.trim_char_arry));
                // The timer starts only above 1 second; at 10 or less betting is locked at once.
                // For example, 8 locks and 25 unlocks.
                if (GameMainTimer > 1)
                {
                    TxtPlayChips.text = "0";
                    if (GameMainTimer <= 10)
                    {
                        DISABLE_BUTTON_AFTER_10SEC(false);
                    }
                    else
                    {
                        DISABLE_BUTTON_AFTER_10SEC(true);
                    }
                    TimerHendler.StartTimerAnim(GameMainTimer, 90f, true);
                    BTN_REPET.interactable = false;
                }
                break;

            case "start_spin":
                // A spin is under way, so betting stays locked.
                DISABLE_BUTTON_AFTER_10SEC(false);
                GameSpinTimer = int.Parse(data.GetField("timer").ToString().Trim(Casino_Config.Inst.trim_char_arry));
                break;
        }

        // When a win waits, the saved bet is replayed onto the boxes and the Take button is shown.
        if (Take)
        {
            TakeAnimator.enabled = true;
            BTN_TAKE.interactable = true;
            if (PlayerPrefs.HasKey("lastChipsSR_data"))
            {
                JSONObject lastChips = new JSONObject(PlayerPrefs.GetString("lastChipsSR_data"));
                JSONObject lastBets = new JSONObject(PlayerPrefs.GetString("lastBetSR_data"));
                // Entry i of lastChips indexes AllBox_LIST and lines up with entry i of lastBets.
                // Last_BETBOX_LIST is emptied first, so entry i is the one added for i.
                Last_BETBOX_LIST.Clear();
                for (int i = 0; i < lastChips.Count; i++)
                {
                    // The saved index is parsed back and used in AllBox_LIST; an index past the
                    // list's end throws.
                    Last_BETBOX_LIST.Add(AllBox_LIST[int.Parse(lastChips[i].ToString())]);
                    Last_BETBOX_LIST[i].My_Last_BetValue = lastBets[i].ToString().Trim(Casino_Config.Inst.trim_char_arry);
                }
                TxtPlayChips.text = "0";
                for (int i = 0; i < Last_BETBOX_LIST.Count; i++)
                {
                    Last_BETBOX_LIST[i].REPET_LAST_BET_Start();
                }
                BTN_REPET.interactable = false;
            }
        }
        else
        {
            TakeAnimator.enabled = false;
            // Without a waiting win, the saved bet is shown only when the server reports a stake
            // this round, print mode is off and saved data exists.
            if (TotalPlay_Chips > 0 && !GS.Inst.Print_V && PlayerPrefs.HasKey("lastChipsSR_data"))
            {
                JSONObject lastChips = new JSONObject(PlayerPrefs.GetString("lastChipsSR_data"));
                JSONObject lastBets = new JSONObject(PlayerPrefs.GetString("lastBetSR_data"));
                Last_BETBOX_LIST.Clear();
                for (int i = 0; i < lastChips.Count; i++)
                {
                    Last_BETBOX_LIST.Add(AllBox_LIST[int.Parse(lastChips[i].ToString())]);
                    Last_BETBOX_LIST[i].My_Last_BetValue = lastBets[i].ToString().Trim(Casino_Config.Inst.trim_char_arry);
                }
                TxtPlayChips.text = "0";
                for (int i = 0; i < Last_BETBOX_LIST.Count; i++)
                {
                    Last_BETBOX_LIST[i].REPET_LAST_BET_Start();
                }
                // The bet is already in, so betting is locked while repeat stays usable once the
                // lock lifts.
                DISABLE_BUTTON_AFTER_10SEC(false);
                BTN_REPET.interactable = true;
            }
        }
    }

    /// <summary>
    /// Shows both limits and parses them as whole numbers; the max goes into Min_OUT. Text that
    /// isn't a whole number throws.
    /// </summary>
    public void SET_MIN_MAX(string min_IN, string max_IN)
    {
        TxtMin_IN.text = min_IN;
        TxtMax_IN.text = max_IN;
        Min_IN = int.Parse(min_IN);
        Min_OUT = int.Parse(max_IN);
    }

    public void Board_TEXT_DATA_SET()
    {
        TxtGameID.text = "GAME ID : " + GameID;
        TxtTotalBalance.text = GS.Inst._userData.TotalChips.ToString();
        TxtWinChips.text = TotalWin_Chips.ToString();
    }

    /// <summary>
    /// Turns the wheel to a fixed angle for each digit "0" to "9"; any other string leaves the
    /// rotation as it is.
    /// </summary>
    public void SET_SPIN_AT_START(string no)
    {
        switch (no)
        {
            case "0":
                Spinner_Circle.transform.rotation = Quaternion.Euler(0, 0, -144);
                break;

            case "1":
                Spinner_Circle.transform.rotation = Quaternion.Euler(0, 0, 108);
                break;

            case "2":
                Spinner_Circle.transform.rotation = Quaternion.Euler(0, 0, 180);
                break;

            case "3":
                Spinner_Circle.transform.rotation = Quaternion.Euler(0, 0, 252);
                break;

            case "4":
                Spinner_Circle.transform.rotation = Quaternion.Euler(0, 0, 326);
                break;

            case "5":
                Spinner_Circle.transform.rotation = Quaternion.Euler(0, 0, 431);
                break;

            case "6":
                Spinner_Circle.transform.rotation = Quaternion.Euler(0, 0, 144);
                break;

            case "7":
                Spinner_Circle.transform.rotation = Quaternion.Euler(0, 0, 35);
                break;

            case "8":
                Spinner_Circle.transform.rotation = Quaternion.Euler(0, 0, 288);
                break;

            case "9":
                Spinner_Circle.transform.rotation = Quaternion.Euler(0, 0, 0);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Opens a betting phase: clears win effects, stops the round countdown, closes the win popup,
    /// starts the timer, then clears the board and resets BetPlaced unless a win waits, and last
    /// unlocks betting.
    /// </summary>
    internal void START_MAIN_TIMER(JSONObject data)
    {
        Lucky12_SoundManager.Inst.PlaySFX_SPIN(3);
        for (int i = 0; i < AllBox_LIST.Count; i++)
        {
            AllBox_LIST[i].Reset_WinAnim();
        }
        STOP_ROUND_TIMER();

        Sorat_Congratulation.Inst.CLOSE_CONGRATS();
        GameMainTimer = int.Parse(data.GetField("timer").ToString().Trim(Casino_Config.Inst.trim_char_arry));
        TimerHendler.StartTimerAnim(0, GameMainTimer, false);

        if (!Take)
        {
            CLEAR_FOR_NEW_ROUND();
            BetPlaced = false;
        }

        TxtPlayChips.text = "0";
        DISABLE_BUTTON_AFTER_10SEC(true);
    }

    /// <summary>
    /// Starts a one-second countdown; the old one is stopped first so two InvokeRepeating loops
    /// never run together. Example: time 5 shows "&lt;msg&gt; in 5", then 4 and so on, down to
    /// "Place your chips".
    /// </summary>
    internal void START_NEW_ROUND(JSONObject data)
    {
        STOP_ROUND_TIMER();
        RoundStartTimer = int.Parse(data.GetField("time").ToString().Trim(Casino_Config.Inst.trim_char_arry));
        AdminMessage = data.GetField("msg").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        TxtAdminText.text = AdminMessage + " in " + RoundStartTimer.ToString();
        InvokeRepeating("start_roundtimer", 1, 1);
    }

    /// <summary>
    /// Called each second by InvokeRepeating; at zero or below it cancels itself and shows the
    /// betting prompt.
    /// </summary>
    private void start_roundtimer()
    {
        RoundStartTimer--;
        TxtAdminText.text = AdminMessage + " in " + RoundStartTimer.ToString();
        if (RoundStartTimer <= 0)
        {
            TxtAdminText.text = "";
            RoundStartTimer = 0;
            AdminMessage = "";
            CancelInvoke("start_roundtimer");
            TxtAdminText.text = "Place your chips";
        }
    }

    private void STOP_ROUND_TIMER()
    {
        TxtAdminText.text = "";
        RoundStartTimer = 0;
        AdminMessage = "";
        CancelInvoke("start_roundtimer");
    }

    /// <summary>
    /// Stores the winning number and reward before the spin starts, because SHOW_SPINED_VALUE reads
    /// X_Value later.
    /// </summary>
    internal void START_SPIN(JSONObject data)
    {
        Lucky12_SoundManager.Inst.PlaySFX_SPIN(1);
        GameSpinTimer = int.Parse(data.GetField("timer").ToString().Trim(Casino_Config.Inst.trim_char_arry));
        Win_Number = data.GetField("win_card").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        X_Value = data.GetField("reward").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        Sorat_Spinner.Inst.Start_Spin(Win_Number);
    }

    /// <summary>
    /// Shows the spun number by scaling the box found by name "WinValueBox". A reward other than
    /// "0" picks the sprite named after it (for example "2") and opens the multiplier badge; "0"
    /// closes the badge. int.Parse throws if the reward isn't a whole number.
    /// </summary>
    public void SHOW_SPINED_VALUE(string no)
    {
        Txt_CenterSpin_Number.text = no;
        iTween.ScaleTo(GameObject.Find("WinValueBox"), iTween.Hash("x", 1f, "y", 1f, "z", 1, "time", 0.5f, "easetype", iTween.EaseType.easeOutExpo));

        if (int.Parse(X_Value) != 0)
        {
            SpinX_Value_OBJ.transform.GetChild(0).GetComponent<Image>().sprite = xSprits.Find(x => x.name == X_Value);
            GS.Inst.iTwin_Open(SpinX_Value_OBJ);
        }
        else
        {
            GS.Inst.iTwin_Close(SpinX_Value_OBJ, 0.1f);
        }
    }

    /// <summary>
    /// Shrinks the same named box back to zero size.
    /// </summary>
    public void ClOSE_SPINED_VALUE()
    {
        iTween.ScaleTo(GameObject.Find("WinValueBox"), iTween.Hash("x", 0f, "y", 0f, "z", 0f, "time", 0.5f, "easetype", iTween.EaseType.easeOutExpo));
    }

    /// <summary>
    /// The balance is read from the shown text, and it must be above 0 and at least
    /// Selected_Bet_Amount; then each box doubles its own stake.
    /// </summary>
    public void CLICK_DOUBLE()
    {
        Lucky12_SoundManager.Inst.PlaySFX(0);
        if (!Take)
        {
            if ((float.Parse(TxtTotalBalance.text) > 0))
            {
                if (float.Parse(TxtTotalBalance.text) >= Selected_Bet_Amount)
                {
                    for (int i = 0; i < AllBox_LIST.Count; i++)
                    {
                        AllBox_LIST[i].IM_DOUBLE();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Resets the stake text, empties every box and turns repeat back on.
    /// </summary>
    public void CLICK_CLEAR()
    {
        Lucky12_SoundManager.Inst.PlaySFX(0);
        if (!Take)
        {
            TxtPlayChips.text = "0";
            for (int i = 0; i < AllBox_LIST.Count; i++)
            {
                AllBox_LIST[i].IM_CLEAR();
            }
            BTN_REPET.interactable = true;

            Board_TEXT_DATA_SET();
        }
    }

    private void CLEAR_FOR_NEW_ROUND()
    {
        for (int i = 0; i < AllBox_LIST.Count; i++)
        {
            AllBox_LIST[i].IM_CLEAR();
        }
    }

    /// <summary>
    /// Replays the boxes of the last bet under the same balance checks, then turns repeat off so
    /// one press replays the bet once.
    /// </summary>
    public void CLICK_REPET()
    {
        Lucky12_SoundManager.Inst.PlaySFX(0);
        if (!Take)
        {
            if ((float.Parse(TxtTotalBalance.text) > 0))
            {
                if (float.Parse(TxtTotalBalance.text) >= Selected_Bet_Amount)
                {
                    TxtPlayChips.text = "0";
                    for (int i = 0; i < Last_BETBOX_LIST.Count; i++)
                    {
                        Last_BETBOX_LIST[i].REPET_LAST_BET();
                    }
                    BTN_REPET.interactable = false;
                }
            }
        }
    }

    /// <summary>
    /// Acts only while a win waits: it sends the claim, clears the board and restores the Take
    /// button's color and scale.
    /// </summary>
    public void TAKE()
    {
        Lucky12_SoundManager.Inst.PlaySFX(0);
        if (Take)
        {
            SocketHandler.Inst.SendData(SocketEventManager.Inst.LUCKY_SORAT_CLAIM());
            CLEAR_FOR_NEW_ROUND();
            TakeAnimator.enabled = false;
            BTN_REPET.interactable = true;
            BTN_TAKE.GetComponent<Image>().color = Color.white;
            BTN_TAKE.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Sends the ticket number typed in the scan screen's input field.
    /// </summary>
    public void BTN_CLAIM()
    {
        SocketHandler.Inst.SendData(SocketEventManager.Inst.LUCKY_SORAT_CLAIM_TICKET(Sorat_ScenTicket.Inst.Input_Claim_Ticket.text));
    }

    /// <summary>
    /// Updates the next draw time; the win number and history are saved only when no win waits.
    /// </summary>
    internal void WINNING_SCREEN(JSONObject data)
    {
        Txt_DROW_TIME.text = data.GetField("next_deal_time").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        if (Take == false)
        {
            PlayerPrefs.SetString("lastWiningSR_Number", Win_Number);
            Sorat_History.Inst.SET_HISTO(data);
        }
    }

    internal void CONGO_WINNING(JSONObject data)
    {
        // Shows the total won in the text and the popup, and saves the winning number.
        Lucky12_SoundManager.Inst.PlaySFX(2);

        Take = false;
        TotalWin_Chips = double.Parse(data.GetField("total_win_amount").ToString().Trim(Casino_Config.Inst.trim_char_arry));
        TxtWinChips.text = TotalWin_Chips.ToString();
        Sorat_Congratulation.Inst.OPEN_CONGRATS(TotalWin_Chips.ToString());
        PlayerPrefs.SetString("lastWiningSR_Number", Win_Number);
        if (Take == true)
        {
            BTN_TAKE.interactable = true;
            TakeAnimator.enabled = true;
            Take = false;
        }
    }

    /// <summary>
    /// Clears the bet events, shows the loader and asks the server to close the game.
    /// </summary>
    public void CLOSE_GAME()
    {
        Lucky12_SoundManager.Inst.PlaySFX(0);
        Sorat_EventSystem.Inst.BET_SYSTEM_CLEAR();
        PreeLoader.Inst.Show();
        SocketHandler.Inst.SendData(SocketEventManager.Inst.LUCKY_SORAT_CLOSE_GAME());
    }
}
