/*
 * Scales the background once at Start to stretch over the canvas, e.g. a 1280x720 canvas against
 * the 1920x1080 default gives about 0.667 on both axes.
 */
using UnityEngine;

public class SWCanvasSizeHandler : MonoBehaviour
{
    [SerializeField] private RectTransform bgObj;
    public RectTransform mainCanvasRect;
    public Vector2 DefaultsizeCanvas = new Vector2(1920, 1080);
    private void Start()
    {
        SetAllObject();
    }
    void SetAllObject()
    {
        float scalex = mainCanvasRect.rect.width / DefaultsizeCanvas.x;
        float scaley = mainCanvasRect.rect.height / DefaultsizeCanvas.y;

        bgObj.localScale = new Vector2(scalex, scaley);
    }
}
