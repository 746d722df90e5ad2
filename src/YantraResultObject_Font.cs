using UnityEngine;
using UnityEngine.UI;

public partial class YantraResultObject
{
    /// <summary>
    /// The text takes the font, its material and the size. Every caller passes false and 0 for the
    /// last two.
    /// </summary>
    void fontChangeWithMaterial(ref Text textMesh, ref Font font, int fontSize, bool isMaterial, float spacing)
    {
        textMesh.font = font;
        textMesh.material = font.material;
        textMesh.fontSize = fontSize;
    }
}
