/*
 * Represents one history card slot. Start takes the background Image, the Text on child 0 and the
 * Image on child 1. The child-1 badge is shown or hidden by scaling it between one and zero, with
 * its sprite swapped when it is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fun_HistCard : MonoBehaviour
{
    public static Fun_HistCard Inst;
    public string MyCardName;
    public Text TxtCard_No;
    [SerializeField] private Image MyXImage;
    public Image MyBG;
    void Start()
    {
        Inst = this;
        MyBG = transform.GetComponent<Image>();
        TxtCard_No = transform.GetChild(0).GetComponent<Text>();
        MyXImage= transform.GetChild(1).GetComponent<Image>();
    }

    public void OPEN_X_IMAGE(Sprite sprite_IMG)
    {
        transform.GetChild(1).localScale = Vector3.one;
        MyXImage.sprite = sprite_IMG;
    }

    public void HIDE_X_IMAGE()
    {
        transform.GetChild(1).localScale = Vector3.zero;
    }
}
