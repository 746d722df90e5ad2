/*
 * Runs the Yantra betting screen. It loads the round state held in SocketEventReceiver.Ints.join,
 * counts down the betting window, turns keyboard shortcuts and a barcode scanner into actions, and
 * shows past and current results. Bets go from the BetSystemYantra number buttons through
 * BetNumberCounter into one socket message, and the table is then reset through ClearBetButton and
 * BetSystemYantra.BetReset. Outside callers feed events back through the internal methods
 * BetPlaceSuccessfully, BarcodeErrorSet, ShowResult and SetNewGameData, reaching this component
 * through the static Instance set in Awake. Most visible elements exist in two variants, chosen by
 * isNewUiYantra, and restartable work runs in coroutines whose handles are kept so each restart
 * stops the previous run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using ZXing;

public partial class YantraGM : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it is only valid once this component has awoken; if a scene holds more than
    /// one YantraGM, the last one to wake is the one used.
    /// </summary>
    public static YantraGM Instance;

    /// <summary>
    /// When true, the UnityEngine.UI Text fields and BetButtonArea are used, and the Shree input
    /// focus, the all-bet button wiring and the control label translations are skipped; when false,
    /// the TMP widgets are used.
    /// </summary>
    [SerializeField]
    internal bool isNewUiYantra;

    /// <summary>
    /// Written by BetPlaceSuccessfully and sent by CancelBetButton, so a cancel targets the most
    /// recently confirmed hand.
    /// </summary>
    [SerializeField]
    internal string currentHandId;

    [Header("-----------------Shree InputField-----------------")]
    public TMP_InputField shreeInputField;

    #region COMMON
    [Header("-----------------Game Objects-----------------")]
    public int GetNumberToStop, GetX;

    [Header("---------------Text--------------------------")]
    public int WinAmounts;
    public TMP_Text UserNameText, CraditAmountText, CreditError;
    public UnityEngine.UI.Text craditAmountUiText;

    [Header("---------------Timer Controls------------")]

    public float time;
    /// <summary>
    /// Seconds elapsed in the round, counted up by Timer; the remaining time shown is time minus
    /// timer, and SetCurrentTime seeds it from the server's remaining seconds.
    /// </summary>
    public float timer;
    /// <summary>
    /// The Timer loop runs only while this is false; Start sets it true, SetCurrentTime sets it
    /// false before restarting the loop, and Timer sets it true once the remaining time goes below
    /// zero.
    /// </summary>
    public bool TimerControl;
    /// <summary>
    /// Set once fewer than 20 seconds remain, and cleared by SetCurrentTime when a round is joined
    /// with 20 or more seconds left.
    /// </summary>
    public bool BetTimeClose;
    public TMP_Text TimerText, currentTimerTxt, DrawTimerTxt, currentTimeTxt, currentDateTxt;
    public UnityEngine.UI.Text timerUiTxt, drawTimerUiTxt, currentTimeUiTxt, currentDateUiTxt;

    [Header("-----------------Buttons-----------------")]

    public Button QuitButton;
    public Button ClearBet;
    public Button OkBet;
    public Button PrintBet;
    public Button ReprintBet;
    public Button CancelBet;
    public Button allBet;

    public int TotalPlaceBets;
    public TMP_Text TotalBetText;
    public UnityEngine.UI.Text TotalTicketText, TotalBetUiText;

    [SerializeField]
    internal GameObject BetButtonArea,cancelErrorPopup;

    [SerializeField]
    internal TMP_Text cancelErrorTxt;

    /// <summary>
    /// Holds the ten per-number amounts used for reprinting; SetListElements writes indexes 0 to 9,
    /// so the list needs at least ten entries.
    /// </summary>
    [SerializeField]
    internal List<int> betPosition;

    /// <summary>
    /// Only the F5 shortcut checks this flag; it is cleared after each send and each clear.
    /// </summary>
    [HideInInspector]
    public bool BetAddInTable;

    /// <summary>
    /// Total stake on the table; TextUpdate divides it by 11 for the ticket count, and Enter and
    /// OKBetButton send bets only while it is above zero.
    /// </summary>
    [HideInInspector]
    public float TotalBetAmount;
    #endregion

    #region BARCODE
    [Header("----------------- Barcode ------------------")]

    [SerializeField]
    private Button barcodeSubmitButton;

    [SerializeField]
    private TMP_InputField barcodeInputField;

    [SerializeField]
    private GameObject ErrorPopup;

    [SerializeField]
    private TMP_Text ErrorPopupText;
    #endregion

    #region BALANCE BUTTON
    [Header("----------------- Balance Button ------------------")]

    [SerializeField]
    private Button balanceButton;

    [SerializeField]
    private TMP_Text balanceText, starText;
    #endregion

    #region ALL BET
    [Header("----------------- All Bet Popup ------------------")]
    [SerializeField]
    private GameObject allBetPopupObj;
    [SerializeField]
    private UnityEngine.UI.InputField allBetInputField;
    #endregion

    #region COUNTER
    /// <summary>
    /// Kept so each restart can stop the previous run instead of stacking a second copy.
    /// </summary>
    private Coroutine timerCoroutine;
    private Coroutine currentTimerCoroutine;
    private Coroutine resultCoroutine;
    private Coroutine errorCoroutine;
    #endregion

    #region BLNT POPUP
    public GameObject BLNTPopup;
    #endregion
    float totalBet;

    #region LAST RECORD
    [Header("------------------ Last Records ----------------------")]
    [SerializeField]
    private List<YantraResultObject> resultObjects;
    [SerializeField]
    private UnityEngine.UI.Scrollbar scrollBar;
    #endregion

    #region RESULT ANIMATION
    [Header("------------------ Result Amimation ----------------------")]
    [SerializeField]
    private Image resultImage;
    [SerializeField]
    private List<Sprite> resultSprite;
    [SerializeField]
    private GameObject doubleDhamakaObject;
    [SerializeField]
    private Image doubleDhamakaImage1, doubleDhamakaImage2;
    [SerializeField]
    private List<Sprite> xValueSprite;
    [SerializeField]
    private Image xValueImage;
    #endregion

    #region NETWORK
    [Header("------------------ NetWork Image ----------------------")]
    [SerializeField]
    internal Image networkImage;
    #endregion

    #region NOTE
    [Header("------------------ Note Image ----------------------")]
    [SerializeField]
    internal TMP_Text note_1, note_2;

    [SerializeField]
    internal Text noteUi_1, noteUi_2;
    #endregion

    #region BREAK

    [Header("------------------ Break Image ----------------------")]
    [SerializeField]
    internal GameObject break1Image;
    [SerializeField]
    internal GameObject break2Image;

    [SerializeField]
    internal TMP_Text msg_1, msg_2, timerTxt;

    private Coroutine timerSlotCoroutine;
    private bool TimerSlotControl;
    #endregion

    #region NEW LAST DRAW
    [Header("------------------ New Last Draw ----------------------")]
    [SerializeField]
    internal GameObject lastDrawPanel;
    [SerializeField]
    internal GameObject coinArea;
    [SerializeField]
    internal List<GameObject> last5DrawObjcet;
    [SerializeField]
    internal Transform lastDrawHomeContent;
    [SerializeField]
    internal Transform lastDreaPanelContent;
    #endregion

    #region Marathi Code
    //---------------------------------- Number ------------------

    public Text Shree, Vasikarn, Sudarshan, Vastu, Planet, Love, Tara, Grah, Matsya, Meditation;

    //-----------------------------Control-------------- 

    public Text View, Clear, Cancel, Exit, Print, Reprint, Purchase, Submit, Multi, UserName, Cradit, DTimer, DTime;

//-------------------------------- Font ------------------


    public Font fontMarathi, fontGujarati;

    #endregion
    /// <summary>
    /// Cleared after each send; BetNumberCounter builds its message from the number buttons, not
    /// from this object.
    /// </summary>
    public JSONObject BetNumbers = new JSONObject();

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Order matters here: changeLanguage runs first, TimerControl is set true, and then
    /// SetJoinGameData calls SetCurrentTime, which sets it false and starts the countdown from the
    /// joined round's timer.
    /// </summary>
    void Start()
    {
        changeLanguage();
        TimerControl = true;
        SetJoinGameData();
        QuitButton.onClick.AddListener(QuitClick);
        // The Clear button passes true to ClearBetButton, while the reset after a send passes
        // false.
        ClearBet.onClick.AddListener(() => ClearBetButton(true));
        CancelBet.onClick.AddListener(CancelBetButton);
        OkBet.onClick.AddListener(OKBetButton);
        // Print and OK share one handler, so both send the current bets.
        PrintBet.onClick.AddListener(OKBetButton);
        ReprintBet.onClick.AddListener(ReprintBetButton);
        barcodeSubmitButton.onClick.AddListener(ClaimClicked);
        balanceButton.onClick.AddListener(BalanceButtonClicked);
        // Only the older layout wires the all-bet button and puts initial focus on the Shree
        // field.
        if (!isNewUiYantra)
        {
            allBet.onClick.AddListener(AllBetPopupOpen);
            shreeInputField.Select();
        }
        // Invoke looks up SetActiveNote by its name string, so renaming that method stops the
        // second note from appearing 15 seconds after start without any compile error.
        Invoke("SetActiveNote", 15f);
    }

    /// <summary>
    /// Rebuilds the last ticket from the JSON stored in PlayerPrefs under LastBetRecordForReprint.
    /// PlayerPrefs.GetString returns an empty string for a missing key, so nothing happens until a
    /// record has been saved.
    /// </summary>
    void ReprintBetButton()
    {
        Debug.Log("ReprintBetButton ::");
        Debug.Log(PlayerPrefs.GetString("LastBetRecordForReprint"));
        if (PlayerPrefs.GetString("LastBetRecordForReprint") != "")
        {
            // The stored text must deserialize into PBet; its card_details amounts are copied into
            // betPosition because the print call takes that shared list rather than the record.
            PBet recordOfBet = Newtonsoft.Json.JsonConvert.DeserializeObject<PBet>(PlayerPrefs.GetString("LastBetRecordForReprint"));
            SetListElements(recordOfBet.card_details);
            // ticket_id is passed twice, the second time concatenated with an empty string to turn
            // it into a string.
            PrintingManager.Instance.GetTicketDataForPrint(recordOfBet.draw_datetime, betPosition, recordOfBet.ticket_id, recordOfBet.ticket_id + "");
        }
    }

    /// <summary>
    /// Copies _0 to _9 into betPosition in the same order, replacing whatever the list held before.
    /// </summary>
    void SetListElements(CardDetails position)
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

    /// <summary>
    /// Whichever of the star mask and the real balance is hidden becomes visible, so repeated
    /// clicks alternate between them.
    /// </summary>
    void BalanceButtonClicked()
    {
        if (starText.gameObject.activeInHierarchy)
        {
            starText.gameObject.SetActive(false);
            balanceText.gameObject.SetActive(true);
        }
        else
        {
            starText.gameObject.SetActive(true);
            balanceText.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Reached only through the Invoke in Start; shows the second note widget of the active layout.
    /// </summary>
    void SetActiveNote()
    {
        if (!isNewUiYantra)
            note_2.gameObject.SetActive(true);
        else
            noteUi_2.gameObject.SetActive(true);
    }
    /// <summary>
    /// Sends a claim only when the barcode field holds exactly ten characters, then empties the
    /// field. For example, a 10-character code triggers FUN_CLAIM, while a 9-character one is
    /// ignored and left in the field.
    /// </summary>
    void ClaimClicked()
    {
        Debug.Log(barcodeInputField.text.Length);
        Debug.Log(barcodeInputField.text);

        if (barcodeInputField.text != "" && barcodeInputField.text.Length == 10)
        {
            SocketHandler.Inst.SendData(SocketEventManager.Inst.FUN_CLAIM(barcodeInputField.text));
            barcodeInputField.text = "";
        }
    }

    /// <summary>
    /// Index 0 shows the round-not-finished message and any other index shows ticket-not-found.
    /// Stopping the pending close and deactivating the popup first gives a second error within two
    /// seconds its own full two-second display, instead of being closed early by the older timer.
    /// </summary>
    internal void BarcodeErrorSet(int index)
    {
        if (errorCoroutine != null)
            StopCoroutine(errorCoroutine);
        ErrorPopup.gameObject.SetActive(false);
        if (index == 0)
        {
            ErrorPopupText.text =  "Wait For The Round End";
        }
        else
        {
            ErrorPopupText.text = "Ticket Not Found";
        }
        ErrorPopup.gameObject.SetActive(true);
        errorCoroutine = StartCoroutine(CloseErrorPopup());
     }
    IEnumerator CloseErrorPopup()
    {
        yield return new WaitForSeconds(2f);
        ErrorPopup.gameObject.SetActive(false);
    }

    /// <summary>
    /// Polls keys every frame. Enter is handled by the first matching case in a fixed order:
    /// barcode text, the all-bet popup, the game-info screen, then sending the table's bets. Each
    /// match returns, so no later case or key is handled in that frame.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {

            // When the barcode field is empty, a scanner that types its code and Enter in one
            // frame leaves those characters in Input.inputString. They are appended one by one
            // with line breaks dropped, so ten digits followed by a carriage return fill the field
            // and are claimed at once.
            if (barcodeInputField.text == "")
            {
                Debug.Log(Input.inputString);

                string data = Input.inputString;

                for (int i = 0; i < data.Length; i++)
                {
                    char c = data[i];

                    if (c == '\n' || c == '\r')
                    {
                        Debug.Log("Scanned Barcode: " + barcodeInputField.text);
                    }
                    else
                    {
                        // Add valid characters to buffer
                        barcodeInputField.text += c;
                    }
                }

                // If the collected text is not exactly ten characters, it stays in the field and
                // handling falls through to the popup and bet checks below.
                if (barcodeInputField.text != "" && barcodeInputField.text.Length == 10)
                {
                    ClaimClicked();
                    return;
                }
            }
            else if (barcodeInputField.text != "")
            {
                // Text already in the field, whether typed or left from an earlier frame, is
                // passed to ClaimClicked on Enter, which still ignores it unless it is ten
                // characters long.
                ClaimClicked();
                return;
            }
            // A popup counts as open while its x scale is non-zero, so Enter confirms the all-bet
            // amount before anything else on screen.
            if (allBetPopupObj.transform.localScale.x != 0)
            {
                AllBetOkClicked();
                return;
            }

            // On the game-info screen, Enter triggers its single-claim action.
            if (Fun_GameInfo.Inst.transform.localScale.x != 0)
            {
                Fun_GameInfo.Inst.CLICL_SINGLE_CLAIM();
                return;
            }
            // Unlike OKBetButton, this path also requires OK to be interactable, so Enter cannot
            // send bets once Timer has locked the window.
            if (TotalBetAmount > 0 && OkBet.interactable)
            {
                StartCoroutine(BetNumberCounter());
                return;
            }
        }
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Moves focus to the barcode field so the next scan lands there.
            barcodeInputField.Select();
        }
        // Escape closes the innermost open layer first: the all-bet popup, then the game-info
        // sub-screens in the order turnover, view details and full details, then the info screen
        // itself. Only when none is open does it reach QuitClick.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (allBetPopupObj.transform.localScale.x != 0)
            {
                AllBetCloseClicked();
                return;
            }
            if (Fun_GameInfo.Inst.gameObject.transform.localScale.x != 0)
            {
                if (Fun_GameInfo.Inst.GAME_TURNOVER_SCREEN.transform.localScale.x != 0)
                {
                    Fun_GameInfo.Inst.CLOSE_GAME_TURNOVER_SCREEN();
                    return;
                }
                else if (Fun_GameInfo.Inst.viewObject.transform.localScale.x != 0)
                {
                    Fun_GameInfo.Inst.CLOSE_VIEW_DETAILS();
                    return;
                }
                else if (Fun_GameInfo.Inst.FullDetailsBox.transform.localScale.x != 0)
                {
                    Fun_GameInfo.Inst.CLOSE_DETAILS_POP();
                    return;
                }
                Fun_GameInfo.Inst.CLOSE_INFO_SCREEN();
                return;
            }
            QuitClick();
            return;
        }
        if (Input.GetKeyDown(KeyCode.F2))
        {
            ClearBetButton(true);
        }
        if (Input.GetKeyDown(KeyCode.F5))
        {
            // F5 needs BetAddInTable, while Enter only needs TotalBetAmount above zero. Both need
            // OK unlocked.
            if (BetAddInTable && OkBet.interactable)
                OKBetButton();
        }
 
        if (Input.GetKeyDown(KeyCode.F4))
        {
            ReprintBetButton();
        }
        if (Input.GetKeyDown(KeyCode.F3))
        {
            AllBetPopupOpen();
        }
    }

    /// <summary>
    /// F3 reaches this method in either layout, even though Start wires the all-bet button only in
    /// the older one; selecting the input lets typing go straight into it.
    /// </summary>
    public void AllBetPopupOpen()
    {
        GS.Inst.iTwin_Open(allBetPopupObj);
        allBetInputField.Select();
    }

    /// <summary>
    /// An empty entry just closes the popup. Otherwise the amount times 110 must not exceed
    /// TotalChips, so entering 5 needs at least 550 credits. float.Parse throws on text that is not
    /// a number, and the popup is then not closed.
    /// </summary>
    public void AllBetOkClicked()
    {
        if (allBetInputField.text != "")
        {
            if (float.Parse(allBetInputField.text) * 110 > GS.Inst._userData.TotalChips)
            {
                CreditError.text = "Not Enough Credit Points !!";
                CreditError.gameObject.SetActive(true);
                return;
            }
            // The raw text, not the parsed number, is written into each number button's
            // BetPosition field.
            foreach (var item in BetSystemYantra.Instance.numberButtons)
            {
                item.BetPosition.text = allBetInputField.text;
            }
        }
        AllBetCloseClicked();
    }

    public void AllBetCloseClicked()
    {
        allBetInputField.text = "";
        GS.Inst.iTwin_Close(allBetPopupObj, 0.3f);
    }

    /// <summary>
    /// The ticket count is TotalBetAmount divided by 11 in float arithmetic, so a total of 220
    /// shows as 20 / 220 in the older layout. In the new layout the bet button area is visible only
    /// while the total is above zero.
    /// </summary>
    public void TextUpdate()
    {
        if (!isNewUiYantra)
            TotalBetText.text = (TotalBetAmount / 11) + " / " + TotalBetAmount;
        else
        {
            TotalTicketText.text = (TotalBetAmount / 11).ToString();
            TotalBetUiText.text = TotalBetAmount.ToString();
        }
        if (TotalBetAmount > 0)
        {
            if (isNewUiYantra)
                BetButtonArea.SetActive(true);
        }
        else
        {
            if (isNewUiYantra)
                BetButtonArea.SetActive(false);
        }
    }

    public void StartTimer()
    {
        if (timerCoroutine != null)
        {
            StopCoroutine(timerCoroutine);
        }
        // Any earlier countdown is stopped first, so only one Timer loop writes the display.
        timerCoroutine = StartCoroutine(Timer());
    }

    /// <summary>
    /// Runs once per frame until TimerControl turns true. The remaining seconds are truncated
    /// before being split, so 125.7 seconds left shows as 2 : 05.
    /// </summary>
    IEnumerator Timer()
    {
        while (!TimerControl)
        {
            timer += Time.deltaTime;
            float TimeLeft = time - timer;
            string min = ((int)TimeLeft / 60).ToString("0");
            string sec = ((int)TimeLeft % 60).ToString("00");
            if (!isNewUiYantra)
            {
                TimerText.text = min + " : " + sec;
                TimerText.color = Color.white;
            }
            else
                timerUiTxt.text = min + " : " + sec;

            // Below 20 seconds the bet window closes: BetTimeClose is set, and OK and Quit stay
            // locked until WinTime or SetCurrentTime unlocks them. Below zero the loop ends.
            if (TimeLeft < 25)
            {
                if (TimeLeft < 20)
                {
                    if (!isNewUiYantra)
                        TimerText.color = Color.red;
                    BetTimeClose = true;
                    OkBet.interactable = false;
                    QuitButton.interactable = false;
                }
                if (TimeLeft < 0)
                {
                    TimerControl = true;
                }
            }

            yield return null;
        }
    }

    /// <summary>
    /// Restarting drops any result animation that is still waiting, so only the latest result is
    /// shown.
    /// </summary>
    internal void ShowResult(RData result)
    {
        if (resultCoroutine != null)
        {
            StopCoroutine(resultCoroutine);
        }
        resultCoroutine = StartCoroutine(ResultAnimation(result));
    }

    /// <summary>
    /// Hides all result widgets, waits four seconds, then shows them by reward type. Type 0 shows
    /// one sprite; type 2 adds the first x sprite; type 3 shows two sprites from a win_card such as
    /// 3-7, plus the second x sprite. Other reward values show nothing, but WinTime still unlocks
    /// the buttons.
    /// </summary>
    IEnumerator ResultAnimation(RData result)
    {
        resultImage.gameObject.SetActive(false);
        doubleDhamakaObject.gameObject.SetActive(false);
        xValueImage.gameObject.SetActive(false);
        yield return new WaitForSeconds(4f);
        if (result.reward == 0)
        {
            // win_card must parse to an index within resultSprite.
            resultImage.sprite = resultSprite[int.Parse(result.win_card)];
            resultImage.gameObject.SetActive(true);
        }
        else if (result.reward == 2)
        {
            resultImage.sprite = resultSprite[int.Parse(result.win_card)];
            resultImage.gameObject.SetActive(true);
            xValueImage.sprite = xValueSprite[0];
            xValueImage.gameObject.SetActive(true);
        }
        else if (result.reward == 3)
        {
            string[] FinalRes = result.win_card.Split('-');
            int Digit1 = int.Parse(FinalRes[0]);
            int Digit2 = int.Parse(FinalRes[1]);
            doubleDhamakaImage1.sprite = resultSprite[Digit1];
            doubleDhamakaImage2.sprite = resultSprite[Digit2];
            doubleDhamakaObject.gameObject.SetActive(true);
            xValueImage.sprite = xValueSprite[1];
            xValueImage.gameObject.SetActive(true);
        }
        WinTime();
    }

    /// <summary>
    /// Reopens OK, Clear and Quit after a result is shown.
    /// </summary>
    void WinTime()
    {
        OkBet.interactable = true;
        ClearBet.interactable = true;
        QuitButton.interactable = true;
    }

    /// <summary>
    /// Quitting the application goes through QuitClick, so the close-game message is sent unless
    /// the new layout's last-draw panel is open, in which case only the panel closes.
    /// </summary>
    public void OnApplicationQuit()
    {
        QuitClick();
    }
    /// <summary>
    /// In the new layout, Quit first closes an open last-draw panel; FUN_CLOSE_GAME is sent only
    /// when that panel is not open.
    /// </summary>
    public void QuitClick()
    {
        if (isNewUiYantra && lastDrawPanel.activeInHierarchy)
        {
            ShowLastDraw(false);
        }
        else
        {
            SocketHandler.Inst.SendData(SocketEventManager.Inst.FUN_CLOSE_GAME());
        }
    }
    /// <summary>
    /// Sends only when the total is above zero; OK's interactable state is not checked here, but
    /// Timer and SetCurrentTime disable the button itself.
    /// </summary>
    public void OKBetButton()
    {
        if (TotalBetAmount > 0)
        {
            StartCoroutine(BetNumberCounter());
        }
    }

    /// <summary>
    /// Builds one message holding en, _id, data.card_details and AC set to false, where
    /// card_details maps each button index with a non-zero Amount to that amount. For example,
    /// buttons 2 and 7 holding 11 and 22 give the keys 2 and 7. The table state is cleared after
    /// the send attempt whether or not anything was sent.
    /// </summary>
    IEnumerator BetNumberCounter()
    {
        JSONObject mainData = new JSONObject();
        JSONObject afterData = new JSONObject();
        JSONObject cardDetails = new JSONObject();

        for (int i = 0; i < BetSystemYantra.Instance.numberButtons.Length; i++)
        {
            if (BetSystemYantra.Instance.numberButtons[i].Amount != 0)
            {
                cardDetails.AddField("" + i, BetSystemYantra.Instance.numberButtons[i].Amount);
            }
        }

        // The message is sent only when cardDetails does not serialize to the text null.
        if (cardDetails.ToString() != "null")
        {
            mainData.AddField("en", "SINGLE_CHANCE_3D_ONE_PLACE_BET");
            mainData.AddField("_id", GS.Inst._userData.Id);
            afterData.AddField("card_details", cardDetails);
            mainData.AddField("data", afterData);
            mainData.AddField("AC", false);
            SocketHandler.Inst.SendData(mainData);
        }
        BetAddInTable = false;
        BetNumbers.Clear();
        totalBet = 0;
        ClearBetButton(false);
        yield return new WaitForSeconds(0.3f);
    }

    /// <summary>
    /// Stores the hand id for the placed bet so Cancel targets it, and in the older layout returns
    /// focus to the Shree field for the next entry.
    /// </summary>
    internal void BetPlaceSuccessfully(string HandID)
    {
        currentHandId = HandID;
        if(!isNewUiYantra)
            shreeInputField.Select();
    }

    /// <summary>
    /// Resets the buttons through BetSystemYantra, then zeroes the total before TextUpdate, so the
    /// display reads 0 and the new layout hides its bet buttons.
    /// </summary>
    public void ClearBetButton(bool isBetCancle)
    {
        Debug.Log("CancleBetButton :: " + isBetCancle);
        BetSystemYantra.Instance.BetReset(isBetCancle);
        BetAddInTable = false;
        TotalBetAmount = 0;
        TextUpdate();
        if(!isNewUiYantra)
            shreeInputField.Select();
    }

    /// <summary>
    /// Sends whatever currentHandId holds; before any confirmed bet, that is its serialized value.
    /// </summary>
    void CancelBetButton()
    {
        SocketHandler.Inst.SendData(SocketEventManager.Inst.FUN_CANCEL_BET(currentHandId));
    }

    /// <summary>
    /// Seeds timer so that time minus timer equals the server's remaining seconds when time is 300;
    /// for example, 45 seconds left gives timer 255 and the display starts at 0 : 45. With under 20
    /// seconds left, OK, Clear and Quit are locked; otherwise all three are unlocked and
    /// BetTimeClose is cleared.
    /// </summary>
    public void SetCurrentTime(float TimeLeft)
    {
        if (TimeLeft < 20)
        {
            timer = 300 - TimeLeft;
            TimerControl = false;
            StartTimer();
            BetTimeClose = true;
            OkBet.interactable = false;
            ClearBet.interactable = false;
            QuitButton.interactable = false;
        }
        else
        {
            timer = 300 - TimeLeft;
            TimerControl = false;
            StartTimer();
            BetTimeClose = false;
            OkBet.interactable = true;
            ClearBet.interactable = true;
            QuitButton.interactable = true;
        }
    }

    /// <summary>
    /// Applies the joined round in this order: results, name and wallet, clock, countdown, next
    /// draw time, then the notice text. SetNewGameData reads the same join object but leaves the
    /// name and wallet unchanged.
    /// </summary>
    internal void SetJoinGameData()
    {
        GameInfo mGameInfo = SocketEventReceiver.Ints.join;
        SetAllLastResults(mGameInfo.last_results);
        SetUserNameAndCraditPoint(mGameInfo.total_wallet);
        StartCurrentTimerCount(mGameInfo.current_time);
        SetCurrentTime(mGameInfo.timer);
        StartDrawTime(mGameInfo.next_deal_time);
        if (!isNewUiYantra)
        {
            note_1.text = mGameInfo.notice;
            note_2.text = mGameInfo.notice;
        }
        else
        {
            noteUi_1.text = mGameInfo.notice;
            noteUi_2.text = mGameInfo.notice;
        }
    }

    internal void SetNewGameData()
    {
        GameInfo mGameInfo = SocketEventReceiver.Ints.join;
        SetAllLastResults(mGameInfo.last_results);
        StartCurrentTimerCount(mGameInfo.current_time);
        SetCurrentTime(mGameInfo.timer);
        StartDrawTime(mGameInfo.next_deal_time);
        if (!isNewUiYantra)
        {
            note_1.text = mGameInfo.notice;
            note_2.text = mGameInfo.notice;
        }
        else
        {
            noteUi_1.text = mGameInfo.notice;
            noteUi_2.text = mGameInfo.notice;
        }
    }

    /// <summary>
    /// records must not be empty, because the last entry is taken as the current round. Each result
    /// has the form card|type: 4|2 shows sprite 4 with the first x sprite, and 1-6|3 shows sprites
    /// 1 and 6 with the second x sprite.
    /// </summary>
    private void SetAllLastResults(List<LastResult> records)
    {
        resultImage.gameObject.SetActive(false);
        doubleDhamakaObject.gameObject.SetActive(false);
        xValueImage.gameObject.SetActive(false);

        int currentRoundIndex = records.Count - 1;
        string[] currentRound = records[currentRoundIndex].result.Split('|');
        int typeIndex = int.Parse(currentRound[1]);
        if (typeIndex == 0)
        {
            resultImage.sprite = resultSprite[int.Parse(currentRound[0])];
            resultImage.gameObject.SetActive(true);
        }
        else if (typeIndex == 2)
        {
            resultImage.sprite = resultSprite[int.Parse(currentRound[0])];
            resultImage.gameObject.SetActive(true);
            xValueImage.sprite = xValueSprite[0];
            xValueImage.gameObject.SetActive(true);
        }
        else if (typeIndex == 3)
        {
            string[] FinalRes = currentRound[0].Split('-');
            int Digit1 = int.Parse(FinalRes[0]);
            int Digit2 = int.Parse(FinalRes[1]);
            doubleDhamakaImage1.sprite = resultSprite[Digit1];
            doubleDhamakaImage2.sprite = resultSprite[Digit2];
            doubleDhamakaObject.gameObject.SetActive(true);
            xValueImage.sprite = xValueSprite[1];
            xValueImage.gameObject.SetActive(true);
        }

        // The older layout fills the slots oldest first and hides any slot beyond the record
        // count.
        if (!isNewUiYantra)
        {
            for (int i = 0; i < resultObjects.Count; i++)
            {
                resultObjects[i].gameObject.SetActive(false);
                if (i < records.Count)
                {
                    string[] finalRes = records[i].result.Split('|');
                    resultObjects[i].SetResultData(finalRes[0], int.Parse(finalRes[1]), records[i].result_datetime + " " + records[i].drawtime);
                    resultObjects[i].gameObject.SetActive(true);
                }
            }
        }
        else
        {
            // The new layout hides every slot, then fills them starting with the newest record in
            // slot 0, so resultObjects needs at least as many slots as there are records.
            for (int i = 0; i < resultObjects.Count; i++)
            {
                resultObjects[i].gameObject.SetActive(false);
            }

            int j = 0;
            for (int i = records.Count - 1; i >= 0; i--)
            {
                string[] finalRes = records[i].result.Split('|');
               resultObjects[j].SetResultData(finalRes[0], int.Parse(finalRes[1]), records[i].result_datetime + " " + records[i].drawtime);
                resultObjects[j].gameObject.SetActive(true);
                j++;
            }
        }
        // Resets the history scroll position after refilling.
        scrollBar.value = 0;
    }

    /// <summary>
    /// Overwrites the cached TotalChips with the server wallet, which AllBetOkClicked checks
    /// against.
    /// </summary>
    private void SetUserNameAndCraditPoint(double CreditAmount)
    {
        UserNameText.text = GS.Inst._userData.Name;
        GS.Inst._userData.TotalChips = CreditAmount;
        SetCraditText(GS.Inst._userData.TotalChips.ToString());
    }

    internal void SetCraditText(string cradit)
    {
        if (isNewUiYantra)
            craditAmountUiText.text = cradit;
        else
            CraditAmountText.text = cradit;
    }

    void StartDrawTime(string currenttime)
    {
        if (!isNewUiYantra)
            DrawTimerTxt.text = currenttime;
        else
            drawTimerUiTxt.text = currenttime;
    }

    void StartCurrentTimerCount(double currenttime)
    {
        // Converts the Unix seconds to a UTC DateTime, then restarts the clock coroutine with it.
        System.DateTime dateTime = DateTimeOffset.FromUnixTimeSeconds((long)currenttime).UtcDateTime;
        if (currentTimerCoroutine != null)
        {
            StopCoroutine(currentTimerCoroutine);
        }
        currentTimerCoroutine = StartCoroutine(StartCurrentTimer(dateTime));
    }

    /// <summary>
    /// Refreshes every frame from the device's local DateTime.Now, in 12-hour form with AM or PM.
    /// </summary>
    IEnumerator StartCurrentTimer(System.DateTime utcDateTime)
    {
        while (true)
        {
            utcDateTime = System.DateTime.Now;
            if (!isNewUiYantra)
                currentTimerTxt.text = utcDateTime.ToString("MM/dd/yyyy hh:mm:ss tt");
            else
            {
                currentTimeUiTxt.text = utcDateTime.ToString("hh:mm:ss tt");
                currentDateUiTxt.text = utcDateTime.ToString("MM/dd/yyyy");
            }
            yield return null;
        }
    }

    /// <summary>
    /// timestatus 2 shows both break images and starts the slot countdown with the given message;
    /// any other status hides the images.
    /// </summary>
    void SetTimeSlot(Timeslot timeslot)
    {
        if (timeslot.timestatus == 2)
        {
            break1Image.gameObject.SetActive(true);
            break2Image.gameObject.SetActive(true);
            TimeSlotTimer(timeslot.remainingTime, timeslot.timemessage);
        }
        else
        {
            break1Image.gameObject.SetActive(false);
            break2Image.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Stops any earlier countdown and clears TimerSlotControl before starting, since SlotTimer
    /// exits as soon as that flag is true.
    /// </summary>
    void TimeSlotTimer(float slotTime, string timemessage)
    {
        if (timerSlotCoroutine != null)
        {
            StopCoroutine(timerSlotCoroutine);
        }
        TimerSlotControl = false;
        timerSlotCoroutine = StartCoroutine(SlotTimer(slotTime, timemessage));
    }

    /// <summary>
    /// Formats hours, minutes and seconds from the truncated value: 3725 seconds gives 1 hour, 62
    /// minus 60 gives 2 minutes, and 5 seconds remain, shown as the message followed by :- 01 : 02
    /// : 05. The loop ends one frame after the time goes negative.
    /// </summary>
    IEnumerator SlotTimer(float slotTime, string timemessage)
    {
        while (!TimerSlotControl)
        {
            slotTime -= Time.deltaTime;
            float TimeLeft = slotTime;
            int hours = ((int)TimeLeft / 3600);
            int min = ((int)TimeLeft / 60) - (hours * 60);
            int sec = ((int)TimeLeft % 60);
            timerTxt.text = timemessage + " :- " + hours.ToString("00") + " : " + min.ToString("00") + " : " + sec.ToString("00");

            if (TimeLeft < 0)
            {
                TimerSlotControl = true;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Moves the last-five entries between the panel and the home area. Calling SetAsFirstSibling
    /// in list order leaves the last list item at the top. The coin area is hidden whenever the
    /// panel is shown.
    /// </summary>
    public void ShowLastDraw(bool Action)
    {
        if (Action)
        {
            foreach (GameObject s in last5DrawObjcet)
            {
                s.transform.SetParent(lastDreaPanelContent);
                s.transform.SetAsFirstSibling();
            }
        }
        else
        {
            foreach (GameObject s in last5DrawObjcet)
            {
                s.transform.SetParent(lastDrawHomeContent);
                s.transform.SetAsFirstSibling();
            }
        }
        lastDrawPanel.SetActive(Action);
        coinArea.SetActive(!Action);
    }

    #region MARATHI FUNCTION

    //------------------------------ Language Function ------------------------


    void changeLanguage()
    {
        // Any language other than English swaps fonts and label texts; the control labels are
        // changed only in the older layout.
        if (GlobalData.strCurrLanguage != "English")
        {
            changeFont();
            //--------------------------- Number ------------
            getLangValue("Shree", Shree);
            getLangValue("Vasikarn", Vasikarn);
            getLangValue("Sudarshan", Sudarshan);
            getLangValue("Vastu", Vastu);
            getLangValue("Planet", Planet);
            getLangValue("Love", Love);
            getLangValue("Tara", Tara);
            getLangValue("Grah", Grah);
            getLangValue("Matsya", Matsya);
            getLangValue("Meditation", Meditation);
            if (!isNewUiYantra)
            {
                //--------------------------- Control name ---------------
                getLangValue("View", View);
                getLangValue("Clear", Clear);
                getLangValue("Cancel", Cancel);
                getLangValue("Exit", Exit);
                getLangValue("Print", Print);
                getLangValue("Reprint", Reprint);
                getLangValue("Purchase", Purchase);
                getLangValue("Submit", Submit);
                getLangValue("Multi", Multi);
                getLangValue("UserName", UserName);
                getLangValue("Cradit", Cradit);
                getLangValue("DTimer", DTimer);
                getLangValue("DTime", DTime);
            }
        }
    }

    /// <summary>
    /// Leaves the label's existing text when the lookup returns an empty string.
    /// </summary>
    void getLangValue(string strName, Text textMesh)
    {
        string Value = HomeHendler.getLanguageValues(strName);
        if (!(Value == "" || Value == string.Empty))
        {
            textMesh.text = Value;
        }
    }
    
    /// <summary>
    /// Only Hindi and Marathi switch fonts, both using fontMarathi, passing 43 for the number
    /// names, 45 for the controls, 27 for the user name and credit labels, and 31 for the timer
    /// labels.
    /// </summary>
    void changeFont()
    {
        if (GlobalData.strCurrLanguage == "Hindi" || GlobalData.strCurrLanguage == "Marathi")
        {
            //--------------------------- Number ------------
            fontChangeWithMaterial(ref Shree, ref fontMarathi, 43, false, 0f);
            fontChangeWithMaterial(ref Vasikarn, ref fontMarathi, 43, false, 0f);
            fontChangeWithMaterial(ref Sudarshan, ref fontMarathi, 43, false, 0f);
            fontChangeWithMaterial(ref Vastu, ref fontMarathi, 43, false, 0f);
            fontChangeWithMaterial(ref Planet, ref fontMarathi, 43, false, 0f);
            fontChangeWithMaterial(ref Love, ref fontMarathi, 43, false, 0f);
            fontChangeWithMaterial(ref Tara, ref fontMarathi, 43, false, 0f);
            fontChangeWithMaterial(ref Grah, ref fontMarathi, 43, false, 0f);
            fontChangeWithMaterial(ref Matsya, ref fontMarathi, 43, false, 0f);
            fontChangeWithMaterial(ref Meditation, ref fontMarathi, 43, false, 0f);
            if (!isNewUiYantra)
            {
                //--------------------------- Control name ---------------
                fontChangeWithMaterial(ref View, ref fontMarathi, 45, false, 0f);
                fontChangeWithMaterial(ref Clear, ref fontMarathi, 45, false, 0f);
                fontChangeWithMaterial(ref Cancel, ref fontMarathi, 45, false, 0f);
                fontChangeWithMaterial(ref Exit, ref fontMarathi, 45, false, 0f);
                fontChangeWithMaterial(ref Print, ref fontMarathi, 45, false, 0f);
                fontChangeWithMaterial(ref Reprint, ref fontMarathi, 45, false, 0f);
                fontChangeWithMaterial(ref Purchase, ref fontMarathi, 45, false, 0f);
                fontChangeWithMaterial(ref Submit, ref fontMarathi, 45, false, 0f);
                fontChangeWithMaterial(ref Multi, ref fontMarathi, 45, false, 0f);
                fontChangeWithMaterial(ref UserName, ref fontMarathi, 27, false, 0f);
                fontChangeWithMaterial(ref Cradit, ref fontMarathi, 27, false, 0f);
                fontChangeWithMaterial(ref DTimer, ref fontMarathi, 31, false, 0f);
                fontChangeWithMaterial(ref DTime, ref fontMarathi, 31, false, 0f);
            }
        }
    }
    #endregion
}
