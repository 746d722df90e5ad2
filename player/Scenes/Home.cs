// The "Home" scene: dashboard, change password, history, language, withdraw and sub-accounts.
using UnityEngine;
using UnityEngine.UI;
using static Compose;

static partial class Scenes
{
    public static void Home()
    {
        // The canvas is a root object; Home's script and its panels hang under it.
        GameObject canvas = Obj("HomeCanvas", null);
        HomeHendler home = Add<HomeHendler>("Home", canvas);
        GameObject h = home.gameObject;

        // The password screen starts closed by zero scale, as the scripts expect to open it.
        GameObject pass = Closed(Obj("PassScreen", h));
        Set(home, "PassScreen", pass);
        home.Input_OldPass = Add<InputField>("Input_OldPass", pass);
        home.Input_NewPass = Add<InputField>("Input_NewPass", pass);
        home.Input_ConfPass = Add<InputField>("Input_ConfPass", pass);
        Set(home, "cPbg", Add<Image>("cPbg", pass));

        GameObject history = Closed(Obj("History", h));
        Set(home, "historyBg", Add<Image>("historyBg", history));
        // Each input object is named like the script field it fills, the From and To date parts of
        // the history filter.
        foreach (string field in new[] { "F_Txt_Date", "F_Txt_Month", "F_Txt_Year", "T_Txt_Date", "T_Txt_Month", "T_Txt_Year" })
            Set(home, field, Add<InputField>(field, history));
        foreach (string field in new[] { "Txt_TotalPlay", "Txt_Total_Win", "Txt_Total_End" })
            Set(home, field, Add<Text>(field, history));

        home.languageDD = Add<Dropdown>("languageDD", h);
        // The listener ignores the chosen index and lets the script read the dropdown itself.
        home.languageDD.onValueChanged.AddListener(i => home.changeLanguageToSelected());

        GameObject addChild = Closed(Obj("AddChildScreen", h));
        Set(home, "addChildScreen", addChild);
        Set(home, "childContent", Obj("childContent", addChild));
        // The child row is built as a root, then filled and turned into a prefab for the list to
        // clone.
        GameObject child = Obj("PFB_CHILD", null, typeof(ChildPrefeb));
        Set(home, "PFB_CHILD", Prefab(child));
        GameObject newChild = Closed(Obj("NewChildPopup", h));
        Set(home, "newChildPopup", newChild);
        Set(home, "newChildUsername", Add<Text>("newChildUsername", newChild));
        Set(home, "newChildPassword", Add<Text>("newChildPassword", newChild));
        Set(home, "settingScreen", Closed(Obj("SettingScreen", h)));

        Withdraw_Hendler withdraw = Add<Withdraw_Hendler>("Withdraw", canvas);
        Closed(withdraw.gameObject);
        withdraw.Scroll = Add<ScrollRect>("Scroll", withdraw.gameObject);
        // Add does not fill fields, so the scroll's content is created here and shared as the
        // rows' parent.
        withdraw.Scroll.content = (RectTransform)Obj("Content", withdraw.Scroll.gameObject).transform;
        withdraw.PFBParent = withdraw.Scroll.content;
        withdraw.PFB_TR = Prefab(Obj("PFB_TR", null, typeof(PFB_Transection))).GetComponent<PFB_Transection>();
        // Runs last: it fills only fields still null or empty, so everything set above is kept.
        FillAll(canvas);
    }
}
