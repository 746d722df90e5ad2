/*
 * Watches the claim-ticket input: Space focuses it, text is upper-cased on edit, and exactly 10
 * characters triggers Sorat_Manager's claim and then clears the field.
 */
using UnityEngine;
using UnityEngine.UI;

public class Sorat_ScenTicket : MonoBehaviour
{
    public static Sorat_ScenTicket Inst;
    public InputField Input_Claim_Ticket;
    public GameObject btn;
    void Start()
    {
        Inst = this;
        Input_Claim_Ticket.transform.localScale = Vector3.one;
        btn.transform.localScale = Vector3.one;
    }
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            Input_Claim_Ticket.Select();
        }
        // Clearing after the call stops the same text from triggering the claim again on the next
        // frame.
        if (Input_Claim_Ticket.text.Length == 10)
        {
            Sorat_Manager.Inst.BTN_CLAIM();
            Input_Claim_Ticket.text = "";
        }
    }

    public void ON_EDIT_INPUT_ID()
    {
        Input_Claim_Ticket.text = Input_Claim_Ticket.text.ToUpper();
    }
}
