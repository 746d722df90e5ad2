/*
 * Runs one round-based betting board of number boxes. It turns mouse clicks into per-box bets,
 * sends the placed bet over the socket, and reacts to server events that open betting, start the
 * spin, run a round countdown and report a win. The server handlers write shared state
 * (Win_Number, X_Value, GameID, the chip totals) and then refresh texts, the spinner and button
 * states. The bet-editing buttons read the same box list and do nothing while Take is set. The
 * last sent bet is saved to PlayerPrefs as two parallel arrays, box indexes and amounts, so it can
 * be rebuilt on rejoin or replayed by Repeat.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Fun_Manager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it refers to whichever instance woke last.
    /// </summary>
    public static Fun_Manager Inst;
    public int Selected_Bet_Amount;
    /// <summary>
    /// Whole seconds parsed from the server's "timer" or "time" fields.
    /// </summary>
    internal int GameMainTimer, GameSpinTimer, RoundStartTimer;
    /// <summary>
    /// Holds the server's win_card text. START_SPIN and the start_spin rejoin path pass it through
    /// int.Parse, so it must be numeric there.
    /// </summary>
    internal string Win_Number;
    /// <summary>
    /// Set from the spin event's reward field. "0" hides the extra value image, and any other value
    /// loads the sprite XValues/&lt;value&gt; from Resources.
    /// </summary>
    public string X_Value;
    /// <summary>
    /// CLICK_ACTION gates every board click in Update and is switched only through
    /// DISABLE_BUTTON_AFTER_10SEC.
    /// </summary>
    public bool GameType_isBET, CLICK_ACTION;
    public Button BTN_INFO, BTN_CENCEL_BET, BTN_CLEAR, BTN_REPET, BTN_DOUBLE, BTN_BET, BTN_TAKE;
    [SerializeField] Fun_Spinner Spinner;
    [SerializeField] Fun_TimerHendler TimerHendler;
    /// <summary>
    /// A box's position in this list is what BET_SEND saves to lastChipsfun_data, so the order must
    /// stay the same for the saved bet to land on the same boxes.
    /// </summary>
    [SerializeField] List<Fun_0To9_NumberHendler> AllBox_LIST;
    [SerializeField] GameObject SpinX_Value_OBJ;
    [SerializeField] Text Txt_CenterSpin_Number;
    public Animator TakeAnimator, SpinDimondAnimator; //TAKE,SPIN_BTN
    public Text TxtAdminText; //DROP_MSG
    [SerializeField] Toggle Toggle_AC;

    [SerializeField] public Text TxtGameID, TxtTotalBalance, TxtWinChips, TxtPlayChips, Txt_DROW_TIME;

    [SerializeField] GameObject Spinner_Circle;
    [SerializeField] InputField InputTicket_Text;
    /// <summary>
    /// Boxes that had a bet at the last send, in list order. CLICK_REPET replays them.
    /// </summary>
    [SerializeField] List<Fun_0To9_NumberHendler> Last_BETBOX_LIST;

    public double TotalWin_Chips, TotalPlay_Chips;

    /// <summary>
    /// While Take is true, Update ignores board clicks and BET_SEND, Double, Clear, Cancel and
    /// Repeat return without acting.
    /// </summary>
    public bool Play_Plus, Take, BetPlaced;

    /// <summary>
    /// startTime and timer measure how long the left button has been held since the press that
    /// placed the first bet.
    /// </summary>
    private float startTime;
    private float timer;

    public string GameID = "";
    string AdminMessage = "";
    public JSONObject Last_BetSelected_List = new JSONObject();

    void Awake()
    {
        // Resets all round state so nothing is carried over from a previous scene visit.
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

    void Start()
    {
        // Only the FunTarget scene asks the server for game info here.
        if (GS.Inst.GetCurrentScene.Equals("FunTarget"))
        {
            SocketHandler.Inst.SendData(SocketEventManager.Inst.FUN_GAME_INFO());
        }

        // AC ignores its argument and sends Toggle_AC.isOn, so this reports the toggle's initial
        // state.
        AC(Toggle_AC.isOn);
    }

    /// <summary>
    /// Seconds the left button must stay down before bets start repeating every frame.
    /// </summary>
    public float holdTime = 0.4f;
    /// <summary>
    /// True between presses. The first press clears it so that only one single-click bet fires, and
    /// the hold branch below can then run.
    /// </summary>
    private bool held = true;

    void Update()
    {
        // Input is read only while clicks are enabled, Take is off and the info panel is collapsed
        // (x scale at or below zero).
        if (CLICK_ACTION && (!Take && Fun_GameInfo.Inst.transform.localScale.x <= 0))
        {
            if (Input.GetMouseButtonDown(0) && held)
            {
                startTime = Time.time;
                timer = startTime;
                held = false;
                // A zero-direction 2D raycast returns the collider under the pointer. Every hit
                // collider needs a Fun_0To9_NumberHendler, otherwise the call below has no
                // component to act on.
                RaycastHit2D bet_mouse_click_LEFT = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                if (bet_mouse_click_LEFT.collider != null)
                {
                    Lucky12_SoundManager.Inst.PlaySFX(0);
                    if (GS.Inst.GetCurrentScene.Equals("FunTarget"))
                    {
                        BetOk_Anim.Play("BetOkAnim");
                    }
                    /// Event Trigger for calling a straight ticket to be sold - LEFT CLICK
                    bet_mouse_click_LEFT.collider.gameObject.GetComponent<Fun_0To9_NumberHendler>().ON_CLICK_LEFT_MOUSE_BUTTON();
                    // Any new chip on the board makes Repeat unavailable.
                    if (BTN_REPET.interactable) BTN_REPET.interactable = false;
                }
            }
            // A right click removes or edits a box's bet. All boxes are then scanned, and Repeat
            // is enabled only when every box text is empty.
            if (Input.GetMouseButtonDown(1))
            {
                Box_Blank = true;
                RaycastHit2D bet_mouse_click_RIGHT = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                if (bet_mouse_click_RIGHT.collider != null)
                {
                    Lucky12_SoundManager.Inst.PlaySFX(0);
                    if (GS.Inst.GetCurrentScene.Equals("FunTarget"))
                    {
                        BetOk_Anim.Play("BetOkAnim");
                    }
                    /// Event Trigger for calling a straight ticket to be sold - RIGHT CLICK
                    bet_mouse_click_RIGHT.collider.gameObject.GetComponent<Fun_0To9_NumberHendler>().On_Click_Right_Mouse();
                    // Example: if the right click emptied the last bet box, every Txt_MyBet is "",
                    // Box_Blank stays true and Repeat turns on. If any box still shows "10",
                    // Repeat turns off.
                    for (int i = 0; i < AllBox_LIST.Count; i++)
                    {
                        if (AllBox_LIST[i].Txt_MyBet.text != "")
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

            // Example: the button is pressed at t=10.0 and timer accumulates deltaTime. Once timer
            // passes 10.4, every frame the button stays down places another left-click bet on the
            // box under the pointer.
            if (Input.GetKey(KeyCode.Mouse0) && !held)
            {
                timer += Time.deltaTime;
                if (timer > startTime + holdTime)
                {
                    RaycastHit2D bet_mouse_click_LEFT = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                    if (bet_mouse_click_LEFT.collider != null)
                    {
                        Lucky12_SoundManager.Inst.PlaySFX(0);
                        if (GS.Inst.GetCurrentScene.Equals("FunTarget"))
                        {
                            BetOk_Anim.Play("BetOkAnim");
                        }
                        /// Event Trigger for calling a straight ticket to be sold - LEFT CLICK
                        bet_mouse_click_LEFT.collider.gameObject.GetComponent<Fun_0To9_NumberHendler>().ON_CLICK_LEFT_MOUSE_BUTTON();
                        if (BTN_REPET.interactable) BTN_REPET.interactable = false;
                    }
                }
            }

            // Release re-arms held, so the next press again counts as one single click.
            if (Input.GetMouseButtonUp(0))
            {
                held = true;
            }
        }
    }

    /// <summary>
    /// Places one left-click bet on the box at index and clears the ticket input. The index must be
    /// inside AllBox_LIST.
    /// </summary>
    void ButtonPress_Action(int index)
    {
        Lucky12_SoundManager.Inst.PlaySFX(0);
        InputTicket_Text.text = "";
        AllBox_LIST[index].ON_CLICK_LEFT_MOUSE_BUTTON();
        if (BTN_REPET.interactable) BTN_REPET.interactable = false;
    }

    /// <summary>
    /// Only the FunTarget scene reports the auto toggle to the server.
    /// </summary>
    public void AC(bool ac)
    {
        if (GS.Inst.GetCurrentScene.Equals("FunTarget"))
        {
            SocketHandler.Inst.SendData(SocketEventManager.Inst.FUN_AUTO_ON_OFF(Toggle_AC.isOn));
        }
    }

    /// <summary>
    /// One switch for board clicks and the Clear, Repeat, Double, Cancel and Bet buttons: true
    /// opens them and false locks them. Take and Info are left untouched.
    /// </summary>
    internal void DISABLE_BUTTON_AFTER_10SEC(bool Enable_Disable)
    {
        CLICK_ACTION = Enable_Disable;
        BTN_CLEAR.interactable = Enable_Disable;
        BTN_REPET.interactable = Enable_Disable;
        BTN_DOUBLE.interactable = Enable_Disable;
        BTN_CENCEL_BET.interactable = Enable_Disable;
        BTN_BET.interactable = Enable_Disable;
    }

    /// <summary>
    /// Collects every box with non-empty text into card_details, keyed by the box GameObject's name
    /// with an integer amount. The box index and amount text go into the two saved arrays, and a
    /// copy is kept as My_Last_BetValue.
    /// </summary>
    public void BET_SEND()
    {
        Lucky12_SoundManager.Inst.PlaySFX(0);
        if (!Take)
        {
            JSONObject newdata = new JSONObject();
            JSONObject card_detailsM = new JSONObject();
            JSONObject card_details = new JSONObject();
            JSONObject LastChipsArry_Object = new JSONObject();
            JSONObject LastBetArry = new JSONObject();
            Last_BETBOX_LIST.Clear();
            LastChipsArry_Object.Clear();
            LastBetArry.Clear();

            for (int i = 0; i < AllBox_LIST.Count; i++)
            {
                if (AllBox_LIST[i].Txt_MyBet.text != "")
                {
                    // int.Parse throws if a box text is not an integer.
                    card_details.AddField(AllBox_LIST[i].name, int.Parse(AllBox_LIST[i].Txt_MyBet.text));
                    AllBox_LIST[i].My_Last_BetValue = AllBox_LIST[i].Txt_MyBet.text;
                    Last_BETBOX_LIST.Add(AllBox_LIST[i]);
                    LastChipsArry_Object.Add(i);
                    LastBetArry.Add(AllBox_LIST[i].Txt_MyBet.text);
                }
            }

            // The "null" text is taken to mean no box had a bet, and in that case nothing is sent,
            // saved or locked.
            if (card_details.ToString() != "null")
            {
                if (GS.Inst.GetCurrentScene.Equals("FunTarget"))
                {
                    // The event name depends on the scene: FunTarget and FunTarget_New each have
                    // their own, and every other scene uses the third.
                    newdata.AddField("en", "SINGLE_CHANCE_3D_ONE_PLACE_BET");                   
                }
                else if (GS.Inst.GetCurrentScene.Equals("FunTarget_New"))
                {
                    newdata.AddField("en", "SINGLE_CHANCE_3D_TWO_PLACE_BET");
                }
                else
                {
                    newdata.AddField("en", "SINGLE_CHANCE_3D_THREE_PLACE_BET");
                }

                newdata.AddField("_id", GS.Inst._userData.Id);
                card_detailsM.AddField("card_details", card_details);
                newdata.AddField("data", card_detailsM);
                newdata.AddField("AC", CHECK_AC());
                SocketHandler.Inst.SendData(newdata);

                // Example: bets of "10" on box 2 and "20" on box 5 save [2,5] and ["10","20"]. On
                // rejoin, entry i of each array is read back together.
                PlayerPrefs.SetString("lastChipsfun_data", LastChipsArry_Object.ToString());
                PlayerPrefs.SetString("lastBetfun_data", LastBetArry.ToString());
                PlayerPrefs.SetString("lastWiningfun_Number", Win_Number);

                // With Print_V the board is cleared right after sending and stays open. Otherwise
                // the bet is marked placed and the controls stay locked until the next betting
                // period.
                if (GS.Inst.Print_V)
                {
                    Clear_Old_Bet_List();
                }
                else
                {
                    BetPlaced = true;
                    DISABLE_BUTTON_AFTER_10SEC(false);
                }
                // This runs after the lock above, so Repeat ends up enabled in both branches.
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
    /// Returns the toggle state and also plays the click sound, so each BET_SEND plays it twice.
    /// </summary>
    private bool CHECK_AC()
    {
        Lucky12_SoundManager.Inst.PlaySFX(0);
        if (Toggle_AC.isOn)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Restores a round from a server snapshot on join. It sets the game id, win number, wallet and
    /// totals, fills the history, sets the spinner's rest position and timers, then rebuilds the
    /// last bet from PlayerPrefs.
    /// </summary>
    public void JOIN_OLD_GAME(JSONObject data)
    {
        PreeLoader.Inst.Stop_Loader();
        Take = false;

        string _gameState = data.GetField("game_state").ToString().Trim(Casino_Config.Inst.trim_char_arry);

        /// Game ID
        GameID = data.GetField("game_id").ToString().Trim(Casino_Config.Inst.trim_char_arry);

        /// Winning Value
        if (!Take || !PlayerPrefs.HasKey("lastWiningfun_Number"))
        {
            Win_Number = data.GetField("win_card").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        }
        else
        {
            Win_Number = PlayerPrefs.GetString("lastWiningfun_Number");
        }

        /// User Total Chips Set
        GS.Inst._userData.TotalChips = double.Parse(data.GetField("total_wallet").ToString().Trim(Casino_Config.Inst.trim_char_arry));

        TotalPlay_Chips = double.Parse(data.GetField("user_total_bet_amount").ToString().Trim(Casino_Config.Inst.trim_char_arry));
        TotalWin_Chips = double.Parse(data.GetField("win").ToString().Trim(Casino_Config.Inst.trim_char_arry));

        GameType_isBET = false;
        Txt_DROW_TIME.text = data.GetField("next_deal_time").ToString().Trim(Casino_Config.Inst.trim_char_arry);

        TxtWinChips.text = TotalWin_Chips.ToString();

        // A non-zero bet total in the snapshot means a bet already went in this round, unless
        // Print_V is set.
        if (TotalPlay_Chips > 0 && !GS.Inst.Print_V)
        {
            BetPlaced = true;
        }
        #region OLD
        if (!Take)
        {
            Fun_History.Inst.SET_HISTO(data);

            // Element 9 of last_win_cards must exist. Its text before the first '|' is shown and
            // used for the spinner angle, for example "4|..." yields "4" and a rotation of 109.
            string new_no = data.GetField("last_win_cards")[9].ToString().Trim(Casino_Config.Inst.trim_char_arry).Split('|')[0];
            SHOW_SPINED_VALUE(new_no);
            SET_SPIN_AT_START(new_no);
        }
        else
        {
            if (PlayerPrefs.HasKey("LastHistfun_Data"))
            {
                JSONObject hist_dat = (PlayerPrefs.HasKey("LastHistfun_Data") &&
                   PlayerPrefs.GetString("LastHistfun_Data") != "null") ?
                   new JSONObject(PlayerPrefs.GetString("LastHistfun_Data")) :
                   data;

                if (hist_dat != null)
                {
                    /// Root SET FOR SPINER
                    string new_no = hist_dat.GetField("last_win_cards")[9].ToString().Trim(Casino_Config.Inst.trim_char_arry).Split('|')[0];
                    SHOW_SPINED_VALUE(new_no);
                    SET_SPIN_AT_START(new_no);

                    Fun_History.Inst.SET_HISTO(hist_dat);
                }
                else
                {
                    Fun_History.Inst.SET_HISTO(data);

                    /// Root SET FOR SPINER
                    string new_no = data.GetField("last_win_cards")[9].ToString().Trim(Casino_Config.Inst.trim_char_arry).Split('|')[0];
                    SHOW_SPINED_VALUE(new_no);
                    SET_SPIN_AT_START(new_no);
                }
            }
            else
            {
                Fun_History.Inst.SET_HISTO(data);

                /// Root SET FOR SPINER
                string new_no = data.GetField("last_win_cards")[9].ToString().Trim(Casino_Config.Inst.trim_char_arry).Split('|')[0];
                SHOW_SPINED_VALUE(new_no);
                SET_SPIN_AT_START(new_no);
            }
        }
        #endregion OLD


        /// ALL BOARD DATA SET
        Board_TEXT_DATA_SET();

        // In game_timer_start, a timer of 1 or less changes nothing. From 2 to 10 the controls are
        // locked, and above 10 they open. For example, 8 locks and 25 opens.
        if (_gameState == "game_timer_start")
        {
            GameMainTimer = int.Parse(data.GetField("timer").ToString().Trim(Casino_Config.Inst.trim_char_arry));
            if (GameMainTimer > 1)
            {
                TxtPlayChips.text = "0";
                if (GameMainTimer <= 10)
                {
                    DISABLE_BUTTON_AFTER_10SEC(false);
                    BTN_CENCEL_BET.interactable = false;
                }
                else
                {
                    DISABLE_BUTTON_AFTER_10SEC(true);
                    BTN_CENCEL_BET.interactable = true;
                }
                TimerHendler.StartTimerAnim(GameMainTimer, 60, true);

                BTN_REPET.interactable = false;
            }
        }
        else if (_gameState == "start_spin")
        {
            DISABLE_BUTTON_AFTER_10SEC(false);
            GameSpinTimer = int.Parse(data.GetField("timer").ToString().Trim(Casino_Config.Inst.trim_char_arry));
            // The spinner is restarted here only while spin time is left. Win_Number must then be
            // numeric.
            if (GameSpinTimer > 0) Spinner.AutomaticStartSpinner(GameSpinTimer, int.Parse(Win_Number));
        }
        if (Take)
        {
            TakeAnimator.enabled = true;
            BTN_TAKE.interactable = true;
            // Rebuilds the last bet from the two saved arrays. Last_BETBOX_LIST is emptied first,
            // because entry i is addressed by the same i used to add it.
            if (PlayerPrefs.HasKey("lastChipsfun_data"))
            {
                JSONObject LastChipsArry_Object = new JSONObject(PlayerPrefs.GetString("lastChipsfun_data"));
                JSONObject LastBetArry = new JSONObject(PlayerPrefs.GetString("lastBetfun_data"));
                Last_BETBOX_LIST.Clear();
                // Every saved index must be inside AllBox_LIST, and the amount array must have at
                // least as many entries as the index array.
                for (int i = 0; i < LastChipsArry_Object.Count; i++)
                {
                    Last_BETBOX_LIST.Add(AllBox_LIST[int.Parse(LastChipsArry_Object[i].ToString())]);
                    Last_BETBOX_LIST[i].My_Last_BetValue = LastBetArry[i].ToString().Trim(Casino_Config.Inst.trim_char_arry);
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

            /// if BET PLACED
            if (TotalPlay_Chips > 0 && !GS.Inst.Print_V && PlayerPrefs.HasKey("lastChipsfun_data"))
            {
                JSONObject LastChipsArry_Object = new JSONObject(PlayerPrefs.GetString("lastChipsfun_data"));
                JSONObject LastBetArry = new JSONObject(PlayerPrefs.GetString("lastBetfun_data"));
                Last_BETBOX_LIST.Clear();
                for (int i = 0; i < LastChipsArry_Object.Count; i++)
                {
                    Last_BETBOX_LIST.Add(AllBox_LIST[int.Parse(LastChipsArry_Object[i].ToString())]);
                    Last_BETBOX_LIST[i].My_Last_BetValue = LastBetArry[i].ToString().Trim(Casino_Config.Inst.trim_char_arry);
                }

                TxtPlayChips.text = "0";
                for (int i = 0; i < Last_BETBOX_LIST.Count; i++)
                {
                    Last_BETBOX_LIST[i].REPET_LAST_BET_Start();
                }
                DISABLE_BUTTON_AFTER_10SEC(false);
                BTN_REPET.interactable = true;
            }
        }
    }

    /// <summary>
    /// Sets the same two texts as Board_TEXT_DATA_SET.
    /// </summary>
    public void Board_DATA_SET()
    {
        TxtGameID.text = "GAME ID : " + GameID;
        TxtTotalBalance.text = GS.Inst._userData.TotalChips
            .ToString();
    }

    public void Board_TEXT_DATA_SET()
    {
        TxtGameID.text = "GAME ID : " + GameID;
        TxtTotalBalance.text = GS.Inst._userData.TotalChips.ToString();
    }

    /// <summary>
    /// Turns the wheel so that the given digit rests in place, for example "3" gives 71 degrees on
    /// z. Any string other than "0" to "9" leaves the rotation unchanged.
    /// </summary>
    public void SET_SPIN_AT_START(string no)
    {
        switch (no)
        {
            case "0":
                Spinner_Circle.transform.rotation = Quaternion.Euler(0, 0, 322);
                break;
            case "1":
                Spinner_Circle.transform.rotation = Quaternion.Euler(0, 0, 0);
                break;
            case "2":
                Spinner_Circle.transform.rotation = Quaternion.Euler(0, 0, 35);
                break;
            case "3":
                Spinner_Circle.transform.rotation = Quaternion.Euler(0, 0, 71);
                break;
            case "4":
                Spinner_Circle.transform.rotation = Quaternion.Euler(0, 0, 109);
                break;
            case "5":
                Spinner_Circle.transform.rotation = Quaternion.Euler(0, 0, 143);
                break;
            case "6":
                Spinner_Circle.transform.rotation = Quaternion.Euler(0, 0, 180);
                break;
            case "7":
                Spinner_Circle.transform.rotation = Quaternion.Euler(0, 0, 215);
                break;
            case "8":
                Spinner_Circle.transform.rotation = Quaternion.Euler(0, 0, 251);
                break;
            case "9":
                Spinner_Circle.transform.rotation = Quaternion.Euler(0, 0, 287);
                break;
        }
    }

    /// <summary>
    /// Opens a new betting period. It ends any admin countdown, closes the congratulation panel
    /// and, unless Take is set, empties the board and zeroes the play and win texts before
    /// unlocking the controls.
    /// </summary>
    internal void START_MAIN_TIMER(JSONObject data)
    {
        Lucky12_SoundManager.Inst.PlaySFX_SPIN(3);
        STOP_ROUND_TIMER();
        Fun_Congratulation.Inst.CLOSE_CONGRATS();

        GameMainTimer = int.Parse(data.GetField("timer").ToString().Trim(Casino_Config.Inst.trim_char_arry));
        TimerHendler.StartTimerAnim(0f, GameMainTimer, false);
        if (!Take)
        {
            CLEAR_FOR_NEW_ROUND();
            TxtPlayChips.text = "0";
            TxtWinChips.text = "0";
            BetPlaced = false;
        }

        DISABLE_BUTTON_AFTER_10SEC(true);
        BTN_CENCEL_BET.interactable = true;
    }

    /// <summary>
    /// The earlier countdown is stopped first so that two InvokeRepeating loops never run at once.
    /// Example: time 5 shows "msg in 5", then 4, 3, 2, 1 each second.
    /// </summary>
    internal void START_NEW_ROUND(JSONObject data)
    {
        STOP_ROUND_TIMER();

        RoundStartTimer = int.Parse(data.GetField("time").ToString().Trim(Casino_Config.Inst.trim_char_arry));
        AdminMessage = data.GetField("msg").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        TxtAdminText.text = AdminMessage + " in " + RoundStartTimer;
        InvokeRepeating("start_roundtimer", 1, 1);
    }
    /// <summary>
    /// Called once a second. When the count reaches 0 it cancels itself and leaves "Place your
    /// chips" as the text.
    /// </summary>
    private void start_roundtimer()
    {
        RoundStartTimer--;
        TxtAdminText.text = AdminMessage + " in " + RoundStartTimer;
        if (RoundStartTimer <= 0)
        {
            TxtAdminText.text = "";
            RoundStartTimer = 0;
            AdminMessage = "";
            CancelInvoke("start_roundtimer");
            TxtAdminText.text = "Place your chips";
        }
    }
    /// <summary>
    /// Ends the admin countdown at once and empties its text. START_MAIN_TIMER and START_NEW_ROUND
    /// both call it first.
    /// </summary>
    private void STOP_ROUND_TIMER()
    {
        TxtAdminText.text = "";
        RoundStartTimer = 0;
        AdminMessage = "";
        CancelInvoke("start_roundtimer");
    }

    /// <summary>
    /// Hides the win value box, stores the win number and reward, then starts the spinner for the
    /// given seconds toward that number.
    /// </summary>
    internal void START_SPIN(JSONObject data)
    {
        ClOSE_SPINED_VALUE();

        Lucky12_SoundManager.Inst.PlaySFX_SPIN(1);
        GameSpinTimer = int.Parse(data.GetField("timer").ToString().Trim(Casino_Config.Inst.trim_char_arry));
        Win_Number = data.GetField("win_card").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        X_Value = data.GetField("reward").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        Spinner.AutomaticStartSpinner(GameSpinTimer, int.Parse(Win_Number));
    }

    public void SHOW_SPINED_VALUE(string no)
    {
        Txt_CenterSpin_Number.text = no;
        // int.Parse throws if X_Value is not numeric.
        if (int.Parse(X_Value) != 0)
        {
            SpinX_Value_OBJ.transform.GetChild(0).GetComponent<Image>().sprite =
                                Resources.Load<Sprite>("XValues/" + X_Value);
            GS.Inst.iTwin_Open(SpinX_Value_OBJ);
        }
        else
        {
            GS.Inst.iTwin_Close(SpinX_Value_OBJ, 0.1f);
        }
    }

    public void ClOSE_SPINED_VALUE()
    {
        // WinValueBox is found by name on every call and scaled to zero over 0.5 seconds.
        iTween.ScaleTo(GameObject.Find("WinValueBox"), iTween.Hash("x", 0.0f, "y", 0.0f, "z", 0f,
                        "time", 0.5f, "easetype", iTween.EaseType.easeOutExpo));
    }

    /// <summary>
    /// The balance is read back from the displayed text, which must parse as a float. Example: a
    /// shown balance of 50 with Selected_Bet_Amount 100 doubles nothing.
    /// </summary>
    public void CLICK_DOUBLE()
    {
        Lucky12_SoundManager.Inst.PlaySFX(0);
        if (!Take)
        {
            if (float.Parse(TxtTotalBalance.text) > 0)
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
    /// Empties every box, zeroes the play text and re-enables Repeat, because the board is now
    /// blank.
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
    /// Only FunTarget tells the server. In every scene the local flags are reset and the controls
    /// reopened, while the box texts stay as they are.
    /// </summary>
    public void CLICK_CENCEL_BET()
    {
        if (!Take)
        {
            if (GS.Inst.GetCurrentScene.Equals("FunTarget"))
            {
                SocketHandler.Inst.SendData(SocketEventManager.Inst.FUN_CANCEL_BET_BUTTON());
            }
            Play_Plus = true;
            BetPlaced = false;
            DISABLE_BUTTON_AFTER_10SEC(true);
        }
    }

    /// <summary>
    /// Zeroes the play text, then replays each box saved at the last send. The same balance rule as
    /// Double applies.
    /// </summary>
    public void CLICK_REPET()
    {
        Lucky12_SoundManager.Inst.PlaySFX(0);
        if (!Take)
        {
            if (float.Parse(TxtTotalBalance.text) > 0)
            {
                if (float.Parse(TxtTotalBalance.text) >= Selected_Bet_Amount)
                {
                    TxtPlayChips.text = "0";
                    for (int i = 0; i < Last_BETBOX_LIST.Count; i++)
                    {
                        Last_BETBOX_LIST[i].REPET_LAST_BET();
                    }
                    BTN_REPET.interactable = false;
                    BetPlaced = false;
                }
            }
        }
    }

    /// <summary>
    /// Acts only while Take is set. It empties the board and restores the Take button's look, but
    /// does not clear Take itself.
    /// </summary>
    public void TAKE()
    {
        Lucky12_SoundManager.Inst.PlaySFX(0);
        if (Take)
        {
            CLEAR_FOR_NEW_ROUND();
            TakeAnimator.enabled = false;
            BTN_REPET.interactable = true;
            BTN_TAKE.GetComponent<Image>().color = Color.white;
            BTN_TAKE.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// The next draw time is always shown. Saving the win number and updating the history happen
    /// only when Take is off.
    /// </summary>
    internal void WINNING_SCREEN(JSONObject data)
    {
        Txt_DROW_TIME.text = data.GetField("next_deal_time").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        if (!Take)
        {
            PlayerPrefs.SetString("lastWiningfun_Number", Win_Number);
            Fun_History.Inst.SET_HISTO(data);
        }
    }

    /// <summary>
    /// The win amount text is updated in every case, and the win number is saved only when Take is
    /// off.
    /// </summary>
    internal void CONGO_WINNING(JSONObject data)
    {
        Lucky12_SoundManager.Inst.PlaySFX(2);
        TotalWin_Chips = double.Parse(data.GetField("win_amount").ToString().Trim(Casino_Config.Inst.trim_char_arry));
        TxtWinChips.text = TotalWin_Chips.ToString();
        if (!Take)
        {
            Take = false;
            PlayerPrefs.SetString("lastWiningfun_Number", Win_Number);
            if (Take)
            {
                BTN_TAKE.interactable = true;
                TakeAnimator.enabled = true;
            }
        }
    }

    /// TICKET CLAIM BUTTON
    public void TICKET_CLAIM()
    {
        // A claim needs ticket text longer than 3 characters. Only FunTarget sends it, showing the
        // loader until a reply arrives.
        Lucky12_SoundManager.Inst.PlaySFX(0);
        if (InputTicket_Text.text != "" && InputTicket_Text.text.Length > 3)
        {
            if (GS.Inst.GetCurrentScene.Equals("FunTarget"))
            {
                PreeLoader.Inst.Show();
                SocketHandler.Inst.SendData(SocketEventManager.Inst.FUN_CLAIM_ONE(InputTicket_Text.text));
            }
        }
    }

    /// <summary>
    /// The local bet system is cleared in every scene, but the close request and loader happen only
    /// in FunTarget.
    /// </summary>
    public void CLOSE_GAME()
    {
        Lucky12_SoundManager.Inst.PlaySFX(0);
        Fun_EventSystem.Inst.BET_SYSTEM_CLEAR();
        if (GS.Inst.GetCurrentScene.Equals("FunTarget"))
        {
            PreeLoader.Inst.Show();
            SocketHandler.Inst.SendData(SocketEventManager.Inst.FUN_CLOSE_GAME());
        }
    }

    public Sprite Bet_Sprit_Red, Bet_Sprit_Green;

    /// <summary>
    /// Played on each board click that hits a box, but only in the FunTarget scene.
    /// </summary>
    public Animator BetOk_Anim;
    /// <summary>
    /// Scratch flag for the right-click scan in Update. It is true only while no box shows a bet.
    /// </summary>
    bool Box_Blank;
}
