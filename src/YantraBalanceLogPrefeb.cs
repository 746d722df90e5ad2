/*
 * Copies five preformatted strings into one balance-log row. UserName is not written here.
 */
using UnityEngine;
using TMPro;

public class YantraBalanceLogPrefeb : MonoBehaviour
{
    [SerializeField] TMP_Text SrNo, Date,Type, Wallet, Win, UserName;

    internal void SetObjectData(string no, string date, string wallet, string type ,string win)
    {
        SrNo.text = no;
        Date.text = date;
        Wallet.text = wallet;
        Type.text = type;
        Win.text = win;
    }
}
