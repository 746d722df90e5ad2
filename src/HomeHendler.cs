/*
 * Drives the home screen: it shows the user's name and chip balance, opens and closes popups, and
 * sends socket requests for game info, history, password reset and child accounts, whose replies
 * come back through the public SET methods. Language support reads one XML string kept in
 * GlobalData: Start loads it from a Resources text asset when the flag is set, then fills the
 * dropdown from its LangList and builds GlobalData.langDictionary for the chosen language, which
 * getLanguageValues looks up. The chosen language is kept in PlayerPrefs so it is restored on the
 * next Start.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HomeHendler : MonoBehaviour
{
    /// <summary>
    /// Set in Start, so other scripts can only reach this screen after Start has run.
    /// </summary>
    public static HomeHendler Inst;

    public bool _Is_RouletteCasino;

    [SerializeField] private Text TxtUserName, TxtTotalChips;

    // Change Password
    public InputField Input_OldPass, Input_NewPass, Input_ConfPass;
    [SerializeField] private GameObject PassScreen;

    // History
    [SerializeField] private Text Txt_TotalPlay;
    [SerializeField] private Text Txt_Total_Win, Txt_Total_End;
    [SerializeField] private InputField F_Txt_Date, F_Txt_Month, F_Txt_Year, T_Txt_Date, T_Txt_Month, T_Txt_Year;

    [Header(" Games Buttons ")]
    [SerializeField] private Button KaliyaBtn;
    [SerializeField] private Button SoratBtn;
    [SerializeField] private Button Close_Button;
    
    [SerializeField] private Image historyBg; 
    [SerializeField] private Image WalletBg; 
    [SerializeField] private Image cPbg; 

    private string CurrentDate;

    //languages
    List<string> languagesList = new List<string>();
    public Dropdown languageDD;


    [Header(" Add Child ")]
    [SerializeField] private GameObject addChildScreen;
    [SerializeField] private GameObject addChildBtn;
    [SerializeField] private GameObject shortcutBtn;
    [SerializeField] private GameObject PFB_CHILD;
    [SerializeField] private GameObject childContent;
    [SerializeField] private GameObject newChildPopup;
    [SerializeField] private Text newChildUsername;
    [SerializeField] private Text newChildPassword;
    /// <summary>
    /// Holds every child row made by CHILD_LIST_SET, so the next list replaces the old rows instead
    /// of adding to them.
    /// </summary>
    List<GameObject> JunkList = new List<GameObject>();

    [Header(" Setting ")]
    [SerializeField] private GameObject settingScreen;

    void Start()
    {
        // Set before anything else so that socket replies arriving later can reach this instance.
        // Start also needs PreeLoader, GS and Withdraw_Hendler instances that already exist.
        Inst = this;
        PreeLoader.Inst.Stop_Loader();

        SET_DEFOULT_DATE();

        TxtUserName.text = GS.Inst._userData.Name;
        TxtTotalChips.text = "₹" + GS.Inst._userData.TotalChips.ToString();
        // The withdraw panel shows the same balance with the same rupee prefix, and
        // UPDATE_DASHBOARD_BALANCH refreshes both texts together.
        Withdraw_Hendler.Inst.Txt_Withdraw_Balanch.text = "₹" + GS.Inst._userData.TotalChips.ToString();

        if (KaliyaBtn != null)
        {
            KaliyaBtn.onClick.AddListener(BTN_KaliyaBtn);
        }
        if (SoratBtn != null)
        {
            SoratBtn.onClick.AddListener(BTN_SoratBtn);
        }

        Close_Button.onClick.AddListener(BTN_Close);

        historyBg.sprite = GS.Inst.popupBg; 
        WalletBg.sprite = GS.Inst.popupBg; 
        cPbg.sprite = GS.Inst.popupBg;

        // This must run before loadLangList, which parses GlobalData.mStrXmlData.
        // loadXmlFromServer clears the flag, so the asset is read only on a Start that finds the
        // flag set.
        if (GlobalData.isXmlDataRead)
        {
            loadXmlFromServer();
        }

        loadLangList();

        addChildBtn.SetActive(true);
        shortcutBtn.SetActive(true);
    }

    public void UPDATE_DASHBOARD_BALANCH()
    {
        TxtTotalChips.text = "₹" + GS.Inst._userData.TotalChips.ToString();
        Withdraw_Hendler.Inst.Txt_Withdraw_Balanch.text = "₹" + GS.Inst._userData.TotalChips.ToString();
    }

    /// <summary>
    /// Sends the game-info request over the socket; this button does not load a scene itself,
    /// unlike the Sorat button.
    /// </summary>
    void BTN_KaliyaBtn()
    {
        SocketHandler.Inst.SendData(SocketEventManager.Inst.FUN_GAME_INFO());
    }

    void BTN_SoratBtn()
    {
        JSSceneLoader.Instance.LoadScene("sorat", "Sorat");
    }

    public void BTN_Close()
    {
        Application.Quit();
    }

    // Change Password

    public void Open_ChangePass_SC()
    {
        Input_OldPass.text = "";
        Input_NewPass.text = "";
        Input_ConfPass.text = "";

        // This popup is shown and hidden by scaling it between one and zero, not by a tween.
        PassScreen.transform.localScale = Vector3.one;
    }

    public void Close_Changepass_SC()
    {
        Input_OldPass.text = "";
        Input_NewPass.text = "";
        Input_ConfPass.text = "";

        PassScreen.transform.localScale = Vector3.zero;
    }

    public void Btn_ChangePassword()
    {
        // The old password must be the one this session logged in with; the request carries just
        // the new password.
        if (Input_OldPass.text != "" && Input_OldPass.text.Length > 3 && Input_OldPass.text == GS.Inst._userData.UPASS)
        {
            // The empty check comes before the match check, so two blank fields give the "enter"
            // message rather than a mismatch.
            if (Input_NewPass.text != "" && Input_ConfPass.text != "")
            {
                if (Input_NewPass.text == Input_ConfPass.text)
                {
                    PreeLoader.Inst.Show();
                    SocketHandler.Inst.SendData(SocketEventManager.Inst.ResetPassword(Input_NewPass.text));
                }
                else
                {
                    CommenMSG.Inst.MSG("RESET PASSWORD ERROR", "New password and confirm password not match.!");
                }
            }
            else
            {
                CommenMSG.Inst.MSG("RESET PASSWORD ERROR", "Please enter new or confirm password.!");
            }
        }
        else
        {
            CommenMSG.Inst.MSG("RESET PASSWORD ERROR", "Please enter your current password.!");
        }
    }

    public void SET_HOME_HISTORY_DATA( JSONObject data )
    {
        // Only the first entry of game_lists is read. An empty list resets all three totals to "0"
        // so that old figures are not left on screen.
        if (data.GetField("game_lists").Count > 0)
        {   Txt_TotalPlay.text = data.GetField("game_lists")[0].GetField("play_amount").ToString().Trim(Casino_Config.Inst.trim_char_arry);
            Txt_Total_Win.text = data.GetField("game_lists")[0].GetField("win_amount").ToString().Trim(Casino_Config.Inst.trim_char_arry);
            Txt_Total_End.text = data.GetField("game_lists")[0].GetField("end_amount").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        }
        else
        {
            Txt_TotalPlay.text = "0";
            Txt_Total_Win.text = "0"; 
            Txt_Total_End.text = "0";
        }

    }

    public void Open_History()
    {
        SocketHandler.Inst.SendData(SocketEventManager.Inst.GAME_HISTORY(From_Date(), To_Date()));
    }

    public void Btn_Close_History()
    {
        // The History object is found by name, so it must be active in the scene for Find to
        // return it. The date fields are then reset so the next opening starts from today.
        GS.Inst.iTwin_Close(UnityEngine.GameObject.Find("History"), .3f);
        SET_DEFOULT_DATE();
    }
    
    private void SET_DEFOULT_DATE()
    {
        CurrentDate = DateTime.Now.ToString("dd-MM-yyyy");
        Debug.Log("Current DATE :" + CurrentDate);
        // The "dd-MM-yyyy" format always splits into three parts of day, month and year; for
        // example, day 5 of month 3 gives "05" and "03".
        string[] Dates = CurrentDate.Split('-');
        
        string date = Dates[0];
        string month = Dates[1];
        string year = Dates[2];
        
        F_Txt_Date.text = date;
        F_Txt_Month.text = month;
        F_Txt_Year.text = year;

        T_Txt_Date.text = date;
        T_Txt_Month.text = month;
        T_Txt_Year.text = year;
    }

    /// <summary>
    /// Joins whatever the user typed with "/" and does not check or pad it, so a day typed as "5"
    /// is sent as "5/…".
    /// </summary>
    private string From_Date()
    {
        string Date_Str = F_Txt_Date.text + "/" + F_Txt_Month.text + "/" + F_Txt_Year.text;
        return Date_Str;
    }

    private string To_Date()
    {
        string Date_Str = T_Txt_Date.text + "/" + T_Txt_Month.text + "/" + T_Txt_Year.text;
        return Date_Str;
    }

    void loadLangList()
    {
        XmlReader reader = XmlReader.Create(new StringReader(GlobalData.mStrXmlData));
        XmlDocument xmldoc = new XmlDocument();
        xmldoc.Load(reader);

        XmlNodeList nodes_LangList = xmldoc.GetElementsByTagName("LangList");
        // Expects at least one LangList element. Each element child adds the text of its own first
        // child as a language name, and text or comment nodes are skipped.
        XmlNodeList nodeNodeList_LangList = nodes_LangList[0].ChildNodes;
        for (int y = 0; y < nodeNodeList_LangList.Count; y++)
        {
            if (nodeNodeList_LangList[y].NodeType == XmlNodeType.Element)
            {
                languagesList.Add(nodeNodeList_LangList[y].ChildNodes[0].InnerText);
            }
        }

        if (languagesList.Count > 0)
        {
            languageDD.AddOptions(languagesList);
        }
        
        // This runs only after AddOptions, because the saved language is matched against the
        // dropdown's options.
        getLastSaveLanguage();
    }

    void loadXmlFromServer()
    {
        // Despite the method's name, the XML comes from a Resources text asset. If the asset is
        // missing, the string is set to empty, and getXmlLanguageData then leaves the dictionary
        // as it is.
        TextAsset content = Resources.Load("Languages/Languages") as TextAsset;
        if (content != null)
        {
            GlobalData.mStrXmlData = content.text;
            GlobalData.mStrXmlData.Replace("કૃપયા", "k<pya");
            GlobalData.mStrXmlData.Replace("કૃપા", "k<pa");
        }
        else
        {
            GlobalData.mStrXmlData = "";
        }

        GlobalData.isXmlDataRead = false;
    }

    /// <summary>
    /// Returns an empty string for any key that the current language does not define, never null.
    /// </summary>
    public static string getLanguageValues(string keyLang)
    {
        if (GlobalData.langDictionary.ContainsKey(keyLang))
        {
            return GlobalData.langDictionary[keyLang];
        }
        else
        {
            return "";
        }
    }

    void getLastSaveLanguage()
    {
        if (PlayerPrefs.HasKey("s_stringLanguage"))
        {
            // The "English" fallback is never used here, because the key is known to exist.
            // Without a saved key, strCurrLanguage keeps whatever value it already had.
            GlobalData.strCurrLanguage = PlayerPrefs.GetString("s_stringLanguage", "English");
        }

        // A saved language missing from the XML list is ignored, which leaves both the dropdown
        // and the dictionary unchanged.
        if (languagesList.Contains(GlobalData.strCurrLanguage))
        {
            for (int i = 0; i < languageDD.options.Count; ++i)
            {
                if(languageDD.options[i].text == GlobalData.strCurrLanguage)
                {
                    languageDD.value = i;
                    break;
                }
            }
            getXmlLanguageData(GlobalData.strCurrLanguage);
        }
    }

    /// <summary>
    /// Reads the label of the selected option, so the option texts must match the tag names used in
    /// the XML.
    /// </summary>
    public void changeLanguageToSelected()
    {
        GlobalData.strCurrLanguage = languageDD.options[languageDD.value].text;
        getXmlLanguageData(GlobalData.strCurrLanguage);
        
        PlayerPrefs.SetString("s_stringLanguage", GlobalData.strCurrLanguage);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Rebuilds langDictionary from the first element whose tag name equals strLang. Each child
    /// element's name becomes a key, and its first child's text becomes the value.
    /// </summary>
    void getXmlLanguageData(string strLang)
    {
        if(GlobalData.mStrXmlData != "")
        {
            // Cleared first so that keys from the previous language do not remain. Dictionary.Add
            // still throws if one language holds two elements with the same name.
            GlobalData.langDictionary.Clear();

            XmlReader reader = XmlReader.Create(new StringReader(GlobalData.mStrXmlData));
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.Load(reader);

            XmlNodeList nodes_StrLang = xmldoc.GetElementsByTagName(strLang);
            XmlNodeList nodeNodeList_strLang = nodes_StrLang[0].ChildNodes;
            for (int x = 0; x < nodeNodeList_strLang.Count; x++)
            {
                if (nodeNodeList_strLang[x].NodeType == XmlNodeType.Element)
                {
                    // The literal text "null" stands for an empty translation, so such keys still
                    // exist but map to "".
                    if(nodeNodeList_strLang[x].ChildNodes[0].InnerText != "null")
                    {
                        GlobalData.langDictionary.Add(nodeNodeList_strLang[x].Name, nodeNodeList_strLang[x].ChildNodes[0].InnerText);
                    }
                    else
                    {
                        GlobalData.langDictionary.Add(nodeNodeList_strLang[x].Name, "");
                    }
                }
            }
        }
    }

    /// <summary>
    /// The list is requested before the screen is shown, so the old rows stay visible until
    /// CHILD_LIST_SET replaces them.
    /// </summary>
    public void Open_Add_Child()
    {
        SocketHandler.Inst.SendData(SocketEventManager.Inst.CHILD_LIST());
        addChildScreen.transform.localScale = Vector3.one;
    }

    public void Close_Add_Child()
    {
        addChildScreen.transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// The loader shown here is stopped by CHILD_LIST_SET, which runs once the follow-up list
    /// request made in ADD_NEW_CHILD_SET gets its reply.
    /// </summary>
    public void Add_Child_Clicked()
    {
        PreeLoader.Inst.Show();
        SocketHandler.Inst.SendData(SocketEventManager.Inst.ADD_CHILD());
    }
    public void ADD_NEW_CHILD_SET(JSONObject data)
    {
        newChildUsername.text = "Username : " + data.GetField("user_name").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        newChildPassword.text = "Password : " + data.GetField("password").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        New_Child_Open();

        // Asks for the list again so that the new child shows up among the rows.
        SocketHandler.Inst.SendData(SocketEventManager.Inst.CHILD_LIST());
    }
    public void CHILD_LIST_SET(JSONObject data)
    {
        // The old rows are destroyed before the new ones are built; otherwise each reply would
        // stack duplicate rows in childContent.
        Destroyee_junk();
        PreeLoader.Inst.Stop_Loader();

        // Each entry in "lists" becomes one prefab row under childContent, and that row fills
        // itself through ChildPrefeb.SET_DATA.
        for (int i = 0; i < data.GetField("lists").Count; i++)
        {
            GameObject child = Instantiate(PFB_CHILD, childContent.transform);

            JunkList.Add(child);
            child.GetComponent<ChildPrefeb>().SET_DATA(data.GetField("lists")[i]);
        }
    }

    /// <summary>
    /// Destroy on a Unity object takes effect later in the frame, but clearing the list right away
    /// stops the next call from touching those rows again.
    /// </summary>
    public void Destroyee_junk()
    {
        for (int i = 0; i < JunkList.Count; i++)
        {
            Destroy(JunkList[i]);
        }
        JunkList.Clear();
    }

    private void New_Child_Open()
    {
        GS.Inst.iTwin_Open(newChildPopup);
    }

    public void New_Child_Close()
    {
        GS.Inst.iTwin_Close(newChildPopup, .3f);
    }

    // Setting
    public void Home_Setting_Open()
    {
        // Settings and the new-child popup open and close with GS tweens, using a 0.3 second
        // close, unlike the screens that are scaled directly.
        GS.Inst.iTwin_Open(settingScreen);
    }

    public void Home_Setting_Close()
    {
        GS.Inst.iTwin_Close(settingScreen, .3f); 
    }
}
