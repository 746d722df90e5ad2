/*
 * Copies the serial number, date, ticket id and quantity into one cancelled-bet row.
 */
using UnityEngine;
using TMPro;

public class YantraCanclePrefeb : MonoBehaviour
{
    [SerializeField] TMP_Text SrNo,Date,TicketName,Quantity;

    internal void SetObjectData(string no, string date, string ticket,string quantity)
    {
        SrNo.text = no;
        Date.text = date;
        TicketName.text = ticket;
        Quantity.text = quantity;
    }
}
