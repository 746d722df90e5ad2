/*
 * Turns server JSON for a bet ticket or a sales report into plain receipt text, then prints it
 * through System.Drawing with a Code 128 barcode of the ticket id. CreateData and PrintReport
 * build header, subheader, body and footer strings and pass them to CreateFile. CreateFile stores
 * the text reader, barcode reader and print type in fields, then calls Print. The PrintPage
 * handler reads those fields, draws the text one line per row and draws the barcode below the last
 * page of ticket prints. Each CreateFile call overwrites the fields.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;

using System.Drawing;

using System.Drawing.Printing;
using OnBarcode.Barcode;

public class JSPrinterManager : MonoBehaviour
{
    public static JSPrinterManager Instance;
    StreamReader streamDataReader;
    StreamReader barcodeReader;
    PrintType PT;
    System.Drawing.Font printFont;
    /// <summary>
    /// Padding appended after each quantity, picked by FindIndex from its digit count; it needs an
    /// entry for every index from 0 to 4 that occurs.
    /// </summary>
    public List<string> space;
    string barcodePath;
    string ticketText;
    void Start()
    {
        Instance = this;

        barcodePath = Application.temporaryCachePath;
    }
    byte[] buffer;

    public void CreateData(PrintType pType, JSONObject data)
    {
        Debug.Log("PrinterManager Data :- " + data.ToString());
        // total_point feeds the Total line and total_qty feeds the Qty line, the reverse of what
        // the local names qtys and tqty below suggest.
        float qty = float.Parse(data.GetField("total_point").ToString());
        float tQty = float.Parse(data.GetField("total_qty").ToString());

        if (pType == PrintType.BETSAVED)
        {
            // Only saved tickets update the last-ticket record; Trim strips the surrounding quote
            // characters from the string fields.
            PlayerPrefs.SetString("LastTrNo", data.GetField("ticket_id").ToString().Trim('"'));
            PlayerPrefs.SetString("LastTrPT", qty.ToString());
        }

        if (pType == PrintType.BETSAVED)
        {
            string header = string.Empty;
            string header2 = string.Empty;
            string datas = string.Empty;
            string footer = string.Empty;

            // draw_datetime must split on spaces into at least three parts: the first goes on the
            // Date line, the next two on the line below.
            string[] drawdate = data.GetField("draw_datetime").ToString().Trim('"').Split(' ');
            string slotID = data.GetField("slotId").ToString().Trim('"');
            string dateTime = data.GetField("bet_datetime").ToString().Trim('"');
            string ticketID = data.GetField("ticket_id").ToString().Trim('"');
            string qtys = tQty.ToString();
            string tqty = qty.ToString();
            string RetailerID = data.GetField("Retailer_code").ToString().Trim('"');


            header = "PRIRILOR LOTO\n";
            header2 = "Game for Adults Amusement\nOnly\n" +
                      "Draw : " + slotID + " | Date:" +
                       drawdate[0] + "\n" +
                       drawdate[1] + " " + drawdate[2] + "\n";
            // The body lists bets three per line under the NUM QTY heading, built by betItems.
            datas = "\nNUM QTY  NUM QTY  NUM QTY\n" + betItems(data) + "\n";
            footer =
                "Per ticket Price. 2.00\n" +
                "Qty:" + qtys + "\n" +
               "Total Rs." + tqty + "\n" +
               "Bet Date" + dateTime + "\n" +
               "Retailer Code:" + RetailerID + "\n";



            Debug.Log(header + header2 + datas + footer);
            CreateFile(header, header2, datas, footer, ticketID, pType);

        }
        else if (pType == PrintType.REPRINT)
        {
            // Builds the same layout as BETSAVED; only the Bet Date label gains a colon, and the
            // last-ticket record is left alone.
            string header = string.Empty;
            string header2 = string.Empty;
            string datas = string.Empty;
            string footer = string.Empty;

            string[] drawdate = data.GetField("draw_datetime").ToString().Trim('"').Split(' ');
            string slotID = data.GetField("slotId").ToString().Trim('"');
            string dateTime = data.GetField("bet_datetime").ToString().Trim('"');
            string ticketID = data.GetField("ticket_id").ToString().Trim('"');
            string qtys = tQty.ToString();
            string tqty = qty.ToString();
            string RetailerID = data.GetField("Retailer_code").ToString().Trim('"');


            header = "PRIRILOR LOTO\n";
            header2 = "Game for Adults Amusement\nOnly\n" +
                      "Draw : " + slotID + " | Date:" +
                       drawdate[0] + "\n" +
                       drawdate[1] + " " + drawdate[2] + "\n";
            datas = "\nNUM QTY  NUM QTY  NUM QTY\n" + betItems(data) + "\n";
            footer =
                "Per ticket Price. 2.00\n" +
                "Qty:" + qtys + "\n" +
               "Total Rs." + tqty + "\n" +
               "Bet Date:" + dateTime + "\n" +
               "Retailer Code:" + RetailerID + "\n";



            Debug.Log(header + header2 + datas + footer);
            CreateFile(header, header2, datas, footer, ticketID, pType);

        }


    }

    internal void PrintReport(PrintType pType, JSONObject data, string date)
    {
        if (pType == PrintType.REPORT)
        {
            string header = string.Empty;
            string header2 = string.Empty;
            string datas = string.Empty;
            string footer = string.Empty;

            // Figures come from the first game_lists entry only. Profit is win minus play plus net
            // play; e.g. play 100, win 60 and net 5 give -35.
            string playAmount = data.GetField("game_lists")[0].GetField("play_amount").ToString().Trim('"');
            string winAmount = data.GetField("game_lists")[0].GetField("win_amount").ToString().Trim('"');
            string ntpAmount = data.GetField("game_lists")[0].GetField("ntp_amount").ToString().Trim('"');
            // The gst text must contain "by": the part before it is the GST number, and the part
            // after it is an address split on periods, which needs at least one period.
            string[] gstInfo = data.GetField("gst").GetField("gst").ToString().Trim('"').Split("by");
            string[] gstAddress = gstInfo[1].Split('.');
            string profit = (float.Parse(winAmount) - float.Parse(playAmount) + float.Parse(ntpAmount)).ToString();

            header = "PRIRILOR LOTO\n";
            header2 = "Game for Adults Amusement\nOnly\n" +
                      "GST No. Issued By Govet. of\nINDIA\nGST No. " + gstInfo[0] + "\n" +
                       "by" + gstAddress[0] + ".\n" + gstAddress[1] + "\n\n";

            datas = date + "\n"+
                "         First Report\n";

            footer =
                "1 Sale            " + playAmount + "\n" +
                "2 Winning     " + winAmount + "\n" +
                "3 Profit          " + profit + "\n" +
                "4 Net Play    " + ntpAmount + "\n";





            Debug.Log(header + header2 + datas + footer);
            // The ticket id is empty here; pd_PrintPage draws barcodes only for ticket print
            // types, so report pages carry none.
            CreateFile(header, header2, datas, footer, "", pType);

            header = "PRIRILOR LOTO\n";
            header2 = "Game for Adults Amusement\nOnly\n" +
                      "GST No. Issued By Govet. of\nINDIA\nGST No. " + gstInfo[0] + "\n" +
                       "by" + gstAddress[0] + ".\n" + gstAddress[1] + "\n\n";

            datas = date + "\n" +
                "         Second Report\n";

            // The second receipt is printed as its own job; it drops profit and shows net play as
            // sale minus winning, e.g. 100 and 60 give 40.
            footer =
                "1 Sale            " + playAmount + "\n" +
                "2 Winning     " + winAmount + "\n" +
                "3 Net Play    " +
                (float.Parse(playAmount) - float.Parse(winAmount)).ToString() + "\n";
                



            Debug.Log(header + header2 + datas + footer);
            CreateFile(header, header2, datas, footer, "", pType);

        }
    }

    /// <summary>
    /// Maps a quantity to its digit count minus one, capped at 4: 7 gives 0, 42 gives 1, 999 gives
    /// 2, 5000 gives 3 and 12000 gives 4; negatives give 0.
    /// </summary>
    int FindIndex(int num)
    {
        if (num < 10)
        {
            return 0;
        }
        else if (num < 100)
        {
            return 1;
        }
        else if (num < 1000)
        {
            return 2;
        }
        else if (num < 10000)
        {
            return 3;
        }
        else
        {
            return 4;
        }
    }

    string betItems(JSONObject data)
    {
        // ticketText is a field, reset here so each call starts empty.
        ticketText = "";
        int count = data.GetField("bet_details").Count;
        // Steps through the bets three at a time, with a final group of two or one handled by the
        // later branches. For example, 8 bets print rows of 3, 3 and 2, 7 bets print rows of 3, 3
        // and 1, and 0 bets return an empty string.
        for (int a = 0; a < count; a += 3)
        {
            if (a + 3 <= count)
            {
                int index1 = FindIndex(int.Parse(data.GetField("bet_details")[a].GetField("qty").ToString()));
                int index2 = FindIndex(int.Parse(data.GetField("bet_details")[a + 1].GetField("qty").ToString()));
                int index3 = FindIndex(int.Parse(data.GetField("bet_details")[a + 2].GetField("qty").ToString()));
                // The first item has one space between pos and qty, and the second and third have
                // two; pos loses its quotes, while qty is printed as converted.
                ticketText +=
                    string.Format(data.GetField("bet_details")[a].GetField("pos").ToString().Trim('"') + " " + data.GetField("bet_details")[a].GetField("qty").ToString() + space[index1] +
                    data.GetField("bet_details")[a + 1].GetField("pos").ToString().Trim('"') + "  " + data.GetField("bet_details")[(a + 1)].GetField("qty").ToString() + space[index2] +
                    data.GetField("bet_details")[a + 2].GetField("pos").ToString().Trim('"') + "  " + data.GetField("bet_details")[a + 2].GetField("qty").ToString() + space[index3] + "\n");
            }
            else if (a < (count - 1))
            {
                int index1 = FindIndex(int.Parse(data.GetField("bet_details")[a].GetField("qty").ToString()));
                int index2 = FindIndex(int.Parse(data.GetField("bet_details")[a + 1].GetField("qty").ToString()));
                ticketText +=
                    string.Format(data.GetField("bet_details")[a].GetField("pos").ToString().Trim('"') + " " + data.GetField("bet_details")[a].GetField("qty").ToString() + space[index1] +
                    data.GetField("bet_details")[a + 1].GetField("pos").ToString().Trim('"') + "  " + data.GetField("bet_details")[a + 1].GetField("qty").ToString() + space[index2] + "\n");
            }
            else
            {
                int index1 = FindIndex(int.Parse(data.GetField("bet_details")[a].GetField("qty").ToString()));
                ticketText +=
                    string.Format(data.GetField("bet_details")[a].GetField("pos").ToString().Trim('"') + " " + data.GetField("bet_details")[a].GetField("qty").ToString() + space[index1] + "\n");
            }

        }

        return ticketText;

    }

    public void CreateReportPrint()
    {
    }

    /// <summary>
    /// Wraps the text as UTF-8 bytes in a memory stream positioned at zero, ready for the
    /// StreamReader.
    /// </summary>
    public Stream GenerateStreamFromString(string s)
    {
        return new MemoryStream(System.Text.Encoding.UTF8.GetBytes(s));
    }

    /// <summary>
    /// pd_PrintPage reads PT, streamDataReader and barcodeReader from fields, so all three must be
    /// set before Print. A failure is logged and shown in the message popup.
    /// </summary>
    public void CreateFile(string header, string header2, string data, string footer, string tickID, PrintType pType)
    {
        try
        {
            string strreceipt = string.Empty;
            PT = pType;
            strreceipt = header + header2 + data + footer;

            streamDataReader = new StreamReader(GenerateStreamFromString(strreceipt));
            // Builds a Code 128 set B barcode of the ticket id in pixel units and renders it to
            // bytes for the page handler to load as an image.
            OnBarcode.Barcode.Linear oBarcode;
            oBarcode = new OnBarcode.Barcode.Linear();
            oBarcode.Type = BarcodeType.CODE128B;
            oBarcode.Data = tickID;
            oBarcode.ShowText = true;
            oBarcode.N = 3f;
            oBarcode.UOM = UnitOfMeasure.PIXEL;
            oBarcode.X = 1f;
            oBarcode.Y = 30f;
            oBarcode.LeftMargin = 0f;
            oBarcode.RightMargin = 0f;
            oBarcode.TopMargin = 0f;
            oBarcode.BottomMargin = 0f;
            oBarcode.Resolution = 96;
            oBarcode.Rotate = OnBarcode.Barcode.Rotate.Rotate0;
            System.IO.Stream streamBarcodeData = new System.IO.MemoryStream(oBarcode.drawBarcodeAsBytes());

            barcodeReader = new StreamReader(streamBarcodeData);

            try
            {
                PrintDocument pd = new PrintDocument();
                pd.PrintPage += new PrintPageEventHandler(pd_PrintPage);
                // Print raises PrintPage once per page until the handler sets HasMorePages to
                // false; the text reader is closed afterwards even if printing throws.
                pd.Print();

            }
            finally
            {
                streamDataReader.Close();
            }

        }
        catch (System.Exception e)
        {
            UnityEngine.Debug.Log(e.Message);
            CommenMSG.Inst.MSG("PRINT ERROR", e.Message);
        }
    }

    void pd_PrintPage(object sender, PrintPageEventArgs ev)
    {
        float linesPerPage = 0;
        float yPos = 0;
        int count = 0;
        // Shifts the origin 90 units left and 100 units up from the page's margin bounds.
        float leftMargin = ev.MarginBounds.Left - 90;
        float topMargin = ev.MarginBounds.Top - 100;

        string line = null;

        printFont = new System.Drawing.Font("Arial", 8);

        // Page capacity uses the 8 point font height; e.g. a margin height of 500 with lines of
        // 12.5 allows 40 rows.
        linesPerPage = ev.MarginBounds.Height / printFont.GetHeight(ev.Graphics);


        // count restarts at zero on each call, so the first line of every page is drawn in 12
        // point bold.
        while (count < linesPerPage)
        {
            line = streamDataReader.ReadLine();

            if (line == null)
            {
                break;
            }
            else
            {
                // The row position is computed with the 8 point height before the font is swapped,
                // so bold and regular rows use the same spacing.
                yPos = topMargin + (count) *
                    printFont.GetHeight(ev.Graphics);

                printFont.Dispose();
                if (count == 0)
                {
                    printFont = new System.Drawing.Font("Arial", 12, System.Drawing.FontStyle.Bold);
                    // This extra increment after the bold line leaves one blank row below it,
                    // since count drives the next yPos.
                    count++;
                }
                else
                {
                    printFont = new System.Drawing.Font("Arial", 8, System.Drawing.FontStyle.Regular);
                }

                ev.Graphics.DrawString(line, printFont, Brushes.Black,
                leftMargin, yPos, new StringFormat());
                printFont.Dispose();
                printFont = new System.Drawing.Font("Arial", 8);
                count++;
            }
        }

        // The row below the last text, where the barcode goes.
        yPos = topMargin + (count) *
            printFont.GetHeight(ev.Graphics);
        printFont.Dispose();

        // A non-null line means the loop stopped on a full page; the reader keeps its position, so
        // the next page continues with the following line.
        if (line != null)
            ev.HasMorePages = true;
        else
            ev.HasMorePages = false;

        // Report prints have no case here, so they get no barcode.
        switch (PT)
        {
            case PrintType.BETSAVED:
            case PrintType.REPRINT:
                {
                    // Drawn at x=10, five units below the last text row, only for ticket prints
                    // and only on the last page.
                    if (line == null)
                        using (Image barcode = Image.FromStream(barcodeReader.BaseStream))
                            ev.Graphics.DrawImage(barcode, 10, yPos + 5);
                }
                break;
        }

    }
}
