/*
 * Acts as a static event hub: other scripts subscribe to the static events, and any script raises
 * one through its matching wrapper, which invokes it only when at least one handler is attached,
 * so raising with no subscribers does nothing. The two turn-timer raisers are instance methods and
 * need an instance reference such as Inst. The clear methods drop every subscriber of the chosen
 * events at once.
 */
using UnityEngine;

public class EventSetup : MonoBehaviour
{
    public static EventSetup Inst;
    public static event System.Action Stop_Turn_Timer;
    public static event System.Action<float> Turn_TT_Start;
    public static event System.Action<string> BetSelected, BetSelect_12Card, BetSelect_16Card, SelectedTOPBOX;
    public static event System.Action SpinAll;
    public static event System.Action<string> Game_History_Row_Selected, Game_Report_Row_Selected;


    private void Start()
    {
        // Inst stays null until Start runs, so calling the instance raisers through it before then
        // throws.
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

    public void Stop_All_Turn_Timer()
    {
        if(Stop_Turn_Timer != null)
        {
            Stop_Turn_Timer();
        }
    }

    public void TURN_TIME_START(float tm)
    {
        if(Turn_TT_Start != null)
        {
            Turn_TT_Start(tm);
        }
    }

    public static void SelectedBET(string nameselected)
    {
        if (BetSelected != null)
        {
            BetSelected(nameselected);
        }
    }
    public static void SelectedBET_12Card(string nameselected)
    {
        if (BetSelect_12Card != null)
        {
            BetSelect_12Card(nameselected);
        }
    }
    public static void SelectedBET_16Card(string nameselected)
    {
        if (BetSelect_16Card != null)
        {
            BetSelect_16Card(nameselected);
        }
    }



    public static void MYSelectedTOPBOX(string nameselected)
    {
        if (SelectedTOPBOX != null)
        {
            SelectedTOPBOX(nameselected);
        }
    }

    public static void _SpinALL()
    {
        if(SpinAll!=null)
        {
            SpinAll();
        }
    }
    public void EVENT_SYSTEM_CLEAR()
    {
        Game_History_Row_Selected = null;
        Game_Report_Row_Selected = null;
    }
    /// <summary>
    /// Also drops the TOPBOX and bet subscribers, but leaves the 12-card, 16-card, spin and timer
    /// events attached.
    /// </summary>
    public void EVENT_SYSTEM_NUMBER_CLEAR()
    {
        Game_History_Row_Selected = null;
        Game_Report_Row_Selected = null;
        SelectedTOPBOX = null;
        BetSelected = null;


    }
}
