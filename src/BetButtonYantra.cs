/*
 * Keeps the stake on one bet number in step with the player's chips. The input field holds a count
 * of units, and Amount holds the chips staked, which is that count times 11. Each change is
 * checked against Amount. In the old UI a change is a typed edit; in the new UI it is a button
 * press that adds the chosen chip value. A rise is charged to the user's TotalChips and added to
 * the game's TotalBetAmount, and a fall is refunded and subtracted. Once betting is closed, any
 * edit is put back to the stored stake.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BetButtonYantra : MonoBehaviour
{
    [Header("---------------Button Click-----------------------")]
    [SerializeField] internal TMP_InputField BetPosition;
    [SerializeField] internal Button BetButton;
    public float Amount;
    public int Index;
    [Header("Moveing Using Keyborad")]
    public bool isSelect;
    // Start is called before the first frame update
    void Start()
    {
        // In the old UI every typed change runs BetAddclick, and select events drive keyboard
        // navigation. In the new UI only the button adds stakes, so setting the text does not come
        // back here.
        if (YantraGM.Instance.isNewUiYantra == false)
        {
            BetPosition.onSelect.AddListener(a => Select());
            BetPosition.onDeselect.AddListener(a => DeSelect());
            BetPosition.onValueChanged.AddListener(BetAddclick);
        }
        else
        {
            BetButton.onClick.AddListener(() => BetAddclick(""));
        }
    }


    public void BetAddclick(string data)
    {
        if(YantraGM.Instance.isNewUiYantra)
        {
            // Each press adds CurrentBet to the count. For example, "3" with CurrentBet 2 becomes
            // "5", which the steps below then charge.
            if (BetPosition.text == "")
            {
                BetPosition.text = BetSystemYantra.Instance.CurrentBet.ToString();
            }
            else
            {
                BetPosition.text = (float.Parse(BetPosition.text) + BetSystemYantra.Instance.CurrentBet).ToString();
            }
        }
        if (YantraGM.Instance.BetTimeClose)
        {
            if (Amount != 0)
            {
                // Restores the count from the stake: an Amount of 33 shows "3".
                BetPosition.text = (Amount / 11).ToString();
            }
            else
            {
                BetPosition.text = "";
            }
            return;
        }

        // A typed zero empties the field. In the old UI that fires onValueChanged again, and the
        // empty-text branch then refunds the stake.
        if (BetPosition.text != "" && float.Parse(BetPosition.text) == 0)
        {
            BetPosition.text = "";
        }
        else if (BetPosition.text != "" && (Amount <= int.Parse(BetPosition.text) * 11))
        {
            var amount = (int.Parse(BetPosition.text) * 11) - Amount;
            // If the player cannot cover the difference, an error is shown and the field goes back
            // to its previous count, with nothing charged.
            if (amount > GS.Inst._userData.TotalChips)
            {
                YantraGM.Instance.CreditError.text = "Not Enough Credit Points !!";
                YantraGM.Instance.CreditError.gameObject.SetActive(true);
                BetPosition.text = (Amount / 11).ToString();
                return;
            }

            GS.Inst._userData.TotalChips = GS.Inst._userData.TotalChips - amount;
            YantraGM.Instance.SetCraditText(GS.Inst._userData.TotalChips.ToString());
            // Totals and Amount only change when the new total is above zero. An unchanged count
            // charges 0 here.
            if ((int.Parse(BetPosition.text) * 11) > 0)
            {
                YantraGM.Instance.BetAddInTable = true;
                YantraGM.Instance.TotalBetAmount = YantraGM.Instance.TotalBetAmount + amount;
                YantraGM.Instance.TextUpdate();
                Amount = int.Parse(BetPosition.text) * 11;
            }
        }
        else
        {
            if (BetPosition.text != "" && (int.Parse(BetPosition.text) * 11) > 0)
            {
                // Lowering the stake refunds the difference. For example, Amount 55 and field "2"
                // refund 33 and leave Amount at 22.
                var amount = Amount - (int.Parse(BetPosition.text) * 11);
                Amount -= amount;
                GS.Inst._userData.TotalChips = GS.Inst._userData.TotalChips + amount;
                YantraGM.Instance.SetCraditText(GS.Inst._userData.TotalChips.ToString());
                YantraGM.Instance.BetAddInTable = true;
                YantraGM.Instance.TotalBetAmount = YantraGM.Instance.TotalBetAmount - amount;
                YantraGM.Instance.TextUpdate();
            }
            else if (BetPosition.text == "")
            {
                // An emptied field refunds the whole stake and sets Amount to 0.
                var amount = Amount;
                Amount -= amount;
                GS.Inst._userData.TotalChips = GS.Inst._userData.TotalChips + amount;
                YantraGM.Instance.SetCraditText(GS.Inst._userData.TotalChips.ToString());
                YantraGM.Instance.BetAddInTable = true;
                YantraGM.Instance.TotalBetAmount = YantraGM.Instance.TotalBetAmount - amount;
                YantraGM.Instance.TextUpdate();
            }
        }
    }
    
    /// <summary>
    /// Refunds the whole stake, with chips truncated to int, and clears the field. BetAddInTable is
    /// cleared only when the table total reaches zero.
    /// </summary>
    public void BetRemoveclick()
    {
        GS.Inst._userData.TotalChips = GS.Inst._userData.TotalChips + (int)Amount;
        YantraGM.Instance.SetCraditText(GS.Inst._userData.TotalChips.ToString());
        YantraGM.Instance.TotalBetAmount = YantraGM.Instance.TotalBetAmount - Amount;
        Amount = 0;
        YantraGM.Instance.TextUpdate();
        BetPosition.text = "";
        if(YantraGM.Instance.TotalBetAmount == 0)
        {
            YantraGM.Instance.BetAddInTable = false;
        }
    }

    void Select()
    {
        isSelect = true;
    }
    void DeSelect()
    {
        isSelect = false;
    }
}
