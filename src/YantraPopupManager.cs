/*
 * Drives a tabbed report popup for cancelled bets, ticket records, balance log, balance history
 * and profit/loss, plus a ticket detail view. PopupButtonClicked highlights the chosen tab, shows
 * its panel, hides its old rows and sends the matching report request. The reply comes back
 * through SocketResponse, which calls the matching Set...PopupData method. Each of those methods
 * refills pooled rows in order and instantiates more when the pool runs short. isBalanceLog is set
 * on every request and tells SocketResponse which panel a TicketRecordReport reply belongs to.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class YantraPopupManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it is null for anything that runs before this component starts.
    /// </summary>
    public static YantraPopupManager instance;

    [Header(" ---------- Popup Buttons -----------")]
    [SerializeField] List<Button> popupButtons;
    [SerializeField] List<Image> popupButtonImages;
    [SerializeField] List<Color> popupButtonColor;
    [SerializeField] List<GameObject> popupObjects;

    /// <summary>
    /// True only while the last request came from tab 3.
    /// </summary>
    internal bool isBalanceLog = false;
    string fromDate, toDate;

    [Header(" ---------- Cancel Popup -----------")]
    [SerializeField] GameObject cancelContentArea;
    [SerializeField] YantraCanclePrefeb cancelPrefeb;
    [SerializeField] List<YantraCanclePrefeb> cancelPrefebList;

    

    [Header(" ---------- Ticket Record Popup -----------")]
    [SerializeField] GameObject ticketRecordContentArea;
    [SerializeField] YantraTicketRecordPrefeb ticketRecordPrefeb;
    [SerializeField] List<YantraTicketRecordPrefeb> ticketRecordList;
    [SerializeField] CalendarController ticketRecordfromDate, ticketRecordtoDate;
    [SerializeField] TMP_Text ticketRecordtotalPurchase, ticketRecordprofitLoss, ticketRecordtotalWinning;


    [Header(" ---------- Balance Log Popup -----------")]
    [SerializeField] GameObject balanceLogContentArea;
     [SerializeField] YantraBalanceLogPrefeb balanceLogPrefeb;
    [SerializeField] List<YantraBalanceLogPrefeb> balanceLogList;
    [SerializeField] CalendarController balanceLogfromDate, balanceLogtoDate;



    [Header(" ---------- Balance History Popup -----------")]
    [SerializeField] GameObject balanceHistoryContentArea;
     [SerializeField] YantraBalanceHistoryPrefeb balanceHistoryPrefeb;
    [SerializeField] List<YantraBalanceHistoryPrefeb> balanceHistoryPrefebList;




    [Header(" ---------- Profit Loss Popup -----------")]
    [SerializeField] GameObject profitLossContentArea;
     [SerializeField] YantraProfitLossPrefeb profitLossPrefeb;
    [SerializeField] List<YantraProfitLossPrefeb> profitLossList;
    [SerializeField] CalendarController profitLossfromDate, profitLosstoDate;



    [Header(" ---------- view Object Popup -----------")]
    [SerializeField] GameObject viewObject;
    [SerializeField] List<YantraViewPrefeb> yantraViewPrefebs;
    [SerializeField] List<string> yantraNameList;



    private void Start()
    {
        instance = this;
    }

    public void PopupButtonClicked(int Index)
    {
        this.gameObject.transform.localScale = Vector3.one;
        for (int i = 0; i < popupButtons.Count; i++)
        {
            if (Index == i)
            {
                // A request is sent on every click, even for a tab that is already open, so
                // clicking it again refreshes the list.
                SendEventToServer(Index);
                popupButtonImages[i].color = popupButtonColor[0];
                popupObjects[i].SetActive(true);
                ResetPopupObjectList(Index);
            }
            else
            {

                popupButtonImages[i].color = popupButtonColor[1];
                popupObjects[i].SetActive(false);
            }
        }
    }



    /// <summary>
    /// Tabs: 0 cancelled bets, 1 ticket records, 2 nothing, 3 balance log, 4 balance history, 5
    /// profit/loss. Rows are hidden, not destroyed. The next reply reactivates as many as it needs,
    /// and any surplus rows stay hidden.
    /// </summary>
    void ResetPopupObjectList(int Index)
    {
        switch (Index)
        {
            case 0:
                foreach (var item in cancelPrefebList)
                {
                    item.gameObject.SetActive(false);
                }
                break;
            case 1:
                foreach (var item in ticketRecordList)
                {
                    item.gameObject.SetActive(false);
                }
                break;
            case 2:
                break;
            case 3:
                foreach (var item in balanceLogList)
                {
                    item.gameObject.SetActive(false);
                }
                break;
            case 4:
                foreach (var item in balanceHistoryPrefebList)
                {
                    item.gameObject.SetActive(false);
                }
                break;
            case 5:
                foreach (var item in profitLossList)
                {
                    item.gameObject.SetActive(false);
                }
                break;
            default:
                break;
        }

    }


    void SendEventToServer(int Index)
    {
        JSONObject data = new JSONObject();
        // Entries line up with tab numbers, so Index must be 0 to 5. Tabs 1 and 3 both ask for
        // TicketRecordReport, and the empty entries for tabs 2 and 5 send nothing.
        string[] events = { "cancelbetReport", "TicketRecordReport", "", "TicketRecordReport", "BalanceHistoryReport", "" };
        // The flag is set before the early return, so clicking tab 2 or 5 also clears it.
        isBalanceLog = Index == 3;
        if (events[Index] == "")
            return;
        data.AddField("en", events[Index]);
        // The request is sent as {"en": name, "data": ""}.
        data.AddField("data", "");
        SocketHandler.Inst.SendData(data);
    }
    #region Cancel Popup Code
    [SerializeField]
    internal void SetCancelPopupData(CancelBetList report)
    {
        // Rows are numbered from 1. For example, with 3 pooled rows and 5 cancelled bets, rows 0
        // to 2 are refilled and shown, and two new rows are instantiated and added to the pool.
        int i = 0;
        foreach (var item in report.cancelledBets)
        {
            if (i < cancelPrefebList.Count)
            {
                cancelPrefebList[i].SetObjectData((i + 1).ToString(), item.createDate, item.ticketId, item.quantity.ToString());
                cancelPrefebList[i].gameObject.SetActive(true);
            }
            else
            {
                var ob = CanclePrefebInstantiate();
                ob.SetObjectData((i + 1).ToString(), item.createDate, item.ticketId, item.quantity.ToString());
            }
            i++;
        }
    }

    YantraCanclePrefeb CanclePrefebInstantiate()
    {
        var ob = Instantiate(cancelPrefeb);
        // Assigning transform.parent keeps the world transform, which can change the local scale.
        // The next line resets it to one.
        ob.gameObject.transform.parent = cancelContentArea.transform;
        ob.gameObject.transform.localScale = Vector3.one;
        // Added to the pool so later refreshes reuse this row instead of creating another.
        cancelPrefebList.Add(ob);
        return ob;
    }
    #endregion

    #region TicketRecord Popup Code
    internal void SetTicketRecordPopupData(TicketRecordData record)
    {
        int i = 0;
        foreach (var item in record.TicketRecord)
        {
            if (i < ticketRecordList.Count)
            {
                ticketRecordList[i].SetObjectData((i + 1).ToString(), item.createDate, item.ticketId, item.quantity.ToString(), item.won.ToString(), item.bet.ToString(), item.istake);
                // The row keeps the bet positions, win position and multiplier so its view button
                // can open the detail view without another request.
                ticketRecordList[i].position = item.position;
                ticketRecordList[i].winPosition = item.winPosition;
                ticketRecordList[i].winXValue = item.x.ToString();
                ticketRecordList[i].gameObject.SetActive(true);
            }
            else
            {
                var ob = TicketRecordPrefebInstantiate();
                ob.SetObjectData((i + 1).ToString(), item.createDate, item.ticketId, item.quantity.ToString(), item.won.ToString(), item.bet.ToString(), item.istake);
                ob.position = item.position;
                ob.winXValue = item.x.ToString();
                ob.winPosition = item.winPosition;
            }
            i++;
        }
        // Totals come straight from the reply.
        ticketRecordtotalPurchase.text = record.purchase.ToString();
        ticketRecordprofitLoss.text = record.profit.ToString();
        ticketRecordtotalWinning.text = record.win.ToString();
    }

    YantraTicketRecordPrefeb TicketRecordPrefebInstantiate()
    {
        var ob = Instantiate(ticketRecordPrefeb);
        ob.gameObject.transform.parent = ticketRecordContentArea.transform;
        ob.gameObject.transform.localScale = Vector3.one;
        ticketRecordList.Add(ob);
        return ob;
    }
    #endregion

    #region BalanceLog Popup Code
    internal void SetBalanceLogPopupData(TicketRecordData record)
    {
        int i = 0;
        foreach (var item in record.TicketRecord)
        {
            if (i < balanceLogList.Count)
            {
                // The wallet column shows the bet negated with the end point in brackets, e.g. bet
                // 20 and endPoint 480 give "-20(480)".
                string bet = "-" + item.bet.ToString() + "(" + item.endPoint.ToString() + ")";
                balanceLogList[i].SetObjectData((i + 1).ToString(), item.createDate, bet, "new ticket purchase",item.won.ToString());
                balanceLogList[i].gameObject.SetActive(true);
            }
            else
            {
                var ob = BalanceLogPrefebInstantiate();
                string bet = "-" + item.bet.ToString() + "(" + item.endPoint.ToString() + ")";
                ob.SetObjectData((i + 1).ToString(), item.createDate, bet, "new ticket purchase", item.won.ToString());
            }
            i++;
        }
    }

    YantraBalanceLogPrefeb BalanceLogPrefebInstantiate()
    {
        var ob = Instantiate(balanceLogPrefeb);
        ob.gameObject.transform.parent = balanceLogContentArea.transform;
        ob.gameObject.transform.localScale = Vector3.one;
        balanceLogList.Add(ob);
        return ob;
    }

    #endregion


    #region BalanceHistory Popup Code
    [SerializeField]
    internal void SetBalanceHistoryPopupData(List<BalanceHistory> BalanceHistory)
    {
        int i = 0;
        foreach (var item in BalanceHistory)
        {
            if (i < balanceHistoryPrefebList.Count)
            {
                // Arguments follow SetObjectData's order: credit comes before remarks, and debit
                // after.
                balanceHistoryPrefebList[i].SetObjectData((i + 1).ToString(), item.createDate, item.credit.ToString(), item.remarks,item.debit.ToString(), item.closingBalance.ToString());
                balanceHistoryPrefebList[i].gameObject.SetActive(true);
            }
            else
            {
                var ob = BalanceHistoryPrefebInstantiate();
                ob.SetObjectData((i + 1).ToString(), item.createDate, item.credit.ToString(), item.remarks, item.debit.ToString(), item.closingBalance.ToString());
            }
            i++;
        }
    }
    YantraBalanceHistoryPrefeb BalanceHistoryPrefebInstantiate()
    {
        var ob = Instantiate(balanceHistoryPrefeb);
        ob.gameObject.transform.parent = balanceHistoryContentArea.transform;
        ob.gameObject.transform.localScale = Vector3.one;
        balanceHistoryPrefebList.Add(ob);
        return ob;
    }

    #endregion


    #region ProfitLoss Popup Code
    internal void SetProfitLossPopupData()
    {
        
    }

    YantraProfitLossPrefeb ProfitLossPrefebInstantiate()
    {
        // Same pattern as the other Instantiate helpers: parent under the content area, reset the
        // scale, add to the pool.
        var ob = Instantiate(profitLossPrefeb);
        ob.gameObject.transform.parent = profitLossContentArea.transform;
        ob.gameObject.transform.localScale = Vector3.one;
        profitLossList.Add(ob);
        return ob;
    }

    #endregion

    /// <summary>
    /// Called by a ticket-record row's view button. Every view slot needs matching betPosition and
    /// yantraNameList entries. A slot with no bet is hidden. A slot's win is "0" unless the ticket
    /// won. When xValue is not "3", winPosition is one index, and that slot shows the full won
    /// amount. When xValue is "3", winPosition is "a,b", and each matching slot shows its own bet
    /// times 100.
    /// </summary>
    internal void SetViewPopupData(List<int> betPosition,string winPosition, string won ,string xValue)
    {
        for (int i = 0; i < yantraViewPrefebs.Count; i++)
        {
            if (betPosition[i] != 0)
            {
                if (won!="0")
                {
                    if (xValue!="3")
                    {
                        // int.Parse throws if winPosition is not a single integer here.
                        if (int.Parse(winPosition)==i)
                        {
                            yantraViewPrefebs[i].SetObjectData(yantraNameList[i], betPosition[i].ToString(), won);
                        }
                        else
                        {
                            yantraViewPrefebs[i].SetObjectData(yantraNameList[i], betPosition[i].ToString(), "0");
                        }
                    }
                    else
                    {
                        var winPos=winPosition.Split(',');
                        var winx = int.Parse(winPos[0]);
                        var winy = int.Parse(winPos[1]);
                        if (winx==i||winy==i)
                        {
                            // For example, winPosition "2,7" with betPosition[2] = 4 shows "400"
                            // on slot 2.
                            yantraViewPrefebs[i].SetObjectData(yantraNameList[i], betPosition[i].ToString(), (betPosition[i] * 100).ToString());
                        }
                        else
                        {
                            yantraViewPrefebs[i].SetObjectData(yantraNameList[i], betPosition[i].ToString(), "0");
                        }
                    }
                }
                else
                {
                    yantraViewPrefebs[i].SetObjectData(yantraNameList[i], betPosition[i].ToString(), "0");
                }
                yantraViewPrefebs[i].gameObject.SetActive(true);
            }
            else
            {
                yantraViewPrefebs[i].gameObject.SetActive(false);
            }
        }
        // The detail panel is shown only after every slot has been filled or hidden.
        viewObject.SetActive(true);
    }
}
