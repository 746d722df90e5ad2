/*
 * Shows a won-amount popup on the shared GS popup background and closes it with a 0.3 second tween
 * two seconds after opening.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fun_Congratulation : MonoBehaviour
{
    public static Fun_Congratulation Inst;
    [SerializeField] private Text TXT_WON_AMOUNT;
    [SerializeField] private Image bg;
    void Start()
    {
        Inst = this;
        bg.sprite = GS.Inst.popupBg;
    }

    public void OPEN_CONGRATS(string amount)
    {
        TXT_WON_AMOUNT.text = amount;
        GS.Inst.iTwin_Open(gameObject);
        // Invoke looks the method up by name, so renaming CLOSE_CONGRATS would stop the popup from
        // closing.
        Invoke("CLOSE_CONGRATS", 2);
    }
    
    private void OPEN_CONGO()
    {
        GS.Inst.iTwin_Open(gameObject);
    }

    public void CLOSE_CONGRATS()
    {
        GS.Inst.iTwin_Close(gameObject, 0.3f);
    }
}
