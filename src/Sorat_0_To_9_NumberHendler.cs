/*
 * Tracks one number box's bet in the Sorat game, keeping the stake as text in Txt_MyBet and moving
 * amounts between the shared balance and chips-in-play texts on Sorat_Manager.Inst. Left click
 * adds the selected chip amount, the two right-click handlers reduce or remove the bet, and
 * double, clear and repeat-last-bet change it further. BetBox's scale works as a visibility flag:
 * zero while no bet is shown, one after the first stake. Start must run before any handler,
 * because it finds BetBox, the win child and Txt_MyBet. Every amount is parsed from UI text on
 * each call, so those texts must hold numbers, or be empty where the code checks for "".
 */
using UnityEngine;
using UnityEngine.UI;

public class Sorat_0_To_9_NumberHendler : MonoBehaviour {

    /// <summary>
    /// Each instance's Start assigns this, so it refers to whichever box started last.
    /// </summary>
    public static Sorat_0_To_9_NumberHendler Inst;

    public GameObject BetBox;
    public Text Txt_MyBet;
    /// <summary>
    /// An empty string means there is no last bet, and both repeat methods then do nothing;
    /// otherwise the value is parsed as an int.
    /// </summary>
    public string My_Last_BetValue;
    public Animator WinAnimator;
    public GameObject WinBox;

    // Use this for initialization
    private void Start()
    {
        Inst = this;

        My_Last_BetValue = "";
        BetBox = transform.Find("BetBox").gameObject;
        // The child's name is this object's name followed by "WinAnim", so a box named "7" looks
        // up "7WinAnim"; WinBox below comes from the same child.
        WinAnimator= transform.Find(this.name+"WinAnim").GetComponent<Animator>();
        WinBox = transform.Find(this.name + "WinAnim").gameObject;
        // The bet amount is shown by the Text on BetBox's first child.
        Txt_MyBet = BetBox.transform.GetChild(0).GetComponent<Text>();
        Txt_MyBet.text = "";
    }
   #region Bet Selection
    /// <summary>
    /// The checks run in order and the first match wins. Example: Min_IN 10, Min_OUT 5000, current
    /// bet 4990, selected 20: the third check fires because 5010 &gt; 5000, so only the limit
    /// message is shown.
    /// </summary>
    public void ON_CLICK_LEFT_MOUSE_BUTTON()
    {
        if (Sorat_Manager.Inst.Selected_Bet_Amount < Sorat_Manager.Inst.Min_IN)
        {
            Sorat_Manager.Inst.TxtAdminText.text = "Enter Valid Bet!";
        }
        else if (Sorat_Manager.Inst.Selected_Bet_Amount > Sorat_Manager.Inst.Min_OUT)
        {
            Sorat_Manager.Inst.TxtAdminText.text = "Bet Limit " + Sorat_Manager.Inst.Min_OUT + " !";
        }

        else if (Txt_MyBet.text != "" && (int.Parse(Txt_MyBet.text) + Sorat_Manager.Inst.Selected_Bet_Amount) > Sorat_Manager.Inst.Min_OUT)
        {
            Sorat_Manager.Inst.TxtAdminText.text = "Bet Limit " + Sorat_Manager.Inst.Min_OUT + " !";
        }


        else if (BetBox.transform.localScale.x == 0f && float.Parse(Sorat_Manager.Inst.TxtTotalBalance.text) > 0f && float.Parse(Sorat_Manager.Inst.TxtTotalBalance.text) >= Sorat_Manager.Inst.Selected_Bet_Amount)
        {


            BetBox.transform.localScale = Vector3.one;
            Txt_MyBet.text = Sorat_Manager.Inst.Selected_Bet_Amount.ToString();
            // While Play_Plus is false, TxtPlayChips still holds an earlier figure, so it is reset
            // to "0" once before this stake is added; setting the flag lets later stakes add to
            // it.
            if (!Sorat_Manager.Inst.Play_Plus)
            {
                Sorat_Manager.Inst.TxtPlayChips.text = "0";
                Sorat_Manager.Inst.Play_Plus = true;
            }
            Sorat_Manager.Inst.TxtPlayChips.text = (int.Parse(Sorat_Manager.Inst.TxtPlayChips.text) + Sorat_Manager.Inst.Selected_Bet_Amount).ToString();
            // The balance is parsed as float, unlike chips and bets, which are parsed as int.
            Sorat_Manager.Inst.TxtTotalBalance.text = (float.Parse(Sorat_Manager.Inst.TxtTotalBalance.text) - Sorat_Manager.Inst.Selected_Bet_Amount).ToString();
        }
        else if (float.Parse(Sorat_Manager.Inst.TxtTotalBalance.text) > 0f && float.Parse(Sorat_Manager.Inst.TxtTotalBalance.text) >= Sorat_Manager.Inst.Selected_Bet_Amount)
        {

            Txt_MyBet.text = (int.Parse(Txt_MyBet.text) + Sorat_Manager.Inst.Selected_Bet_Amount).ToString();
            if (!Sorat_Manager.Inst.Play_Plus)
            {
                Sorat_Manager.Inst.TxtPlayChips.text = "0";
                Sorat_Manager.Inst.Play_Plus = true;
            }
            Sorat_Manager.Inst.TxtPlayChips.text = (int.Parse(Sorat_Manager.Inst.TxtPlayChips.text) + Sorat_Manager.Inst.Selected_Bet_Amount).ToString();
            Sorat_Manager.Inst.TxtTotalBalance.text = (float.Parse(Sorat_Manager.Inst.TxtTotalBalance.text) - Sorat_Manager.Inst.Selected_Bet_Amount).ToString();
        }
    }

    /// <summary>
    /// Removes the whole bet: the full amount goes back to the balance and out of chips. With no
    /// bet it only hides the box. Both paths set Play_Plus to true.
    /// </summary>
    public void On_Click_Right_Mouse()
    {
        if (Txt_MyBet.text != "")
        {
            BetBox.transform.localScale = Vector3.zero;
            Sorat_Manager.Inst.TxtPlayChips.text = (int.Parse(Sorat_Manager.Inst.TxtPlayChips.text) - int.Parse(Txt_MyBet.text)).ToString();
            Sorat_Manager.Inst.TxtTotalBalance.text = (float.Parse(Sorat_Manager.Inst.TxtTotalBalance.text) + int.Parse(Txt_MyBet.text)).ToString();
            Txt_MyBet.text = "";
            Sorat_Manager.Inst.Play_Plus = true;
        }
        else
        {
            BetBox.transform.localScale = Vector3.zero;
            Txt_MyBet.text = "";
            Sorat_Manager.Inst.Play_Plus = true;
        }
    }
    #endregion
    #region in Bet code Added
    /// <summary>
    /// Lowers the bet by the selected amount only when the bet is strictly larger. Otherwise the
    /// bet is removed in full, as On_Click_Right_Mouse does. Example: bet 50, selected 20 gives 30,
    /// chips -20 and balance +20; bet 20, selected 20 removes the bet and refunds 20.
    /// </summary>
    public void ON_CLICK_RIGHT_MOUSE_BUTTON()
    {

        if (Txt_MyBet.text != "" && int.Parse(Txt_MyBet.text) > Sorat_Manager.Inst.Selected_Bet_Amount)
        {
            Txt_MyBet.text = (int.Parse(Txt_MyBet.text) - Sorat_Manager.Inst.Selected_Bet_Amount).ToString();
            if (!Sorat_Manager.Inst.Play_Plus)
            {
                Sorat_Manager.Inst.TxtPlayChips.text = "0";
                Sorat_Manager.Inst.Play_Plus = true;
            }
            Sorat_Manager.Inst.TxtPlayChips.text = (int.Parse(Sorat_Manager.Inst.TxtPlayChips.text) - Sorat_Manager.Inst.Selected_Bet_Amount).ToString();
            Sorat_Manager.Inst.TxtTotalBalance.text = (float.Parse(Sorat_Manager.Inst.TxtTotalBalance.text) + Sorat_Manager.Inst.Selected_Bet_Amount).ToString();
        }
        else
        {
            BetBox.transform.localScale = Vector3.zero;
            if (Txt_MyBet.text != "")
            {
                Sorat_Manager.Inst.TxtPlayChips.text = (int.Parse(Sorat_Manager.Inst.TxtPlayChips.text) - int.Parse(Txt_MyBet.text)).ToString();
                Sorat_Manager.Inst.TxtTotalBalance.text = (float.Parse(Sorat_Manager.Inst.TxtTotalBalance.text) + int.Parse(Txt_MyBet.text)).ToString();

            }
            Txt_MyBet.text = "";
            Sorat_Manager.Inst.Play_Plus = true;
        }
    }

    /// <summary>
    /// Copy_Amount equals the current bet, so the bet doubles: 40 becomes 80, the balance drops by
    /// 40 and chips in play rise by 40. Nothing happens when no bet is placed or the double is over
    /// the bet limit.
    /// </summary>
    public void IM_DOUBLE()
    {
        int Copy_Amount = 0;
        if (Txt_MyBet.text != "")
        {
            Copy_Amount = int.Parse(Txt_MyBet.text);
        }
        // The balance must cover both the selected chip amount and the current bet, even though
        // only the current bet is deducted.
        if (Txt_MyBet.text != "" && float.Parse(Sorat_Manager.Inst.TxtTotalBalance.text) >= Sorat_Manager.Inst.Selected_Bet_Amount && float.Parse(Sorat_Manager.Inst.TxtTotalBalance.text) >= Copy_Amount && Copy_Amount + Copy_Amount <= Sorat_Manager.Inst.Min_OUT)
        {
            int Your_Bet = int.Parse(Txt_MyBet.text);
            Debug.Log("C1 :" + Your_Bet);
            Debug.Log("C2 :" + Copy_Amount);

            int sum = Your_Bet + Copy_Amount;
            Debug.Log("SUM :" + sum);
            Txt_MyBet.text = sum.ToString();
            Sorat_Manager.Inst.TxtTotalBalance.text = ((float.Parse(Sorat_Manager.Inst.TxtTotalBalance.text) - Copy_Amount)).ToString();
            Sorat_Manager.Inst.TxtPlayChips.text = ((int.Parse(Sorat_Manager.Inst.TxtPlayChips.text) + Copy_Amount)).ToString();
        }
    }

    /// <summary>
    /// Hides and empties the bet without returning anything to the balance or taking it out of
    /// chips, unlike On_Click_Right_Mouse.
    /// </summary>
    public void IM_CLEAR()
    {
        BetBox.transform.localScale = Vector3.zero;
        Txt_MyBet.text = "";
        Sorat_Manager.Inst.Play_Plus = true;
    }

    /// <summary>
    /// Replaces any current bet with the last one and adds it to chips, but leaves the balance text
    /// unchanged; REPET_LAST_BET also deducts it from the balance.
    /// </summary>
    public void REPET_LAST_BET_Start()
    {
        if (My_Last_BetValue != string.Empty && (float.Parse(Sorat_Manager.Inst.TxtTotalBalance.text) >= int.Parse(My_Last_BetValue)))
        {
            BetBox.transform.localScale = Vector3.one;
            Txt_MyBet.text = My_Last_BetValue;
            Sorat_Manager.Inst.TxtPlayChips.text = ((int.Parse(Sorat_Manager.Inst.TxtPlayChips.text) + int.Parse(Txt_MyBet.text))).ToString();
        }
    }

    public void REPET_LAST_BET()
    {
        if (My_Last_BetValue != string.Empty && (float.Parse(Sorat_Manager.Inst.TxtTotalBalance.text) >= int.Parse(My_Last_BetValue)))
        {
            BetBox.transform.localScale = Vector3.one;
            Txt_MyBet.text = My_Last_BetValue;
            Sorat_Manager.Inst.TxtPlayChips.text = ((int.Parse(Sorat_Manager.Inst.TxtPlayChips.text) + int.Parse(Txt_MyBet.text))).ToString();
            Sorat_Manager.Inst.TxtTotalBalance.text = ((float.Parse(Sorat_Manager.Inst.TxtTotalBalance.text) - int.Parse(My_Last_BetValue))).ToString();
        }
    }
    #endregion

    #region Win Animation
    /// <summary>
    /// Only enables the animator; WinBox's scale is left as it is, and Reset_WinAnim sets it to
    /// zero.
    /// </summary>
    public void IM_WIN()
    {
            WinAnimator.enabled = true;
    }

    public void Reset_WinAnim()
    {
        WinBox.transform.localScale = Vector3.zero;
        WinAnimator.enabled = false;
    }
    #endregion
 

}
