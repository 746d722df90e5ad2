/*
 * Runs the betting countdown. StartTimerAnim sets the seconds and starts Time_Count once a second,
 * which shows "00:SS", starts the warning animation at 15 and locks betting for the last 10.
 * Update separately moves Current_Ammount toward End_Ammount. When it passes End_Ammount,
 * reset_turn_timer stops the countdown, clears the text and hides the animation.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Fun_TimerHendler : MonoBehaviour
{
    public static Fun_TimerHendler Inst;
    public bool Timer_flag;
    public float Current_Ammount, End_Ammount;
    public float TimerCountEndAmount;
    internal bool check = false;
    public float speed = 1.0f;
    [SerializeField] Text TXT_Timer_Counter;
    public GameObject Timer_Animation;

    void Start()
    {
        Inst = this;
    }

    internal void StartTimerAnim(float startTimer, float endTimer, bool rejoin)
    {
        // Resetting first cancels any earlier InvokeRepeating, so two countdowns never tick at
        // once.
        reset_turn_timer();
        // On rejoin, startTimer is the seconds left. For example, end 60 and start 20 show 20 and
        // run progress from 40 to 60.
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
        // The first label is not zero-padded; padding starts after the first tick.
        TXT_Timer_Counter.text = "00:" + TimerCountEndAmount.ToString();
        InvokeRepeating("Time_Count", 1f, 1f);
    }

    void Update()
    {
        if (Timer_flag)
        {
            if (Current_Ammount <= End_Ammount)
            {
                Current_Ammount += speed * Time.deltaTime;
                return;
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
            TimerCountEndAmount--;
            if (TimerCountEndAmount >= 10)
                TXT_Timer_Counter.text = "00:" + TimerCountEndAmount.ToString();
            else
                TXT_Timer_Counter.text = "00:0" + TimerCountEndAmount.ToString();

            // The animation appears at exactly 15 seconds left, and only in the FunTarget scene.
            if(TimerCountEndAmount == 15)
            {
                if(GS.Inst.GetCurrentScene.Equals("FunTarget"))
                {
                    Timer_Animation.SetActive(true);
                }
            }
            
            // In the last 10 seconds betting is disabled on every tick. check makes sure the win
            // display is cleared and the sound plays only once.
            if (TimerCountEndAmount <= 10)
            {
                Fun_Manager.Inst.DISABLE_BUTTON_AFTER_10SEC(false);
                Fun_Manager.Inst.BTN_CENCEL_BET.interactable = false;
                if (!check)
                {
                    Fun_Manager.Inst.TxtWinChips.text = "0";
                    Fun_Manager.Inst.TotalWin_Chips = 0;
                    check = true;
                    Lucky12_SoundManager.Inst.PlaySFX_SPIN(4);
                }
            }
           
        }
        else
        {
            // At zero the display stays at "00:00" and the ticking stops.
            TXT_Timer_Counter.text = "00:00";
            CancelInvoke("Time_Count");
            if (GS.Inst.GetCurrentScene.Equals("FunTarget"))
            {
                Timer_Animation.SetActive(false);
            }
        }
    }

    public void reset_turn_timer()
    {
        CancelInvoke("Time_Count");
        TXT_Timer_Counter.text = "00:00";
        Timer_flag = false;
        check = false;
        Current_Ammount = 0f;
        TimerCountEndAmount = 0;
        End_Ammount = 0f;
        if (GS.Inst.GetCurrentScene.Equals("FunTarget"))
        {
            Timer_Animation.SetActive(false);
        }
    }
}
