using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The message popup: a title and a text, closed by its button.
/// </summary>
public class CommenMSG : MonoBehaviour
{
    public static CommenMSG Inst;

    [SerializeField] private GameObject MSG_Popup;
    [SerializeField] private Text Txt_Title;
    [SerializeField] private Text Txt_Message;

    private void Awake()
    {
        Inst = this;
    }

    public void MSG(string title, string message)
    {
        Txt_Title.text = title;
        Txt_Message.text = message;
        GS.Inst.iTwin_Open(MSG_Popup);
    }

    public void BTN_Close_MSG()
    {
        GS.Inst.iTwin_Close(MSG_Popup, .3f);
    }
}
