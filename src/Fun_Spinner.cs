/*
 * Spins a 20-slot wheel, 18° per slot, so it lands on the drawn number. It then plays a ball
 * animation and, after 2 s, passes Fun_Manager's win number to SHOW_SPINED_VALUE.
 * AutomaticStartSpinner maps the number to a slot and works out the target angle. The coroutine
 * then eases the rotation along the first animation curve.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Fun_Spinner : MonoBehaviour
{
    public static Fun_Spinner Inst;
    public List<AnimationCurve> animationCurves;
    public RectTransform Spin_Rect;
    bool spinning;
    float anglePerItem;
    int spinTime;
    int itemNumber, SpinIndex;
    public Animator FunBallAnimetor;

    void Start()
    {
        Inst = this;
        spinning = false;
        anglePerItem = 18;//360 / 20
    }

    public void AutomaticStartSpinner(int time, int number)
    {
        if (SceneManager.GetActiveScene().name != "FunTarget_Three")
        {
            Fun_Manager.Inst.SpinDimondAnimator.enabled = true;
        }
        FunBallAnimetor.enabled = true;
        spinTime = time;
        itemNumber = Get_Actual_SpinValue(number);
        // For example, time 5 and number 3 give slot 4, so -1800 + 72 = -1728°. Subtracting the
        // start angle in the coroutine makes the final rotation exactly this value.
        var maxAngle = 360 * -spinTime + (itemNumber * anglePerItem);
        // Runs 1.45 s per turn, so 5 turns last 7.25 units of the timer.
        StartCoroutine(SpinTheWheel(1.45f * spinTime, maxAngle));
    }
    IEnumerator SpinTheWheel(float time, float maxAngle)
    {
        spinning = true;
        float timer = 0.0f;
        float startAngle = Spin_Rect.eulerAngles.z;
        maxAngle -= startAngle;
        int animationCurveNumber = 0;
        while (timer < time)
        {
            var angle = maxAngle * animationCurves[animationCurveNumber].Evaluate(timer / time);
            Spin_Rect.eulerAngles = new Vector3(0, 0, angle + startAngle);
            // The timer moves by a fixed step per frame, not by real elapsed time, so the real
            // duration depends on frame rate.
            timer += Time.maximumDeltaTime / 1.5f;
            yield return null;
        }
        // Snaps to the exact target, since the curve loop can stop short of 1.
        Spin_Rect.eulerAngles = new Vector3(0, 0, maxAngle + startAngle);
        spinning = false;
        if (int.Parse(Fun_Manager.Inst.X_Value) == 2)
        {
            FunBallAnimetor.Play("Fun1");
        }
        else
        {
            // Random.Range with int arguments excludes the upper bound, so this plays "Fun3".
            FunBallAnimetor.Play("Fun"+UnityEngine.Random.Range(3,4));
        }
        Lucky12_SoundManager.Inst.StopSFX();
        Invoke("SHOW_VAL", 2f);
       
    }

    void SHOW_VAL()
    {
        FunBallAnimetor.Play("FunBallAnim");
        FunBallAnimetor.enabled = false;
        Fun_Manager.Inst.SpinDimondAnimator.enabled = false;
        Fun_Manager.Inst.SHOW_SPINED_VALUE(Fun_Manager.Inst.Win_Number);
    }

    /// <summary>
    /// Maps 1–9 to the even slots 0–16 and 0 to slot 18. Any other number falls to slot 0, the same
    /// as 1.
    /// </summary>
    int Get_Actual_SpinValue(int no)
    {
        int value = 0;
        switch (no)
        {
            case 0:
                value = 18;
                break;
            case 1:
                value = 0;
                break;
            case 2:
                value = 2;
                break;
            case 3:
                value = 4;
                break;
            case 4:
                value = 6;
                break;
            case 5:
                value = 8;
                break;
            case 6:
                value = 10;
                break;
            case 7:
                value = 12;
                break;
            case 8:
                value = 14;
                break;
            case 9:
                value = 16;
                break;
        }
        return value;
    }

}
