/*
 * Static events pass a selected name from the caller to any subscribers. Each raise method checks
 * for null, so raising with no subscribers does nothing. EVENT_SYSTEM_CLEAR drops every handler of
 * the two row events, and BET_SYSTEM_CLEAR drops those of the bet-card event. Because the events
 * are static, handlers outlive this component until they are cleared or removed.
 */
using UnityEngine;

public class Sorat_EventSystem : MonoBehaviour {

    #region Variable
    public static Sorat_EventSystem Inst;
    public static event System.Action<string> Game_History_Row_Selected;
    public static event System.Action<string> Game_Report_Row_Selected;
    public static event System.Action<string> BetSelect_Card;
    #endregion

    // Use this for initialization
    void Start () {
        Inst = this;
	}


    public static void SELECTED_HISTORY_ROW(string nameselected)
    {
        if (Game_History_Row_Selected != null)
        {
            Game_History_Row_Selected(nameselected);
        }
    }

    public static void SELECTED_REPORT_ROW(string  nameselected)
    {
        if (Game_Report_Row_Selected != null)
        {
            Game_Report_Row_Selected(nameselected);
        }
    }

    public static void SelectedBET_Card(string nameselected)
    {
        if (BetSelect_Card != null)
        {
            BetSelect_Card(nameselected);
        }
    }


    public void EVENT_SYSTEM_CLEAR()
    {
        Game_History_Row_Selected = null;
        Game_Report_Row_Selected = null;

    }

    public void BET_SYSTEM_CLEAR()
    {
        // This also removes handlers of chips that are still enabled; they subscribe again only on
        // their next OnEnable.
        BetSelect_Card = null;
    }


}
