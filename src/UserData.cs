/*
 * Holds one player's identity, login strings, chip totals and current table.
 */
using Newtonsoft.Json;

public class UserData
{
    public string Id;
    public string Name;
    public string UID;
    public string UPASS;

    public double TotalChips;
    public double WonChips;
    public string CurrentTableId;

    /// <summary>
    /// Every string starts empty and both chip counts start at zero.
    /// </summary>
    public UserData()
    {
        Id = "";
        Name = "";
        UID = "";
        UPASS = "";
        TotalChips = 0;
        WonChips = 0;
        CurrentTableId = "";
    }
}
