/*
 * Manages one bet box's stake against totals kept as text on Fun_Manager.Inst: each change is
 * parsed from, and written back to, TxtTotalBalance, TxtPlayChips and the box's label, so the
 * label text is the stake's only record. Left click places or raises the stake by
 * Selected_Bet_Amount, and right click lowers or removes it. Double and repeat copy amounts, and
 * most changes move the same sum between balance and play chips. The box is shown by scaling it to
 * one and hidden by scaling it to zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fun_0To9_NumberHendler : MonoBehaviour
{
    public static Fun_0To9_NumberHendler Inst;
    public GameObject BetBox;
    public Text Txt_MyBet;
    public string My_Last_BetValue;

    private void Start()
    {


        Inst = this;
        // Empty means there is no bet to repeat; the repeat methods test for this before parsing.
        My_Last_BetValue = "";
        // Requires a child named BetBox whose first child has a Text component.
        BetBox = transform.Find("BetBox").gameObject;
        Txt_MyBet = BetBox.transform.GetChild(0).GetComponent<Text>();
        Txt_MyBet.text = "";
    }

    
    public void ON_CLICK_LEFT_MOUSE_BUTTON()
    {
        // A hidden box (x scale zero) opens with one chip; e.g. amount 10 and balance 100 show 10,
        // leave the balance at 90 and add 10 to play chips.
        if (BetBox.transform.localScale.x==0 && float.Parse(Fun_Manager.Inst.TxtTotalBalance.text) > 0 && float.Parse(Fun_Manager.Inst.TxtTotalBalance.text) >= Fun_Manager.Inst.Selected_Bet_Amount)
        {
            BetBox.transform.localScale = Vector3.one;
            Txt_MyBet.text = Fun_Manager.Inst.Selected_Bet_Amount.ToString();

            // Whenever Play_Plus is false, the play-chip total is reset to zero before this stake
            // is added, so the count starts fresh.
            if (Fun_Manager.Inst.Play_Plus == false)
            {
                Fun_Manager.Inst.TxtPlayChips.text = "0";
                Fun_Manager.Inst.Play_Plus = true;
            }


            Fun_Manager.Inst.TxtPlayChips.text = (int.Parse(Fun_Manager.Inst.TxtPlayChips.text) + Fun_Manager.Inst.Selected_Bet_Amount).ToString();

            Fun_Manager.Inst.TxtTotalBalance.text = (float.Parse(Fun_Manager.Inst.TxtTotalBalance.text) - Fun_Manager.Inst.Selected_Bet_Amount).ToString();
        }
        else if (float.Parse(Fun_Manager.Inst.TxtTotalBalance.text) > 0 && float.Parse(Fun_Manager.Inst.TxtTotalBalance.text) >= Fun_Manager.Inst.Selected_Bet_Amount && int.Parse(Txt_MyBet.text) + Fun_Manager.Inst.Selected_Bet_Amount <= 5000)
        {
            // Reached when the box is visible: adds one chip, refused if the stake would pass 5000
            // or the balance can't cover it.
            Txt_MyBet.text = (int.Parse(Txt_MyBet.text) + Fun_Manager.Inst.Selected_Bet_Amount).ToString();

            if (Fun_Manager.Inst.Play_Plus == false)
            {
                Fun_Manager.Inst.TxtPlayChips.text = "0";
                Fun_Manager.Inst.Play_Plus = true;
            }

            Fun_Manager.Inst.TxtPlayChips.text = (int.Parse(Fun_Manager.Inst.TxtPlayChips.text) + Fun_Manager.Inst.Selected_Bet_Amount).ToString();

            Fun_Manager.Inst.TxtTotalBalance.text = (float.Parse(Fun_Manager.Inst.TxtTotalBalance.text) - Fun_Manager.Inst.Selected_Bet_Amount).ToString();
        }
    }

    public void On_Click_Right_Mouse()
    {
        if (Txt_MyBet.text != "")
        {
            // Removes the whole stake and refunds it; e.g. a stake of 30 moves 30 from play chips
            // back to the balance.
            BetBox.transform.localScale = Vector3.zero;
            Fun_Manager.Inst.TxtPlayChips.text = (int.Parse(Fun_Manager.Inst.TxtPlayChips.text) - int.Parse(Txt_MyBet.text)).ToString();
            Fun_Manager.Inst.TxtTotalBalance.text = (float.Parse(Fun_Manager.Inst.TxtTotalBalance.text) + int.Parse(Txt_MyBet.text)).ToString();

            Txt_MyBet.text = "";
            Fun_Manager.Inst.Play_Plus = true;
        }
        else
        {
            BetBox.transform.localScale = Vector3.zero; Txt_MyBet.text = "";
            Fun_Manager.Inst.Play_Plus = true;
        }
    }

    public void ON_CLICK_RIGHT_MOUSE_BUTTON()
    {
        // With more than one chip, it takes one off: 30 with amount 10 becomes 20, and 10 returns
        // to the balance. At one chip or less, the box is cleared with a full refund.
        if (Txt_MyBet.text != "" && int.Parse(Txt_MyBet.text) > Fun_Manager.Inst.Selected_Bet_Amount)
        {
            Txt_MyBet.text = (int.Parse(Txt_MyBet.text) - Fun_Manager.Inst.Selected_Bet_Amount).ToString();

            if (Fun_Manager.Inst.Play_Plus == false)
            {
                Fun_Manager.Inst.TxtPlayChips.text = "0";
                Fun_Manager.Inst.Play_Plus = true;
            }

            Fun_Manager.Inst.TxtPlayChips.text = (int.Parse(Fun_Manager.Inst.TxtPlayChips.text) - Fun_Manager.Inst.Selected_Bet_Amount).ToString();

            Fun_Manager.Inst.TxtTotalBalance.text = (float.Parse(Fun_Manager.Inst.TxtTotalBalance.text) + Fun_Manager.Inst.Selected_Bet_Amount).ToString();
        }
        else
        {
            BetBox.transform.localScale = Vector3.zero;
            if(Txt_MyBet.text != "")
            {
                Fun_Manager.Inst.TxtPlayChips.text = (int.Parse(Fun_Manager.Inst.TxtPlayChips.text) - int.Parse(Txt_MyBet.text)).ToString();
                Fun_Manager.Inst.TxtTotalBalance.text = (float.Parse(Fun_Manager.Inst.TxtTotalBalance.text) + int.Parse(Txt_MyBet.text)).ToString();
            }      
            Txt_MyBet.text = ""; 
            Fun_Manager.Inst.Play_Plus = true;
        }
    }

    public void IM_DOUBLE()
    {
        // Copy_Amount equals the current stake, so Sum is twice it: a stake of 200 becomes 400,
        // the balance drops by 200 and play chips rise by 200. This happens only if the doubled
        // stake is at most 5000 and the balance covers the 200.
        int Copy_Amount = 0;
        if (Txt_MyBet.text != "")
        {
            Copy_Amount = int.Parse(Txt_MyBet.text);
        }

        if (Txt_MyBet.text != "" && float.Parse(Fun_Manager.Inst.TxtTotalBalance.text) >= Fun_Manager.Inst.Selected_Bet_Amount && float.Parse(Fun_Manager.Inst.TxtTotalBalance.text) >= Copy_Amount && int.Parse(Txt_MyBet.text) + int.Parse(Txt_MyBet.text) <= 5000)
        {
            int Your_Bet = int.Parse(Txt_MyBet.text);
            Debug.Log("C1 :"+ Your_Bet);
            Debug.Log("C2 :" + Copy_Amount);
            int Sum = Your_Bet + Copy_Amount;
            Debug.Log("SUM :" + Sum);

            Txt_MyBet.text = Sum.ToString();
            Fun_Manager.Inst.TxtTotalBalance.text = (float.Parse(Fun_Manager.Inst.TxtTotalBalance.text) - Copy_Amount).ToString();
            Fun_Manager.Inst.TxtPlayChips.text = (int.Parse(Fun_Manager.Inst.TxtPlayChips.text) + Copy_Amount).ToString();
        }
    }

    public void IM_CLEAR()
    {
        // Hides and empties the box without returning the stake to the balance or removing it from
        // play chips.
        BetBox.transform.localScale = Vector3.zero;
        Txt_MyBet.text = ""; Fun_Manager.Inst.Play_Plus = true;
    }

    public void REPET_LAST_BET_Start()
    {
        // Puts the saved stake in the box, replacing any current label, and adds it to play chips;
        // unlike REPET_LAST_BET, it leaves the balance unchanged.
        if(My_Last_BetValue != string.Empty && float.Parse(Fun_Manager.Inst.TxtTotalBalance.text) >= int.Parse(My_Last_BetValue))
        {
            BetBox.transform.localScale = Vector3.one;
         
            Txt_MyBet.text = My_Last_BetValue;
            Fun_Manager.Inst.TxtPlayChips.text = (int.Parse(Fun_Manager.Inst.TxtPlayChips.text) + int.Parse(Txt_MyBet.text)).ToString();
        }
    }

public void REPET_LAST_BET()
    {
        // Same as the start variant, but also deducts the restored stake from the balance; e.g. a
        // last bet of 50 and a balance of 120 leave 70.
        if(My_Last_BetValue != string.Empty && float.Parse(Fun_Manager.Inst.TxtTotalBalance.text) >= int.Parse(My_Last_BetValue))
        {
            BetBox.transform.localScale = Vector3.one;
         
            Txt_MyBet.text = My_Last_BetValue;
            Fun_Manager.Inst.TxtPlayChips.text = (int.Parse(Fun_Manager.Inst.TxtPlayChips.text) + int.Parse(Txt_MyBet.text)).ToString();
            Fun_Manager.Inst.TxtTotalBalance.text = (float.Parse(Fun_Manager.Inst.TxtTotalBalance.text) - int.Parse(My_Last_BetValue)).ToString();
        }
    }
}
