/*
 * Builds a text receipt for a saved bet and prints it through System.Drawing printing, with a
 * CODE128 barcode of the ticket id. CreateData copies card_details into two parallel arrays and
 * formats a header, two-column bet lines and a footer. CreateFile puts the text and barcode into
 * readers held in fields, and pd_PrintPage reads them while Print runs. Only BETSAVED produces a
 * printout from CreateData.
 */
using System;
using System.Drawing.Text;
using System.IO;
using UnityEngine;

public class Fun_PrintManager : MonoBehaviour
{
    public static Fun_PrintManager Instance;

    private StreamReader streamDataReader;
    private StreamReader barcodeReader;

    private PrintType PT;

    System.Drawing.Font printFont;
    public string[] betsPositionsKeys;
    public string[] betsPositionsBets;
    byte[] buffer;
    void Start()
    {
        Instance = this;
    }


    /// <summary>
    /// Also stores the draw time shown by Fun_Manager in GS, and the footer prints it.
    /// </summary>
    public void CreateData(PrintType pType, JSONObject data)
    {
        GS.Inst.PrintDrawTime = Fun_Manager.Inst.Txt_DROW_TIME.text;
        // Both arrays must be at least as long as the card_details key list. Otherwise this throws
        // and nothing prints. Slots of an earlier ticket are cleared first.
        for (int i = 0; i < betsPositionsKeys.Length; i++)
            betsPositionsKeys[i] = betsPositionsBets[i] = "";
        // Keys give the bet positions in record order, and each stake is read by the same index.
        for (int i = 0; i < data.GetField("card_details").keys.Count; i++)
        {
            string pos = data.GetField("card_details").keys[i];
            betsPositionsKeys[i] = pos;
            betsPositionsBets[i] = data.GetField("card_details")[i].ToString().Trim(Casino_Config.Inst.trim_char_arry);
        }
        if (pType == PrintType.BETSAVED)
        {
            string header = string.Empty;
            string header2 = string.Empty;
            string data1 = string.Empty;
            string footer1 = string.Empty;
            string date = data.GetField("bet_datetime").ToString().Trim('"');
            string tikcetId = data.GetField("ticket_id").ToString().Trim('"');
            float totalAmount = float.Parse(data.GetField("total_bet_amount").ToString().Trim(Casino_Config.Inst.trim_char_arry));

            #region Build Bet Data

            header = "SUNRISE GAMING" + "\n";
            header2 = "Game for Adults Amusement" + "\n" + "Only" + "\n" + "Game Name : Fun Green Timer" + "\n" + "\n";
            footer1 += string.Format("Ticket Id : " + tikcetId + "\n");
            footer1 += string.Format("Draw Time : " + GS.Inst.PrintDrawTime + "\n");
            footer1 += string.Format("Ticket Time : " + date + "\n");
            // The total is rounded to a whole number for the receipt.
            footer1 += string.Format("Total Point : {0}", (Mathf.Round(totalAmount).ToString()) + "\n");
            footer1 += string.Format("Retailer Code : {0}", (data.GetField("Retailer_code").ToString().Trim('"') + "\n" + "\n"));

            data1 += "  Item      Point      Item      Point" + "\n";

            // num pairs the filled entries into two columns: an odd entry starts a line and an
            // even one ends it. With three bets, the first two share a line and the third is
            // closed by the newline after the loop.
            num = 0;
            for (int i = 0; i < betsPositionsKeys.Length; i++)
            {
                if (betsPositionsKeys[i] != "")
                {
                    num++;
                    if (num % 2 != 0)
                    {
                        data1 += "  " + betsPositionsKeys[i] + "           " + betsPositionsBets[i];
                    }
                    else
                    {
                        data1 += "              " + betsPositionsKeys[i] + "           " + betsPositionsBets[i] + "\n";
                    }
                }
            }
            data1 += "\n";
            Debug.Log(header + header2 + data1 + footer1);
            CreateFile(header, header2, data1, footer1, tikcetId, pType);
            #endregion
        }

    }
    float num = 0;
    public Stream GenerateStreamFromString(string s)
    {
        return new MemoryStream(System.Text.Encoding.UTF8.GetBytes(s));
    }

    /// <summary>
    /// Any failure while building or printing is logged and shown in the message popup.
    /// </summary>
    public void CreateFile(string header, string header2, string data, string footer, string tickID, PrintType pType)
    {
        try
        {
            PT = pType;

            // There is only a default case, so every print type goes through the same
            // text-plus-barcode path.
            switch (PT)
            {
                default:

                    string Printstring = header + header2 + data + footer;
                    streamDataReader = new StreamReader(GenerateStreamFromString(Printstring));
                    // The barcode is drawn in pixels at 96 DPI, 30 px high, with its text shown
                    // and no margins.
                    Stream s = new MemoryStream(new OnBarcode.Barcode.Linear()
                    {
                        Type = OnBarcode.Barcode.BarcodeType.CODE128,
                        Data = tickID,
                        ShowText = true,
                        N = 3F,
                        UOM = OnBarcode.Barcode.UnitOfMeasure.PIXEL,
                        X = 1F,
                        Y = 30F,
                        LeftMargin = 0F,
                        RightMargin = 0F,
                        TopMargin = 0F,
                        BottomMargin = 0F,
                        Resolution = 96,
                        Rotate = OnBarcode.Barcode.Rotate.Rotate0
                    }.drawBarcodeAsBytes());

                    barcodeReader = new StreamReader(s);

                    // Print draws every page before it returns, so the text reader is closed only
                    // once all pages are done.
                    try
                    {
                        System.Drawing.Printing.PrintDocument pd = new System.Drawing.Printing.PrintDocument();
                        pd.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.pd_PrintPage);
                        pd.Print();
                    }
                    finally
                    {
                        streamDataReader.Close();
                    }
                    break;
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
            CommenMSG.Inst.MSG("PRINT ERROR", e.Message);
        }
    }

    void pd_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs ev)
    {
        float linesPerPage = 0;
        float yPos = 0;
        int count = 0;
        // The drawing origin is the margin bounds moved left by 90 and up by 100 units.
        float leftMargin = ev.MarginBounds.Left - 90;
        float topMargin = ev.MarginBounds.Top - 100;


        string line = null;


        printFont = new System.Drawing.Font("Arial", 8);
        // The page capacity is based on the 8 pt font height.
        linesPerPage = ev.MarginBounds.Height / printFont.GetHeight(ev.Graphics);
        while (count < linesPerPage)
        {
            line = streamDataReader.ReadLine();
            if (line == null)
            {
                break;
            }
            yPos = topMargin + (count * printFont.GetHeight(ev.Graphics));
            printFont.Dispose();
            // The first line of each page is drawn in bold 12 pt. count goes up twice for it, so
            // it takes two line heights.
            if (count == 0)
            {
                printFont = new System.Drawing.Font("Arial", 12, System.Drawing.FontStyle.Bold);
                count++;
            }
            else
            {
                printFont = new System.Drawing.Font("Arial", 8, System.Drawing.FontStyle.Regular);
            }

            ev.Graphics.DrawString(line, printFont, System.Drawing.Brushes.Black, leftMargin, yPos, new System.Drawing.StringFormat());
            printFont.Dispose();
            printFont = new System.Drawing.Font("Arial", 8);
            count++;
        }
        // This position, below the last line, is where the barcode goes.
        yPos = topMargin + (count * printFont.GetHeight(ev.Graphics));
        printFont.Dispose();

        // A non-null line means the loop stopped because the page was full. Another PrintPage call
        // then continues from the same reader.
        if (line != null)
        {
            ev.HasMorePages = true;
        }
        else
        {
            ev.HasMorePages = false;
        }

        switch (PT)
        {
            // Only bet and reprint tickets carry a barcode, on their last page.
            case PrintType.BETSAVED:
            case PrintType.REPRINT:
                if (line == null)
                    using (System.Drawing.Image barcode = System.Drawing.Image.FromStream(barcodeReader.BaseStream))
                        ev.Graphics.DrawImage(barcode, 10, yPos + 5);
                break;
        }
    }
}
/// <summary>
/// The values are powers of two, with DEFAULT as 0.
/// </summary>
public enum PrintType { REPRINT = 1, BALANCE = 2, REPORT = 4, BETSAVED = 8, PRINTPAGE = 16, DEFAULT = 0, REPRINTCHANNEL = 32 }
