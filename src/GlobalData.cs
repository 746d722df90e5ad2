/*
 * Static shared fields: an XML flag and text, a string-to-string dictionary, and a language
 * defaulting to English.
 */
using System.Collections.Generic;

public class GlobalData
{
    public static bool isXmlDataRead = true;
    public static string mStrXmlData = "";
    public static Dictionary<string, string> langDictionary = new Dictionary<string, string>();
    public static string strCurrLanguage = "English";
}
