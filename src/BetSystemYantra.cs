/*
 * Stores the chip value used by new-UI bet buttons, highlights the chosen chip and resets all
 * number buttons. In the old UI it also moves focus between the ten bet fields with Tab and the
 * arrow keys. The fields form two rows: indices 0–4 on top and 5–9 below. Each frame the focused
 * field is found from the buttons' isSelect flags, and 100 means none is focused. Instance is
 * assigned in Start, so other scripts can only use it after that.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class BetSystemYantra : MonoBehaviour
{
    public static BetSystemYantra Instance;
    public BetButtonYantra[] numberButtons;
    [SerializeField] internal float CurrentBet;
    [SerializeField] internal List<Animator> betAnimation;
    [SerializeField] internal List<GameObject> betCloneAnimation;
    [SerializeField] internal List<GameObject> betCloneAnimation2;
    public void SelectBet(float betAmount)
    {
        CurrentBet = betAmount;
    }

    /// <summary>
    /// Only the chip at index runs its animator and shows its betCloneAnimation2 object; every
    /// other chip shows its static clone instead. All three lists need at least betAnimation.Count
    /// entries.
    /// </summary>
    public void SetActiveAnimation(int index)
    {
        for (int i = 0; i < betAnimation.Count; i++)
        {
            if (index != i)
            {
                betCloneAnimation2[i].SetActive(false);
                betAnimation[i].enabled = false;
                betCloneAnimation[i].SetActive(true);
            }
            else
            {
                betCloneAnimation2[i].SetActive(true);
                betAnimation[i].enabled = true;
                betCloneAnimation[i].SetActive(false);
            }
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        Instance = this;
    }
    /// <summary>
    /// 100 is the "no field focused" value. It is written on every frame by
    /// FindAnyInputfieidActive.
    /// </summary>
    public int SelcetIndex = 100;
    /// <summary>
    /// When isBetCancle is true, each button's stake is refunded (truncated to int) before it is
    /// zeroed. Otherwise stakes are dropped with no refund. TotalBetAmount is not changed here.
    /// </summary>
    public void BetReset(bool isBetCancle)
    {
        Debug.Log("BetReset :: " + numberButtons.Length);
        Debug.Log("BetReset :: " + isBetCancle);
        for (int i = 0; i < numberButtons.Length; i++)
        {
            if(isBetCancle)
            {
                GS.Inst._userData.TotalChips = GS.Inst._userData.TotalChips + (int)numberButtons[i].Amount;
                YantraGM.Instance.SetCraditText(GS.Inst._userData.TotalChips.ToString());
            }
            numberButtons[i].Amount = 0f;
            numberButtons[i].BetPosition.text = "";
        }
    }

    private void Update()
    {
        if ( YantraGM.Instance.isNewUiYantra == false)
        {
            HandleUseingKeyBorad();
        }
    }

    void HandleUseingKeyBorad()
    {
        if (FindAnyInputfieidActive() && SelcetIndex != 100)
        {
            // Tab and Right both wrap 9 to 0, and Left wraps 0 to 9.
            if (Input.GetKeyUp(KeyCode.Tab))
            {
                if (SelcetIndex == 9)
                {
                    numberButtons[0].BetPosition.Select();
                }
                else
                {
                    numberButtons[SelcetIndex + 1].BetPosition.Select();
                }
            }
            // Up and Down move between the rows: index 7 goes up to 2, and index 3 goes down to 8.
            if (Input.GetKeyUp(KeyCode.UpArrow) && SelcetIndex > 4)
            {
                numberButtons[SelcetIndex - 5].BetPosition.Select();
            }
            if (Input.GetKeyUp(KeyCode.DownArrow) && SelcetIndex < 5)
            {
                numberButtons[SelcetIndex + 5].BetPosition.Select();
            }
            if (Input.GetKeyUp(KeyCode.LeftArrow))
            {
                if (SelcetIndex == 0)
                {
                    numberButtons[9].BetPosition.Select();
                }
                else
                {
                    numberButtons[SelcetIndex - 1].BetPosition.Select();
                }
            }
            if (Input.GetKeyUp(KeyCode.RightArrow))
            {
                if (SelcetIndex == 9)
                {
                    numberButtons[0].BetPosition.Select();
                }
                else
                {
                    numberButtons[SelcetIndex + 1].BetPosition.Select();
                }
            }
        }
    }

    /// <summary>
    /// Returns true for the first focused button and stores its Index, which must match its
    /// position in numberButtons, into SelcetIndex for the key handling above.
    /// </summary>
    bool FindAnyInputfieidActive()
    {

        foreach (var item in numberButtons)
        {
            if (item.isSelect)
            {
                SelcetIndex = item.Index;
                return true;
            }
        }

        SelcetIndex = 100;
        return false;
    }


}
