/*
 * Fills one balance-history row. A debit or credit equal to "0" leaves its cell blank, and a debit
 * is shown with a leading minus, e.g. "50" becomes "-50".
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class YantraBalanceHistoryPrefeb : MonoBehaviour
{
    [SerializeField] TMP_Text SrNo, Date, Discription,Credit,Dabit, Balance;

   internal void SetObjectData(string no ,string date, string credit, string discription ,string dabit ,string balance)
    {
        SrNo.text = no;
        Date.text = date;
        Credit.text = "";
        Discription.text = discription;
        Dabit.text = "";
        if (dabit!="0")
        {
            Dabit.text = "-"+ dabit;
        }
        if (credit!="0")
        {
            Credit.text = credit;
        }
        Balance.text = balance;
    }

}
