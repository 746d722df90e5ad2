/*
 * Fills the recent-win strip from a JSON reply and stores the raw reply in PlayerPrefs under
 * "LastHistfun_Data". Each entry of "last_win_cards" is trimmed and split on '|' into a card name
 * and an X value. Entry i goes to WIn_History_List[i], walking from the last entry to the first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Fun_History : MonoBehaviour
{
    public static Fun_History Inst;
    public List<GameObject> WIn_History_List;
    string DataCard;
     string Hist_Number;
    // Start is called before the first frame update
    void Start()
    {
     
        Inst = this;
        
    }

    public void SET_HISTO(JSONObject data)
    {
        PlayerPrefs.SetString("LastHistfun_Data", data.ToString());
        // WIn_History_List must hold at least as many cards as the reply has entries, because the
        // index is not checked.
        for (int i = data.GetField("last_win_cards").Count; i > 0; i--)
        {
            // For example, an entry that trims to "3|2" gives card name 3 and X value 2.
            DataCard = data.GetField("last_win_cards")[i-1].ToString().Trim(Casino_Config.Inst.trim_char_arry);
            var cardValue = DataCard.Split('|');
            var cardName = cardValue[0];
            var XValue = cardValue[1];
            WIn_History_List[i - 1].GetComponent<Fun_HistCard>().TxtCard_No.text = cardName;
           
            // Outside the scene FunTarget_Three, an X value of 0 hides the badge and any other
            // value loads the sprite "XValues/<value>" from Resources. In that scene the sprite is
            // loaded for every value, including 0.
            if (SceneManager.GetActiveScene().name != "FunTarget_Three")
            {
                if (int.Parse(XValue) != 0)
                {
                    WIn_History_List[i - 1].GetComponent<Fun_HistCard>().OPEN_X_IMAGE(
                        Resources.Load<Sprite>("XValues/" + XValue));
                }
                else
                {
                    WIn_History_List[i - 1].GetComponent<Fun_HistCard>().HIDE_X_IMAGE();
                }
            }

            else
            {
                WIn_History_List[i - 1].GetComponent<Fun_HistCard>().OPEN_X_IMAGE(
                    Resources.Load<Sprite>("XValues/" + XValue));
            }
        }
    }
}
