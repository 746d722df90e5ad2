/*
 * Each bet chip button sets the shared Sorat_Manager.Inst.Selected_Bet_Amount to its MyValue. A
 * click broadcasts the chip's object name through Sorat_EventSystem.SelectedBET_Card. Every
 * enabled chip receives it in IM_SELECTED: the matching chip scales to 1.2 and records its value,
 * while the others return to scale one. The chip named "1" starts out selected. Hovering grows a
 * chip with iTween, and leaving shrinks it only when it is not selected.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class Sorat_Betselection : MonoBehaviour,IPointerEnterHandler ,IPointerExitHandler

{

    #region Variable
   [SerializeField] private int MyValue;
    public string MyBetSelected;
    public bool Selected;
    public static Sorat_Betselection Inst;
    #endregion

    // Use this for initialization
    private void Start()
    {

        Inst = this;
        GetComponent<Button>().onClick.AddListener(ON_Box_Click);
        MyBetSelected = this.name;
        if (MyBetSelected.Equals("1"))
        {
            Selected = true;
            Sorat_Manager.Inst.Selected_Bet_Amount = MyValue;
            transform.localScale = new Vector3(1.2f, 1.2f, 1f);
        }
    }


    public void ON_Box_Click()
    {
        Sorat_EventSystem.SelectedBET_Card(MyBetSelected);
    }

    /// <summary>
    /// The handler is subscribed only while the chip is enabled, so disabled chips ignore
    /// selections.
    /// </summary>
    private void OnEnable()
    {
        Sorat_EventSystem.BetSelect_Card += IM_SELECTED;
    }

    private void OnDisable()
    {
        Sorat_EventSystem.BetSelect_Card -= IM_SELECTED;
    }

    public void IM_SELECTED(string name)
    {
        if (name.Equals(MyBetSelected))
        {
            Lucky12_SoundManager.Inst.PlaySFX(0);
            Selected = true;
            Sorat_Manager.Inst.Selected_Bet_Amount = MyValue;
            transform.localScale = new Vector3(1.2f, 1.2f, 1f);
        }
        else
        {
            Selected = false;
            transform.localScale = Vector3.one;

        }

    }
    public void IM_NOT_SELECTED(string action)
    {
        Selected = false;
        transform.localScale = Vector3.one;

    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        iTween.ScaleTo(gameObject, iTween.Hash("x", 1.2f, "y", 1.2f, "z", 1, "time", 0.2f, "easetype", iTween.EaseType.easeOutExpo));

    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (!Selected)
        {
            iTween.ScaleTo(gameObject, iTween.Hash("x", 1, "y", 1, "z", 1, "time", 1f, "easetype", iTween.EaseType.easeOutExpo));
        }

    }
}
