// Stand-in for ZXing.Net's Unity flavour of ZXing.BarcodeWriter (the one whose Write returns a
// Color32[] pixel block for Texture2D.SetPixels32). The encoding itself is the real ZXing.Net
// (netstandard2.0 zxing.dll); only the Unity pixel renderer is added here.
using ZXing.Common;
using ZXing.Rendering;
using UnityEngine;

namespace ZXing
{
    /// <summary>A barcode writer producing Unity Color32 pixels (width * height of the matrix).</summary>
    public class BarcodeWriter : BarcodeWriter<Color32[]>
    {
        public BarcodeWriter()
        {
            Renderer = new Color32Renderer();
        }
    }

    /// <summary>
    /// Turns a BitMatrix into Color32 pixels: set modules black, the rest white, all opaque.
    /// Rows are laid out as Texture2D.SetPixels32 expects, row 0 being the BOTTOM row of the
    /// image, so matrix row y (counted from the top) goes to pixel row height - 1 - y.
    /// </summary>
    internal class Color32Renderer : IBarcodeRenderer<Color32[]>
    {
        static readonly Color32 Black = new Color32(0, 0, 0, 255);
        static readonly Color32 White = new Color32(255, 255, 255, 255);

        public Color32[] Render(BitMatrix matrix, BarcodeFormat format, string content)
        {
            return Render(matrix, format, content, null);
        }

        public Color32[] Render(BitMatrix matrix, BarcodeFormat format, string content, EncodingOptions options)
        {
            int width = matrix.Width, height = matrix.Height;
            var pixels = new Color32[width * height];
            for (int y = 0; y < height; y++)
            {
                int row = (height - 1 - y) * width;
                for (int x = 0; x < width; x++)
                    pixels[row + x] = matrix[x, y] ? Black : White;
            }
            return pixels;
        }
    }
}
