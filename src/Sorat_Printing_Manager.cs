/*
 * Builds printable ticket, claim and report slips as plain text in TicketText, renders a CODE_128
 * barcode into a cropped PNG under the temporary cache folder, and hands both to SmartDLL's
 * SmartPrinter. For a bet ticket, GetTicketDataForPrint fills the two bet arrays, Generate writes
 * the barcode and then GenerateFileForPrint writes the text; the claim and report methods do
 * barcode and text in one step. Every path schedules PrintFiles 0.4 seconds later, which reads
 * TicketText and currticketId at that moment, so both must still hold this slip's values when it
 * fires.
 */
using System;
using System.IO;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using UnityEngine;
using UnityEngine.UI;
using ZXing;
using ZXing.QrCode;

public class Sorat_Printing_Manager : MonoBehaviour
{
    public static Sorat_Printing_Manager Instance;
    /// <summary>
    /// Shared between the generating methods and PrintFiles: it names the barcode file that gets
    /// printed.
    /// </summary>
    string currticketId = "";

    public Text TicketText;
    public Text Item1, Item2;
    public Text Quantity1, Quantity2;

    /// <summary>
    /// Parallel arrays of item label and bet amount; an empty key marks an unused slot that
    /// GenerateFileForPrint skips. Their Inspector-set size limits how many bet lines a ticket can
    /// hold.
    /// </summary>
    public string[] betsPositionsKeys;
    public string[] betsPositionsBets;

    public void GetTicketDataForPrint(JSONObject ticketData)
    {
        Debug.Log("TICK DATA ::" + ticketData);

        string counter = ticketData.GetField("game_id").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        string ticketId = ticketData.GetField("ticket_id").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        // float.Parse uses the current culture and throws if the trimmed text is not a number.
        float totalBetPoints = float.Parse(ticketData.GetField("total_bet_amount").ToString().Trim(Casino_Config.Inst.trim_char_arry));

        // Both arrays are cleared using the keys' length, so betsPositionsBets must be at least as
        // long as betsPositionsKeys.
        for (int i = 0; i < betsPositionsKeys.Length; i++)
        {
            betsPositionsKeys[i] = "";
            betsPositionsBets[i] = "";
        }

        // The draw time is copied from the on-screen label now, not from ticketData, and
        // GenerateFileForPrint prints it from GS later.
        GS.Inst.PrintDrawTime = Sorat_Manager.Inst.Txt_DROW_TIME.text;
        // Key i of card_details is paired with value i; more keys than array slots throws
        // IndexOutOfRangeException.
        for (int i = 0; i < ticketData.GetField("card_details").keys.Count; i++)
        {
            string s = Replace_Key(ticketData.GetField("card_details").keys[i]);
            betsPositionsKeys[i] = s;
            betsPositionsBets[i] = ticketData.GetField("card_details")[i].ToString().Trim(Casino_Config.Inst.trim_char_arry);
        }

        // Ticket time is the local clock at print time, passed through its default string form and
        // parsed back.
        DateTime time = DateTime.Parse(DateTime.Now.ToString());
        Generate(ticketId, totalBetPoints, counter, time);
    }

    /// <summary>
    /// Maps a card key to its printed label, a number and a name padded with spaces so the point
    /// column lines up; an unknown key is printed as is, with no padding.
    /// </summary>
    private string Replace_Key(string key)
    {
        switch (key)
        {

            case "Amrela": return "1 UMBRELLA          ";
            case "Ball": return "2 FOOTBALL          ";
            case "Sun": return "3 SUN                     ";
            case "Lamp": return "4 PANTI                  ";
            case "Cow": return "5 OX                        ";
            case "WatterDoll": return "6 BUCKET              ";
            case "Kite": return "7 KITE                     ";
            case "Gariyo": return "8 SPINNING TOP  ";
            case "Rose": return "9 ROSE                   ";
            case "Butterfly": return "10 BUTTERFLY     ";
            case "Egle": return "11 EAGLE               ";
            case "Rebit": return "12 RABBIT             ";

            default: return key;
        }
    }

    /// <summary>
    /// Rebuilds TicketText from scratch on each call and clears the four item labels, so no earlier
    /// slip's text remains.
    /// </summary>
    public void GenerateFileForPrint(string ticketId, float betPoints, string terminal, DateTime ticketTime)
    {
        Debug.Log("FIRST >>>>>>>>>>>>>>");
        TicketText.text = "";
        Item1.text = "";
        Item2.text = "";
        Quantity1.text = "";
        Quantity2.text = "";


        TicketText.text += "         For Amusement Only\n\n";
        TicketText.text += "  Game Name : TITLI\n";
        TicketText.text += string.Format("  CenterName: " + GS.Inst._userData.Name + "\n\n");
        TicketText.text += string.Format("  Ticket Id : " + ticketId + "\n");
        TicketText.text += string.Format("  Draw Time : " + GS.Inst.PrintDrawTime + "\n");
        TicketText.text += string.Format("  Ticket Time : " + ticketTime.ToString() + "\n");
        // Mathf.Round rounds halves to the even integer, so 12.5 prints as 12 and 13.5 as 14.
        TicketText.text += string.Format("  Total Point : {0}", Mathf.Round(betPoints).ToString() + "\n\n");
        TicketText.text += "        **Ticket Not For Sale**\n\n";
        TicketText.text += "  Item                       Point\n";

        // Only filled slots print, in slot order, each as two spaces, the padded label and the
        // amount.
        for (int i = 0; i < betsPositionsKeys.Length; i++)
        {
            if (betsPositionsKeys[i] != "")
            {
                TicketText.text += "  " + betsPositionsKeys[i] + betsPositionsBets[i] + "\n";
            }
        }

        Invoke("PrintFiles", 0.4f);
    }


    void Start()
    {
        Instance = this;
        // Every barcode PNG is written under this folder and read back from it by PrintFiles; the
        // paths join it with a backslash.
        barcodePath = Application.temporaryCachePath;
    }

    /// <summary>
    /// Claim slips take their times from the data rather than the local clock and print rounded
    /// play and win totals.
    /// </summary>
    public void GenerateFileForPrint_CLAIM(JSONObject Data)
    {
        string date = Data.GetField("createdAt").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        string counter = Data.GetField("game_id").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        string ticketId = Data.GetField("ticket_id").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        string drawId = Data.GetField("draw_time").ToString().Trim(Casino_Config.Inst.trim_char_arry);

        float play = float.Parse(Data.GetField("total_bet_amount").ToString().Trim(Casino_Config.Inst.trim_char_arry));
        float win = float.Parse(Data.GetField("total_win_amount").ToString().Trim(Casino_Config.Inst.trim_char_arry));

        // The barcode and its file name use the upper-cased id, while the slip text shows the id
        // as received.
        currticketId = ticketId.ToUpper();
        Texture2D tex = generateBarcode(currticketId);
        Debug.Log(barcodePath + "\\barPlay" + currticketId + ".png");
        SaveTextureAsPNG(tex, barcodePath + "\\barPlay" + currticketId + ".png");
        TicketText.text = "";
        Item1.text = "";
        Item2.text = "";
        Quantity1.text = "";
        Quantity2.text = "";

        TicketText.text += "    GRAND CHANCE LIVE\n\n";
        TicketText.text += "  Game Name : GRAND CHANCE\n";
        TicketText.text += string.Format("  Terminal : " + counter + "\n");
        TicketText.text += string.Format("  Ticket Id : " + ticketId + "\n");
        TicketText.text += string.Format("  Draw Time : " + drawId + "\n");
        TicketText.text += string.Format("  Ticket Time : " + date + "\n");
        TicketText.text += "------------------------------------------\n";
        TicketText.text += string.Format("  Total Play : {0}", Mathf.Round(play).ToString() + "\n");
        TicketText.text += string.Format("  Total Win : {0}", Mathf.Round(win).ToString() + "\n");
        TicketText.text += "------------------------------------------";


        Invoke("PrintFiles", 0.4f);
    }
    /// <summary>
    /// Report slips use a fixed barcode id, and From and To are both the same current local time.
    /// </summary>
    public void GenerateFileForPrint_REPORT(JSONObject data)
    {
        Debug.Log("GEN DATA:" + data);
        string name = data.GetField("user_name").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        string play = data.GetField("play_amount").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        string win = data.GetField("win_amount").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        string claim = data.GetField("claim_amount").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        string COMM = data.GetField("commission_amount").ToString().Trim(Casino_Config.Inst.trim_char_arry);
        string NTP = data.GetField("ntp_amount").ToString().Trim(Casino_Config.Inst.trim_char_arry);

        DateTime time = DateTime.Parse(DateTime.Now.ToString());
        string From = time.ToString();
        string To = time.ToString();

        currticketId = "AAA122AA";
        Texture2D tex = generateBarcode(currticketId);
        Debug.Log(barcodePath + "\\barPlay" + currticketId + ".png");
        SaveTextureAsPNG(tex, barcodePath + "\\barPlay" + currticketId + ".png");
        TicketText.text = "";
        Item1.text = "";
        Item2.text = "";
        Quantity1.text = "";
        Quantity2.text = "";

        TicketText.text += "        For Amusement Only\n\n";
        TicketText.text += "       CASINO LIVE\n\n";
        TicketText.text += string.Format("  Retailer Name : " + name + "\n");
        TicketText.text += string.Format("  From Date : " + From + "\n");
        TicketText.text += string.Format("  To Date : " + To + "\n");
        TicketText.text += string.Format("  Sale Point : " + play + "\n");
        TicketText.text += string.Format("  Win Point : " + win + "\n");
        TicketText.text += string.Format("  Claim Point : " + claim + "\n");
        TicketText.text += string.Format("  Commi Point : " + COMM + "\n");
        TicketText.text += string.Format("  NTP Point : " + NTP + "\n");

        Invoke("PrintFiles", 0.4f);
    }



    /// <summary>
    /// Counts lines by splitting on newline, so n is one more than the number of newline
    /// characters; n times 11 and the fixed 400, 35 and 7 go to PrintDocument with the logo under
    /// StreamingAssets and the barcode file. Example: 15 newlines give n = 16 and 176.
    /// </summary>
    public void PrintFiles()
    {
        Debug.Log(TicketText.text);

        int n = TicketText.text.Split('\n').Length;

        smartPrinter.PrintDocument(TicketText.text, Application.dataPath + "\\StreamingAssets\\logo.png", 400, barcodePath + "\\barPlay" + currticketId + ".png", n * 11, 35, 7);


    }
    /// <summary>
    /// Prints a barcode image by running mspaint.exe with the /pt switch, taking the printer name
    /// and the user folder from PlayerPrefs. Double quotes are stripped from both because the
    /// arguments wrap each in quotes.
    /// </summary>
    public void PrintBarcode()
    {
        string printername = PlayerPrefs.GetString("PrinterNameCutter", "").Replace("\"", "");

        string folderPath = ("C:\\Users\\" + PlayerPrefs.GetString("FolderName", "") + "\\barcode.png").Replace("\"", "");

        string arguments = "/pt \"" + folderPath + "\" \"" + printername + "\"";
        string command = "mspaint " + arguments; //mspaint for print barcode

        Debug.Log(command);
        try
        {
            Process process = new Process();
            process.StartInfo.CreateNoWindow = true;
            process.StartInfo.UseShellExecute = false;

            process.StartInfo.FileName = "mspaint.exe";
            process.StartInfo.Arguments = arguments;
            process.EnableRaisingEvents = true;
            process.Start();
            // WaitForExit blocks the calling thread, so the game stops updating until Paint exits.
            process.WaitForExit();
            process.Dispose();
        }
        catch (Exception e)
        {
            // Any failure to start or run Paint is only logged; the method returns normally.
            Debug.Log("kgjsdkahg3");
            Debug.Log(e);
        }
    }

    #region QRCODE
    string c_name = "";
    string c_type = "";

    public SmartDLL.SmartPrinter smartPrinter = new SmartDLL.SmartPrinter();
    string barcodePath;



    /// <summary>
    /// Writes the barcode file first so it exists before GenerateFileForPrint schedules the print.
    /// </summary>
    public void Generate(string ticketId, float betPoints, string terminal, DateTime ticketTime)
    {


        currticketId = ticketId.ToUpper();
        Texture2D tex = generateBarcode(ticketId.ToUpper());
        Debug.Log(barcodePath + "\\barPlay" + currticketId + ".png");
        SaveTextureAsPNG(tex, barcodePath + "\\barPlay" + currticketId + ".png");
        GenerateFileForPrint(ticketId, betPoints, terminal, ticketTime);
    }




    /// <summary>
    /// Copies columns 50–204 of the first 50 rows. The source must be at least 205 wide and 50
    /// tall, or GetPixels throws. WriteAllBytes overwrites any existing file. Both textures are
    /// destroyed once the PNG is written.
    /// </summary>
    public static void SaveTextureAsPNG(Texture2D _texture, string _fullPath)
    {
        Debug.Log(_texture.width + " : " + _texture.height);
        Color[] colors = _texture.GetPixels(50, 0, 155, 50);
        Texture2D t = new Texture2D(155, 50);
        t.SetPixels(colors);
        t.Apply();
        _texture.Apply();
        Debug.Log(t.width + " : " + t.height);
        byte[] _bytes = t.EncodeToPNG();
        File.WriteAllBytes(_fullPath, _bytes);
        Destroy(t);
        Destroy(_texture);
        Debug.Log(_bytes.Length / 1024 + "Kb was saved as: " + _fullPath);
        Debug.Log("BRESPONSE RECIEVED 1");
    }

    /// <summary>
    /// Asks ZXing for a CODE_128 barcode sized by QrCodeEncodingOptions' Width and Height, returned
    /// as a Color32 pixel array.
    /// </summary>
    private static Color32[] Encode(string textForEncoding, int width, int height)
    {
        BarcodeWriter writer = new BarcodeWriter
        {
            Format = BarcodeFormat.CODE_128,
            Options = new QrCodeEncodingOptions
            {
                Height = height,
                Width = width
            }
        };
        return writer.Write(textForEncoding);
    }

    /// <summary>
    /// Makes a 256 by 50 texture, wide enough for SaveTextureAsPNG's crop of columns 50 to 204, and
    /// fills it from the encoded pixels; SetPixels32 needs the array to hold 256 times 50 = 12800
    /// entries.
    /// </summary>
    public Texture2D generateBarcode(string text)
    {
        var encoded = new Texture2D(256, 50);
        var color32 = Encode(text, encoded.width, encoded.height);
        encoded.SetPixels32(color32);
        encoded.Apply();
        return encoded;
    }
    #endregion


}
