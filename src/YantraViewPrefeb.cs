/*
 * Shows one yantra's name, bet quantity and win amount in the ticket detail view.
 */
using UnityEngine;
using TMPro;
public class YantraViewPrefeb : MonoBehaviour
{
    [SerializeField] TMP_Text Ticket, Qty,Win;

    internal void SetObjectData(string ticket, string qty, string win)
    {
        Ticket.text = ticket;
        Qty.text = qty;
        Win.text = win;
    }
}
