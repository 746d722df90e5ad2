/*
 * Turns a 3D Yantra bet or a won claim into header, body and footer text for
 * Fun_PrintManager.CreateFile. A bet is printed as BETSAVED with its own barcode. A claim is
 * printed as PRINTPAGE, with the ticket id used as the barcode. Yantra names are looked up by
 * index in yantraNameList, so every index passed in must fall within that list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Prints the 3D game's tickets and claim slips through Fun_PrintManager's printing path.
/// </summary>
public class PrintingManager : MonoBehaviour
{
    /// <summary>
    /// Instance is set in Start, not Awake, so it stays null until this object's Start has run.
    /// </summary>
    public static PrintingManager Instance;

    [SerializeField] private List<string> yantraNameList;

    void Start()
    {
        Instance = this;
    }

    /// <summary>
    /// betPosition holds each yantra's points, 11 to a unit, so 33 prints a quantity of 3.
    /// </summary>
    public void GetTicketDataForPrint(string drawDateTime, List<int> betPosition, string ticketId, string barcode)
    {
        string header = "For Amusement Only" + "\n";
        string header2 = "Game Name : 3D Yantra" + "\n" + "\n";
        string data = "  Item                Qty" + "\n";
        int totalPoint = 0;
        // Entry i of betPosition belongs to yantraNameList[i]; zero entries are left off the slip.
        for (int i = 0; i < betPosition.Count; i++)
        {
            if (betPosition[i] != 0)
            {
                // Names are padded to 20 columns so the quantities line up under Qty. The quantity
                // uses integer division, so 22 prints 2 and 10 prints 0.
                data += "  " + yantraNameList[i].PadRight(20) + (betPosition[i] / 11) + "\n";
                // The total counts raw points, not quantities: entries of 33 and 22 give a Total
                // Point of 55.
                totalPoint += betPosition[i];
            }
        }
        data += "\n";
        string footer = "Ticket Id : " + ticketId + "\n";
        footer += "Draw Time : " + drawDateTime + "\n";
        footer += "Total Point : " + totalPoint + "\n";
        Fun_PrintManager.Instance.CreateFile(header, header2, data, footer, barcode, PrintType.BETSAVED);
    }

    /// <summary>
    /// second is only read when isDouble is set.
    /// </summary>
    public void GenerateClaimForPrint(string ticketId, string createdAt, string drawTime, int first, int second, string winAmount, bool isDouble)
    {
        string header = "For Amusement Only" + "\n";
        string header2 = "Claim Slip : 3D Yantra" + "\n" + "\n";
        // first and second are indexes into yantraNameList; a double result joins both names with
        // "&".
        string data = "Result : " + yantraNameList[first];
        if (isDouble)
        {
            data += " & " + yantraNameList[second];
        }
        data += "\n" + "Win : Silver Coin " + winAmount + "\n" + "\n";
        string footer = "Ticket Id : " + ticketId + "\n";
        footer += "Draw Time : " + drawTime + "\n";
        footer += "Ticket Time : " + createdAt + "\n";
        // The ticket id is also used as the barcode.
        Fun_PrintManager.Instance.CreateFile(header, header2, data, footer, ticketId, PrintType.PRINTPAGE);
    }
}
