/*
 * Drives one card in the last-win strip. Start caches child 0 as the X overlay and child 1 as the
 * time text. OPEN_X_IMAGE sets the overlay sprite and shows it; HIDE_X_IMAGE hides it by scaling
 * child 0 to zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class Sorat_HistCard : MonoBehaviour
{
    public static Sorat_HistCard Inst;
    public string MyCardName;
    public Image MyCard_Image;
    [SerializeField] private Image MyXImage;
    public Image MyBG;
    public Text Txt_Hist_Time;

    void Start()
    {
        Inst = this;
        MyBG = transform.GetComponent<Image>();
        // MyBG and MyCard_Image both point to the same Image on this object.
        MyCard_Image = transform.GetComponent<Image>();
        MyXImage = transform.GetChild(0).GetComponent<Image>();
        Txt_Hist_Time = transform.GetChild(1).GetComponent<Text>();
    }
    public void OPEN_X_IMAGE(Sprite sprite_IMG)
    {
        transform.GetChild(0).localScale = Vector3.one;
        MyXImage.sprite = sprite_IMG;
    }
    public void HIDE_X_IMAGE()
    {
        transform.GetChild(0).localScale = Vector3.zero;
    }
}
