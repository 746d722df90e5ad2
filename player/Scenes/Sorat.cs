// The "Sorat" scene: the twelve-symbol board with its spinner, timer, history and chips, the info
// screen (rows, details, turnover, calendar), the congratulations, the ticket claim input and the
// ticket printer.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Compose;

static partial class Scenes
{
    /// <summary>
    /// The twelve keys in board order; the boxes, the spinner's list and the history sprites all
    /// use this order, so index i means the same symbol in each.
    /// </summary>
    static readonly string[] SoratKeys = { "Amrela", "Ball", "Sun", "Lamp", "Cow", "WatterDoll", "Kite", "Gariyo", "Rose", "Butterfly", "Egle", "Rebit" };

    public static void Sorat()
    {
        GameObject canvas = Obj("SoratCanvas", null);
        Obj("Sorat_EventSystem", canvas, typeof(Sorat_EventSystem));
        Sorat_Manager manager = Add<Sorat_Manager>("Sorat_Manager", canvas);
        GameObject m = manager.gameObject;

        // The boxes: clicked through their collider; Start finds "BetBox" (text as child 0) and "<key>WinAnim".
        var boxes = SoratKeys.Select(key =>
        {
            // Each box is an object named after its key under the manager.
            var box = Add<Sorat_0_To_9_NumberHendler>(key, m);
            box.gameObject.AddComponent<BoxCollider2D>();
            // BetBox starts closed, with its bet text as child 0 named "Text".
            box.BetBox = Closed(Obj("BetBox", box.gameObject));
            box.Txt_MyBet = Add<Text>("Text", box.BetBox);
            // The win object is named key + "WinAnim" and shows a sprite named after the key.
            box.WinBox = Closed(Obj(key + "WinAnim", box.gameObject, typeof(Image), typeof(Animator)));
            box.WinBox.GetComponent<Image>().sprite = Sprite(key);
            box.WinAnimator = box.WinBox.GetComponent<Animator>();
            return box;
        }).ToList();
        Set(manager, "AllBox_LIST", boxes);
        Sorat_Spinner spinner = Add<Sorat_Spinner>("Sorat_Spinner", m);
        // The spinner's list is the boxes' win objects in the same order, so spin index i lights
        // box i.
        spinner.Sorat_List = boxes.Select(b => b.WinBox).ToList();
        Set(manager, "Spinner", spinner);
        Set(manager, "TimerHendler", Add<Sorat_Timmerhendler>("Sorat_Timmerhendler", m));

        Toggle ac = Add<Toggle>("Toggle_AC", m);
        // The toggle calls the manager's AC with its new state.
        ac.onValueChanged.AddListener(manager.AC);
        Set(manager, "Toggle_AC", ac);
        manager.TxtPlayChips = Add<Text>("TxtPlayChips", m);
        manager.TxtPlayChips.text = "0";
        GameObject spinX = Closed(Obj("SpinX_Value_OBJ", m));
        Obj("XImage", spinX, typeof(Image));
        Set(manager, "SpinX_Value_OBJ", spinX);
        // Multiplier sprites "2" to "5", the same set the history uses.
        manager.xSprits = Sprites("2", "3", "4", "5");
        Set(manager, "Txt_CenterSpin_Number", Add<Text>("Txt_CenterSpin_Number", Closed(Obj("WinValueBox", m))));
        // Six chip buttons named by their value, each chip's MyValue set to it: 1, 5, 10, 50, 100,
        // 500.
        foreach (int value in new[] { 1, 5, 10, 50, 100, 500 })
            Set(Obj(value.ToString(), m, typeof(Button), typeof(Sorat_Betselection)).GetComponent<Sorat_Betselection>(), "MyValue", value);

        // History: ten slots, each an Image with the multiplier image (child 0) and a time text (child 1).
        Sorat_History history = Add<Sorat_History>("Sorat_History", m);
        history.WIn_History_List = Enumerable.Range(0, 10).Select(i =>
        {
            var slot = Obj("Slot" + i, history.gameObject, typeof(Image), typeof(Sorat_HistCard));
            var card = slot.GetComponent<Sorat_HistCard>();
            // Background and card image are one Image.
            card.MyBG = card.MyCard_Image = slot.GetComponent<Image>();
            Set(card, "MyXImage", Add<Image>("X", slot));
            card.Txt_Hist_Time = Add<Text>("Time", slot);
            return slot;
        }).ToList();
        history.cardSprits = Sprites(SoratKeys);
        history.xSprits = Sprites("2", "3", "4", "5");

        // The info screen, closed by its scale; the rows go into Game_InfoContent, found by name.
        Sorat_GameInfo info = Add<Sorat_GameInfo>("Sorat_GameInfo", canvas);
        // The info screen starts closed by zero scale.
        GameObject gi = Closed(info.gameObject);
        ScrollRect scroll = Add<ScrollRect>("Scroll_HistAndReport", gi);
        // The content object must keep the name Game_InfoContent, since the rows are placed by
        // that name.
        scroll.content = (RectTransform)Obj("Game_InfoContent", scroll.gameObject).transform;
        Set(info, "Scroll_HistAndReport", scroll);
        Set(info, "Scroll_Content", scroll.content);
        Obj("DetailsHeader_History", gi);
        Obj("DetailsHeader_Report", gi);
        GameObject details = Closed(Obj("FullDetailsBox", gi));
        Set(info, "FullDetailsBox", details);
        foreach (string field in new[] { "Txt_TicketID_Details", "Txt_GameID_Details", "Txt_PlaayedAmount_Details", "Txt_Won_Details", "Txt_Result_Details" })
            Set(info, field, Add<Text>(field, details));
        GameObject turnover = Closed(Obj("GAME_TURNOVER_SCREEN", gi));
        // Created only by name, set on no field.
        Obj("Game_TurnoverContent", turnover);
        Set(info, "GAME_TURNOVER_SCREEN", turnover);
        // Each row prefab is a root, filled and made a prefab, never woken.
        Set(info, "PFB_GAME_HIST", Prefab(Obj("PFB_GAME_HIST", null, typeof(Image), typeof(Sorat_PFB_Hist))));
        Set(info, "PFB_GAME_REPORT", Prefab(Obj("PFB_GAME_REPORT", null, typeof(Sorat_PFB_Report))));
        Set(info, "PFB_GAME_TURNOVER", Prefab(Obj("PFB_GAME_TURNOVER", null, typeof(Fun_PFB_Report))));

        // The date picker sits inside the info screen.
        Calendar(gi);

        Closed(Add<Sorat_Congratulation>("Sorat_Congratulation", canvas).gameObject);
        Sorat_ScenTicket scan = Add<Sorat_ScenTicket>("Sorat_ScenTicket", canvas);
        scan.Input_Claim_Ticket = Add<InputField>("Input_Claim_Ticket", scan.gameObject);
        // Fires on every text change, so the per-character typing of the player's type command
        // calls it once per character.
        scan.Input_Claim_Ticket.onValueChanged.AddListener(text => scan.ON_EDIT_INPUT_ID());
        Sorat_Printing_Manager printer = Add<Sorat_Printing_Manager>("Sorat_Printing_Manager", canvas);
        // Twelve empty keys and bets, one per board symbol, so the printer never meets null.
        printer.betsPositionsKeys = Enumerable.Repeat("", 12).ToArray();
        printer.betsPositionsBets = Enumerable.Repeat("", 12).ToArray();
        FillAll(canvas);
    }
}
