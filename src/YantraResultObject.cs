/*
 * Fills one result entry with a date, a yantra sprite and a localized name. ResultIndex picks the
 * layout: 0 uses yantraList at the parsed number, 2 the jackpot sprite, and 3 the double sprite
 * with an "a-b" number pair. Any other index sets only the date. isNewUi chooses which date field
 * receives the text. Names come from changeLanguage, which maps digits 0–9 to keys for
 * HomeHendler.getLanguageValues and sets NameTxt's font for the current language on every call.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public partial class YantraResultObject : MonoBehaviour
{
    [SerializeField] private List<Sprite> yantraList;
    [SerializeField] private List<string> yantraNameList;
    [SerializeField] private Sprite doubleDhamakaSprite;
    [SerializeField] private Sprite JackportSprites;
    [SerializeField] private TMP_Text dateTxt;
    [SerializeField] private Text NameTxt;
    [SerializeField] private Text dateUiTxt;
    [SerializeField] private Image yantraImage;


    public Font fontMarathi, fontGujarati;
    public bool isNewUi;
    internal void SetResultData(string ResultNumber, int ResultIndex, string Date)
    {
        if (isNewUi)
        { dateUiTxt.text = Date; }
        else
        {
            dateTxt.text = Date;
        }
            
        if (ResultIndex == 0)
        {
            // ResultNumber must parse as an int and be a valid index into yantraList, or an
            // exception is thrown. Example: "4" shows yantraList[4] and the value for "Planet".
            int ind = int.Parse(ResultNumber);
            yantraImage.sprite = yantraList[ind];
            NameTxt.text = changeLanguage(ind);
        }
        else if (ResultIndex == 2)
        {
            int ind = int.Parse(ResultNumber);
            yantraImage.sprite = JackportSprites;
            NameTxt.text = changeLanguage(ind);
        }
        else if (ResultIndex == 3)
        {
            // Example: "3-7" gives no1 3 and no2 7, so the name is the values for "Vastu" and
            // "Tara" joined by a comma.
            string[] strArr = ResultNumber.Split('-');
            int no1= int.Parse (strArr[0]);
            int no2= int.Parse (strArr[1]);
            yantraImage.sprite = doubleDhamakaSprite;
            NameTxt.text = changeLanguage(no1) + "," + changeLanguage(no2);
        }
    }

    string changeLanguage(int result)
    {
        changeFont();
        switch (result)
        {
            case 0:
                return HomeHendler.getLanguageValues("Shree");
            case 1:
                return HomeHendler.getLanguageValues("Vasikarn");
            case 2:
                return HomeHendler.getLanguageValues("Sudarshan");
            case 3:
                return HomeHendler.getLanguageValues("Vastu");
            case 4:
                return HomeHendler.getLanguageValues("Planet");
            case 5:
                return HomeHendler.getLanguageValues("Love");
            case 6:
                return HomeHendler.getLanguageValues("Tara");
            case 7:
                return HomeHendler.getLanguageValues("Grah");
            case 8:
                return HomeHendler.getLanguageValues("Matsya");
            case 9:
                return HomeHendler.getLanguageValues("Meditation");
            // Numbers outside 0–9 give an empty name.
            default:
                return "";
        }
    }

    /// <summary>
    /// Hindi and Marathi both use fontMarathi and Gujarati uses fontGujarati. The size depends on
    /// YantraGM.Instance.isNewUiYantra: 45 or 23 for fontMarathi, 30 or 5 for fontGujarati. Any
    /// other language leaves the font unchanged.
    /// </summary>
    void changeFont()
    {
        if (GlobalData.strCurrLanguage == "Hindi" || GlobalData.strCurrLanguage == "Marathi")
        {
            if (YantraGM.Instance.isNewUiYantra)
                fontChangeWithMaterial(ref NameTxt, ref fontMarathi, 45, false, 0f);
            else
                fontChangeWithMaterial(ref NameTxt, ref fontMarathi, 23, false, 0f);
        }
        else if (GlobalData.strCurrLanguage == "Gujarati")
        {
            if (YantraGM.Instance.isNewUiYantra)
                fontChangeWithMaterial(ref NameTxt, ref fontGujarati, 30, false, 0f);
            else
                fontChangeWithMaterial(ref NameTxt, ref fontGujarati, 5, false, 0f);
        }
    }
}
