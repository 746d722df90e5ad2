/*
 * Drives a withdrawal screen that shows the player's combined balance and lists past transactions
 * in a scroll view. SET_DATA clears old cells and sends a transactions request over the socket.
 * SET_TRANSECTION_LIST turns a reply's lists into prefab cells and then turns scrolling back on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Withdraw_Hendler : MonoBehaviour
{
    public static Withdraw_Hendler Inst;

    public Text Txt_Withdraw_Balanch;
    public InputField Input_Withdraw_Amount;
    public PFB_Transection PFB_TR;
    public RectTransform PFBParent;
    /// <summary>
    /// Holds the spawned cells so that DE_cells can destroy them.
    /// </summary>
    internal List<PFB_Transection> CellList;

    public ScrollRect Scroll;

    private void Awake()
    {
        Inst = this;
        CellList = new List<PFB_Transection>();
    }

    #region Common_Function
    public void SET_DATA(JSONObject data)
    {
        DE_cells();

        Input_Withdraw_Amount.text = "";
        // The balance is chips plus game_winning, each trimmed before parsing; chips 100 and
        // game_winning 25.5 show ₹125.5.
        Txt_Withdraw_Balanch.text = "₹" + (double.Parse(data.GetField("userInfos").GetField("chips").ToString().Trim(Casino_Config.Inst.trim_char_arry)) + double.Parse(data.GetField("userInfos").GetField("game_winning").ToString().Trim(Casino_Config.Inst.trim_char_arry))).ToString();
        SocketHandler.Inst.SendData(SocketEventManager.Inst.TRANSACTIONS());
        this.transform.localScale = Vector3.one;
    }
    public void Open_WDT_SCREEN()
    {
        // Scrolling stays off until Enable_Scroll runs after a list is built.
        Scroll.enabled = false;
        SocketHandler.Inst.SendData(SocketEventManager.Inst.WITHDRAW_DETAILS());
    }
    public void SET_TRANSECTION_LIST(JSONObject data)
    {
        // Cells are appended, so earlier cells remain unless DE_cells ran first.
        for (int i = 0; i < data.GetField("lists").Count; i++)
        {
            PFB_Transection Temp = Instantiate(PFB_TR);
            Temp.transform.SetParent(PFBParent, false);
            Temp.SET_TRANSECTION_DATA(data.GetField("lists")[i]);
            CellList.Add(Temp);
        }
        Enable_Scroll();
    }
    public void DE_cells()
    {
        for (int i = 0; i < CellList.Count; i++)
        {
            if (CellList[i].gameObject != null)
            {
                Destroy(CellList[i].gameObject);
            }
        }
        CellList.Clear();
    }
    public void Btn_Withdraw()
    {
        // Only empty text and "0" are blocked; "00" is still sent.
        if (Input_Withdraw_Amount.text != "" && Input_Withdraw_Amount.text != "0")
        {
            SocketHandler.Inst.SendData(SocketEventManager.Inst.PLACE_WITHDRAW_REQUEST(Input_Withdraw_Amount.text));
        }
    }
    public void Close_WDT_SCREEN()
    {
        Scroll.enabled = false;
        DE_cells();
        GS.Inst.iTwin_Close(this.gameObject, 0.3f);
    }
    private void Enable_Scroll()
    {
        Scroll.enabled = true;
        // Content Y goes back to zero, so a refilled list starts from its first position.
        Scroll.content.localPosition = new Vector3(Scroll.content.localPosition.x, 0, Scroll.content.localPosition.z);
    }
    #endregion
}
