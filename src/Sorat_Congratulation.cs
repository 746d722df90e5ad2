/*
 * Shows a won amount: OPEN_CONGRATS sets the text, OPEN_CONGO opens the panel one second later,
 * and CLOSE_CONGRATS clears and closes it three seconds after that. Invoke finds these methods by
 * name string, so renaming them stops the sequence.
 */
using UnityEngine;
using UnityEngine.UI;
public class Sorat_Congratulation : MonoBehaviour {

    public static Sorat_Congratulation Inst;
    #region Variable
    [SerializeField]Text TXT_WON_AMOUNT;
    #endregion

    // Use this for initialization
    private void Start()
    {
        Inst = this;
    }

    public void OPEN_CONGRATS(string amount)
    {
        TXT_WON_AMOUNT.text = amount;
        Invoke("OPEN_CONGO", 1f);
    }

    private void OPEN_CONGO()
    {
        GS.Inst.iTwin_Open(this.gameObject);
        Invoke("CLOSE_CONGRATS", 3f);
    }

    public void CLOSE_CONGRATS()
    {
        TXT_WON_AMOUNT.text = "";
        GS.Inst.iTwin_Close(this.gameObject, 0.3f);


    }
    
}
