/*
 * One ticket-record row with claim and view buttons. YantraPopupManager fills it through
 * SetObjectData and then sets position, winPosition and winXValue. The view button copies position
 * into betPosition and passes it, with the displayed win text, to SetViewPopupData. The claim
 * button sends a takeMoney request keyed by the displayed barcode.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class YantraTicketRecordPrefeb : MonoBehaviour
{
    [SerializeField] TMP_Text SrNo, Date, Barcode, Quantity, Win, Price;
    [SerializeField] Button view, claim;
    [SerializeField]
    internal Position position;
    [SerializeField]
    internal List<int> betPosition;
    internal string winPosition, winXValue ;


    private void Start()
    {
        view.onClick.AddListener(viewClicked);
        claim.onClick.AddListener(ClaimClicked);
        
    }



    /// <summary>
    /// Sends {"en":"takeMoney","data":{"ticketId":barcode}} and disables the button so this row
    /// does not resend the claim. SetObjectData sets the button state again whenever the row is
    /// refilled.
    /// </summary>
    void ClaimClicked ()
    {

        JSONObject data = new JSONObject();
        data.AddField("ticketId", Barcode.text);
        JSONObject req = new JSONObject();
        req.AddField("en", "takeMoney");
        req.AddField("data", data);
        SocketHandler.Inst.SendData(req);
        claim.interactable = false;
    }
    void viewClicked()
    {
        SetListElements();
        YantraPopupManager.instance.SetViewPopupData(betPosition,winPosition,Win.text,winXValue);
    }



    /// <summary>
    /// betPosition needs at least ten entries set in the inspector, because only indices 0 to 9 are
    /// written.
    /// </summary>
    void SetListElements ()
    {
        betPosition[0] = position._0;
        betPosition[1] = position._1;
        betPosition[2] = position._2;
        betPosition[3] = position._3;
        betPosition[4] = position._4;
        betPosition[5] = position._5;
        betPosition[6]=position._6;
        betPosition[7] = position._7;
        betPosition[8] = position._8;
        betPosition[9] = position._9;
        
    }


    internal void SetObjectData(string no, string date, string barcode, string quantity, string win, string price,int isTake)
    {
        SrNo.text = no;
        Date.text = date;
        Barcode.text = barcode;
        Quantity.text = quantity;
        Win.text = win;
        Price.text = price;

        // Claim is enabled only for an untaken ticket whose win text is not exactly "0".
        if (isTake == 0 && Win.text != "0")
        {
            claim.interactable = true;
        }
        else
        {
            claim.interactable = false;
        }
    }
}
