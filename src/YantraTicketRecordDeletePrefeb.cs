/*
 * Fills one ticket row's number, date, barcode, quantity and price. Start attaches viewClicked to
 * the view button. UserName is not written by SetObjectData.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
public class YantraTicketRecordDeletePrefeb : MonoBehaviour
{
    [SerializeField] TMP_Text SrNo, Date, Barcode, Quantity,  Price, UserName;
    [SerializeField] Button view;

    private void Start()
    {
        view.onClick.AddListener(viewClicked);
    }



    void viewClicked()
    {

    }

    internal void SetObjectData(string no, string date, string barcode, string quantity, string price)
    {
        SrNo.text = no;
        Date.text = date;
        Barcode.text = barcode;
        Quantity.text = quantity;
        Price.text = price;
    }
}
