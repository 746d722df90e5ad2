/*
 * Each bet chip button publishes its own GameObject name through Fun_EventSystem when clicked, and
 * every enabled chip listens to that same event. The chip whose name matches enlarges to 1.2 and
 * writes its amount into Fun_Manager, while the others shrink back to scale one. The chip named
 * "1" starts selected. Hovering grows a chip, and leaving shrinks it again unless it is the
 * selected one.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Fun_Bet_Selection : MonoBehaviour, IPointerEnterHandler , IPointerExitHandler
{
    /// <summary>
    /// Overwritten by each chip's Start, so it refers to whichever chip started last.
    /// </summary>
    public static Fun_Bet_Selection Inst;
    public string MyBetSelected;    
    public bool Selected;
    /// <summary>
    /// Set in the Inspector and copied into Fun_Manager.Inst.Selected_Bet_Amount whenever this chip
    /// becomes selected.
    /// </summary>
    [SerializeField]private int MyValue;
    // Start is called before the first frame update
    void Start()
    {
        Inst = this;
        GetComponent<Button>().onClick.AddListener(ON_Box_Click);
        // The GameObject name is the identity key that IM_SELECTED compares against.
        MyBetSelected = this.gameObject.name;
        // Default selection at startup, done without the sound effect that IM_SELECTED plays.
        if (MyBetSelected.Equals("1"))
        {
            Selected = true;
            Fun_Manager.Inst.Selected_Bet_Amount = MyValue;            
            transform.localScale = new Vector3(1.2f, 1.2f, 1);
        }
    }

   public void ON_Box_Click()
    {
        Fun_EventSystem.SelectedBET_Card(MyBetSelected);
    }

    private void OnEnable()
    {
        // Subscribing on enable and unsubscribing on disable keeps inactive chips from reacting to
        // the static event.
        Fun_EventSystem.BetSelect_Card += IM_SELECTED;
    }
    private void OnDisable()
    {
        Fun_EventSystem.BetSelect_Card -= IM_SELECTED;
    }
    public void IM_SELECTED(string name)
    {
        if (name.Equals(MyBetSelected))
        {
            Lucky12_SoundManager.Inst.PlaySFX(0);
            Selected = true;
            Fun_Manager.Inst.Selected_Bet_Amount = MyValue;            
            transform.localScale = new Vector3(1.2f, 1.2f, 1);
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
        iTween.ScaleTo(gameObject, iTween.Hash("x", 1.2f, "y", 1.2f, "z", 1      , "time", .2f, "easetype", iTween.EaseType.easeOutExpo));
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        // Keeps the selected chip at its enlarged 1.2 scale after the pointer leaves.
        if (!Selected)
        {
            iTween.ScaleTo(gameObject, iTween.Hash("x", 1, "y", 1, "z", 1, "time", 1f, "easetype", iTween.EaseType.easeOutExpo));
        }
    }
}
