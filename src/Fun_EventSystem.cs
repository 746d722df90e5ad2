/*
 * Static string events carry the name of a selected history row, report row or bet chip to every
 * subscriber. Each raise method checks for subscribers first, so raising an event with none does
 * nothing. The clear methods drop all subscribers at once.
 */
using System;
using UnityEngine;

public class Fun_EventSystem : MonoBehaviour
{
    public static Fun_EventSystem Inst;
    public static event Action<string> Game_History_Row_Selected;
    public static event Action<string> Game_Report_Row_Selected;
    public static event Action<string> BetSelect_Card;

    void Start()
    {
        Inst = this;
    }

    public static void SELECTED_HISTORY_ROW(string nameselected)
    {
        if (Game_History_Row_Selected != null)
        {
            Game_History_Row_Selected(nameselected);
        }
    }

    public static void SELECTED_REPORT_ROW(string nameselected)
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


        // Fun_GameInfo.Destroyee_junk calls this before destroying its row objects.
        Game_History_Row_Selected = null;
        Game_Report_Row_Selected = null;


    }
    public void BET_SYSTEM_CLEAR()
    {
        // EVENT_SYSTEM_CLEAR leaves BetSelect_Card alone. This clears it, which also removes the
        // handlers of chips that are still enabled.
        BetSelect_Card = null;
    }
}
