/*
 * Routes each incoming socket event to a handler chosen by its "en" name. ResponseData is the
 * entry point. It stores the event's "data" payload in the shared data field, and every handler
 * reads that field, so handlers are only meaningful when called from ResponseData. Report replies
 * are deserialized with Newtonsoft and passed to YantraPopupManager.instance. A placeBet reply is
 * saved for reprint, copied into betPosition and sent on to PrintingManager and YantraGM. The
 * classes below the component are the JSON shapes these payloads are deserialized into.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
public class SocketResponse : MonoBehaviour
{
    /// <summary>
    /// Payload of the most recent event that carried a "data" field. An event without one leaves
    /// the previous payload here.
    /// </summary>
    JSONObject data;
    [SerializeField]
    internal JoinTable join;
    [SerializeField]
    internal PlaceBet placeBet;
    [SerializeField]
    internal List<int> betPosition;
    [SerializeField] ResultData result;
    [SerializeField] ClaimMoneyClass claim;
    string winnerNumbers;
    int ResultNumber;
    public void ResponseData(SocketIO.SocketIOEvent e)
    {
        // ToString gives the field's JSON text, so a string value keeps its surrounding quotes.
        // Trimming them leaves the bare name, e.g. "\"join\"" becomes join.
        string RecievedCommad = e.data.GetField("en").ToString().Trim(new char[] { '"' });
        if (e.data.HasField("data"))
        {
            // Trim removes quote characters only at the two ends of the text before it is parsed
            // again as JSON.
            data = new JSONObject(e.data.GetField("data").ToString().Trim(new char[] { '"' }));
        }
        print(RecievedCommad + " <== RESPONSE RECIEVED DATA ==> " + data);

        // Names match case-sensitively ("cancelBet" and "cancelbetReport" are different cases). An
        // unknown name does nothing beyond the log line above.
        switch (RecievedCommad)
        {
            case "join":
                JoinFunction(e);
                break;

            case "placeBet":
                PlaceBetFunction();
                break;

            case "winner":
                WinnerFunction();
                break;

            case "result":
                ResultFunction();
                break;

            case "cancelBet":
                CancelBet();
                break;

            case "cancelbetReport":
                CancelBetReport();
                break;

            case "TicketRecordReport":
                TicketRecordFuction();
                break;

            case "takeMoney":
                ClaimMoneyFuction();
                break;
            case "BalanceHistoryReport":
                BalanceHistoryReportFuction();
                break;
        }
    }

    void BalanceHistoryReportFuction()
    {
        var report = JsonConvert.DeserializeObject<BalanceHistoryClass>(data.ToString());
        YantraPopupManager.instance.SetBalanceHistoryPopupData(report.BalanceHistory);

    }
    void ClaimMoneyFuction()
    {
        // The comparison is against the field's raw JSON text, so it matches a numeric status such
        // as 1. A quoted string status would match none of these branches.
        if (data.GetField("status").ToString() == "1")
        {
            var balance = JsonConvert.DeserializeObject<ClaimMoneyClass>(data.ToString());
            float creditPoint = float.Parse(balance.user.creditPoint.ToString());
        }
       else if (data.GetField("status").ToString() == "2")
        {
            Debug.Log(data.GetField("status").ToString());
            
            YantraGM.Instance.BLNTPopup.SetActive(true);
            // Invoke finds the method by its name string, so renaming cloeseBTNP stops the popup
            // from closing after 2.5 seconds.
            Invoke("cloeseBTNP", 2.5f);
        }
      else if(data.GetField("status").ToString() == "3")
        {
            Debug.Log(data.GetField("status").ToString());
            YantraGM.Instance.BarcodeErrorSet(1);
        }
        else if(data.GetField("status").ToString() == "4")
        {
            Debug.Log(data.GetField("status").ToString());
            YantraGM.Instance.BarcodeErrorSet(0);
        }
    }

    void cloeseBTNP()
    {
        YantraGM.Instance.BLNTPopup.SetActive(false);
    }
    void TicketRecordFuction()
    {

        // Ticket record and balance log both request TicketRecordReport and get the same reply
        // shape. The isBalanceLog flag, set by YantraPopupManager when the request was sent, picks
        // which panel receives it.
        if (YantraPopupManager.instance.isBalanceLog)
        {
            var report = JsonConvert.DeserializeObject<TicketRecordData>(data.ToString());
            YantraPopupManager.instance.SetBalanceLogPopupData(report);
        }
        else
        {
            var report = JsonConvert.DeserializeObject<TicketRecordData>(data.ToString());
            YantraPopupManager.instance.SetTicketRecordPopupData(report);
        }
    }
    void CancelBetReport()
    {
        var report = JsonConvert.DeserializeObject<CancelBetList>(data.ToString());
        YantraPopupManager.instance.SetCancelPopupData(report);

    }

    void CancelBet()
    {
        YantraGM.Instance.cancelErrorTxt.text = data.GetField("msg").ToString().Trim(new char[] { '"' });
        YantraGM.Instance.cancelErrorPopup.SetActive(true);
        // The method is called by name after 2 seconds to hide the error popup again.
        Invoke("cancelErrorPopupClose", 2f);
    }
    void cancelErrorPopupClose()
    {
        YantraGM.Instance.cancelErrorPopup.SetActive(false);
    }

    void JoinFunction(SocketIO.SocketIOEvent e)
    {
        Debug.Log("Game Name " + data.GetField("gameName").ToString());
    }

    void PlaceBetFunction()
    {
        // The raw payload is saved before deserializing, so it is kept even if the parsing below
        // throws.
        PlayerPrefs.SetString("LastBetRecordForReprint", data.ToString());

        placeBet = JsonConvert.DeserializeObject<PlaceBet>(data.ToString());

        string barcode = placeBet.placeBetData.ticketId;

        // betPosition must already hold at least ten entries, because SetListElements writes
        // indices 0 to 9 and does not add any.
        SetListElements(placeBet.placeBetData.position);
        PrintingManager.Instance.GetTicketDataForPrint(placeBet.placeBetData.DrTime,betPosition, placeBet.placeBetData.ticketId, placeBet.placeBetData.receiptId.ToString());


        YantraGM.Instance.BetPlaceSuccessfully( barcode);
    }

    /// <summary>
    /// Copies keys "0" to "9" into slots 0 to 9. A key missing from the JSON stays 0, e.g.
    /// {"0":5,"3":2} gives 5,0,0,2,0,0,0,0,0,0.
    /// </summary>
    void SetListElements (Position position)
    {
        betPosition[0] = position._0;
        betPosition[1] = position._1;
        betPosition[2] = position._2;
        betPosition[3] = position._3;
        betPosition[4] = position._4;
        betPosition[5] = position._5;
        betPosition[6] = position._6;
        betPosition[7] = position._7;
        betPosition[8] = position._8;
        betPosition[9] = position._9;
    }

    void WinnerFunction()
    {
    }

    void ResultFunction()
    {
        // The parsed result is kept in the serialized field, where it shows in the inspector.
        result = JsonConvert.DeserializeObject<ResultData>(data.ToString());
    }
}

/// <summary>
/// Shape of a join payload.
/// </summary>
[System.Serializable]
public class JoinTable
{
    public int creditPoint;
    public float time;
    public Numbers numbers;
    public string gameName;
    public double currenttime;
    public string endtime;
    public int isbreak;
    public string notice;
    public int draw;
    public Timeslot timeslot;
}

[System.Serializable]
public class Numbers
{
    public List<Record> records;
}

[System.Serializable]
public class Record
{
    public string date;
    public string time;
    public int x;
    public string result;
}

public class Timeslot
{
    public string timenextSlot;
    public string timemessage;
    public int timestatus;
    public int remainingTime;
}

[System.Serializable]
public class ResultData
{
    public string gameName;
    public int data;
    public int secondresult;
    public int x;
}

[System.Serializable]
public class PlaceBetData
{
    public int x;
    public string _id;
    public string playerId;
    public int bet;
    public int startPoint;
    public string userName;
    public Position position;
    public string ticketId;
    public int draw;
    public string game;
    public string DrTime;
    public string DrDate;
    public int receiptId;
}

/// <summary>
/// C# field names cannot start with a digit, so JsonProperty maps the JSON keys "0" to "9" onto _0
/// to _9. Each value is the quantity bet on that slot.
/// </summary>
[System.Serializable]
public class Position
{
    [JsonProperty("0")]
    public int _0;

    [JsonProperty("1")]
    public int _1;

    [JsonProperty("2")]
    public int _2;

    [JsonProperty("3")]
    public int _3;

    [JsonProperty("4")]
    public int _4;

    [JsonProperty("5")]
    public int _5;

    [JsonProperty("6")]
    public int _6;

    [JsonProperty("7")]
    public int _7;

    [JsonProperty("8")]
    public int _8;

    [JsonProperty("9")]
    public int _9;

}

[System.Serializable]
public class PlaceBet
{
    public PlaceBetData placeBetData;
    public string gameName;
    public string result;
}

public class CancelledBet
{
    public int quantity;
    public string ticketId;
    public string createDate;
}

public class CancelBetList
{
    public List<CancelledBet> cancelledBets;

}


/// <summary>
/// Reply to TicketRecordReport, used by both the ticket record panel and the balance log panel.
/// </summary>
public class TicketRecordData
{
    public List<TicketRecord> TicketRecord;
    public int purchase;
    public int win;
    public int profit;
}

/// <summary>
/// winPosition holds one slot index, or two indices separated by a comma when x is 3.
/// SetViewPopupData parses it that way. A row with istake 0 and a nonzero won gets an enabled claim
/// button.
/// </summary>
public class TicketRecord
{
    public string winPosition;
    public int won;
    public int istake;
    public int bet;
    public int x;
    public Position position;
    public string ticketId;
    public string createDate;
    public int quantity;
    public int endPoint;
}

/// <summary>
/// Shape of a takeMoney reply. Its status selects the branch in ClaimMoneyFuction.
/// </summary>
[System.Serializable]
public class ClaimMoneyClass
{
    public User user;
 
    public Takedata takedata;
    public int status;
}

[System.Serializable]
public class Takedata
{
    public List<tkdata> tkdata;
}

[System.Serializable]

public class tkdata
{
    public string winPosition;
    public int won;
    public string DrTime;
    public string createDate;
    public int receiptId;
}
[System.Serializable]
public class User
{
    public int creditPoint;
}

public class BalanceHistory
{
    public int credit;
    public int debit;
    public int closingBalance;
    public string remarks;
    public string createDate;
}

public class BalanceHistoryClass
{
    public List<BalanceHistory> BalanceHistory;
}
