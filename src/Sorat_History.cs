/*
 * SET_HISTO saves the raw reply to PlayerPrefs and then fills the win-history cards. Each
 * "last_win_cards" entry is trimmed and split on '|' into a suit and a number. The card sprite is
 * the one named after the suit. A non-zero number shows the X overlay sprite with that name, and
 * zero hides it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Sorat_History : MonoBehaviour
{
    public static Sorat_History Inst;
    public List<GameObject> WIn_History_List;    // for last win history representation
    public List<Sprite> cardSprits;            //for set respective sprits to history cards
    public List<Sprite> xSprits;
    private string DataCard;
    private string Hist_Number;

    void Start()
    {
        Inst = this;
    }
    public void SET_HISTO(JSONObject data)
    {
        PlayerPrefs.SetString("LastHistSR_Data", data.ToString());
        // Entry k-1 goes to card k-1, so WIn_History_List needs at least as many cards as there
        // are entries. Each index is handled on its own, so walking backwards gives the same
        // result.
        for (int k = data.GetField("last_win_cards").Count; k > 0; k--)
        {
            DataCard = data.GetField("last_win_cards")[k-1].ToString().Trim(Casino_Config.Inst.trim_char_arry);
            string[] hist = DataCard.Split('|');
            string Suit = hist[0];
            string Number = hist[1];
            WIn_History_List[k - 1].GetComponent<Sorat_HistCard>().MyCard_Image.sprite = cardSprits.Find(x => x.name == Suit);
            WIn_History_List[k - 1].GetComponent<Sorat_HistCard>().MyCardName = Suit;
            // int.Parse throws when the second part is not a number; an entry with no '|' fails
            // earlier, at hist[1].
            if (int.Parse(Number) != 0)
            {
                WIn_History_List[k - 1].GetComponent<Sorat_HistCard>().OPEN_X_IMAGE(xSprits.Find(x => x.name == Number));
            }
            else
            {
                WIn_History_List[k - 1].GetComponent<Sorat_HistCard>().HIDE_X_IMAGE();
            }
        }
    }
}
