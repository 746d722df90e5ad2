/*
 * Copies seven preformatted strings (serial, date, opening balance, purchase, win, profit/loss,
 * closing balance) into one profit/loss row.
 */
using UnityEngine;
using TMPro;

public class YantraProfitLossPrefeb : MonoBehaviour
{
    [SerializeField] TMP_Text SrNo, Date, OpenBalance, Purchase, Win, ProfitLoss, CloseBalance;

    internal void SetObjectData(string no, string date, string openBalance, string purchase, string win, string profitLoss, string closeBlance)
    {
        SrNo.text = no;
        Date.text = date;
        OpenBalance.text = openBalance;
        Purchase.text = purchase;
        Win.text = win;
        ProfitLoss.text = profitLoss;
        CloseBalance.text = closeBlance;
    }

}
