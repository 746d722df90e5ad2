/*
 * Runs a round countdown shown in TXT_Timer_Counter, ticking once a second through
 * InvokeRepeating, while Update separately advances Current_Ammount toward End_Ammount and resets
 * everything once it passes. In the last 10 seconds it disables betting buttons, plays the spin
 * sound once and may auto-send an unplaced bet.
 */
using UnityEngine;
using UnityEngine.UI;

public class Sorat_Timmerhendler : MonoBehaviour
{
    public static Sorat_Timmerhendler Inst;
    public bool Timer_flag = false;
    public float Current_Ammount = 0f;
    public float End_Ammount = 0f;
    public float speed = 1f;

    [SerializeField] private Text TXT_Timer_Counter;
    public float TimerCountEndAmount;
    internal bool check = false;

    void Start()
    {
        Inst = this;
    }

    /// <summary>
    /// On rejoin the countdown shows startTimer and Current_Ammount starts at the elapsed part,
    /// e.g. start 25 and end 60 give display 25 and Current_Ammount 35; otherwise start 0 and end
    /// 60 show 60. Resetting first cancels any running countdown so two never tick together.
    /// </summary>
    internal void StartTimerAnim(float startTimer, float endTimer, bool rejoin)
    {

        reset_turn_timer();
        if (rejoin)
        {
            Current_Ammount = endTimer - startTimer;
            TimerCountEndAmount = startTimer;
        }
        else
        {
            TimerCountEndAmount = endTimer;
            Current_Ammount = startTimer;
        }

        End_Ammount = endTimer;
        Timer_flag = true;
        check = false;
        TXT_Timer_Counter.text = TimerCountEndAmount.ToString();
        InvokeRepeating("Time_Count", 1, 1);
    }

    private void Update()
    {
        if (Timer_flag)
        {
            // With speed 1, Current_Ammount passes End_Ammount roughly End_Ammount minus its
            // starting value seconds later, and the reset also stops the displayed countdown.
            if (Current_Ammount <= End_Ammount)
            {
                Current_Ammount += speed * Time.deltaTime;
            }
            else
            {
                reset_turn_timer();
            }
        }
    }
    void Time_Count()
    {
        if (TimerCountEndAmount > 0)
        {
            TimerCountEndAmount -= 1;
            TXT_Timer_Counter.text = TimerCountEndAmount.ToString();

            // Applies on each tick from 10 down to 0; check keeps the spin sound to once per
            // round, while the button call and the bet check repeat every tick.
            if (TimerCountEndAmount <= 10f)
            {
                Sorat_Manager.Inst.DISABLE_BUTTON_AFTER_10SEC(false);

                if (!check)
                {
                    check = true;
                    Lucky12_SoundManager.Inst.PlaySFX_SPIN(4);
                }

            }
            if (TimerCountEndAmount <= 10f)
            {
                if (!Sorat_Manager.Inst.BetPlaced)
                {
                    if (GS.Inst.Last_10Sec_Bet)
                    {
                        Sorat_Manager.Inst.BET_SEND();
                    }
                }
            }
        }
        else
        {
            TXT_Timer_Counter.text = "0";
            CancelInvoke("Time_Count");

        }
    }

    public void reset_turn_timer()
    {
        CancelInvoke("Time_Count");
        TXT_Timer_Counter.text = "0";
        Timer_flag = false;
        check = false;
        Current_Ammount = 0f;
        TimerCountEndAmount = 0f;
        End_Ammount = 0;

    }
}
