// Stand-in for the OnBarcode barcode SDK (OnBarcode.Barcode.Linear) that the ticket printers
// use to get a Code 128 barcode image as PNG bytes. Bars come from ZXing.Net's Code 128 encoder;
// the image is drawn with System.Drawing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using ZXing;
using ZXing.OneD;

namespace OnBarcode.Barcode
{
    public enum BarcodeType { CODE128, CODE128B }

    public enum UnitOfMeasure { PIXEL }

    public enum Rotate { Rotate0 }

    /// <summary>A linear (1D) barcode. Sizes are in UOM units (pixels).</summary>
    public class Linear
    {
        public BarcodeType Type { get; set; } = BarcodeType.CODE128;
        public string Data { get; set; } = "";
        /// <summary>Draw Data as text under the bars.</summary>
        public bool ShowText { get; set; } = true;
        /// <summary>Wide/narrow bar ratio; Code 128 has no wide bars, so it is only kept.</summary>
        public float N { get; set; } = 2f;
        public UnitOfMeasure UOM { get; set; } = UnitOfMeasure.PIXEL;
        /// <summary>Width of the narrowest bar (one module).</summary>
        public float X { get; set; } = 1f;
        /// <summary>Height of the bars.</summary>
        public float Y { get; set; } = 60f;
        public float LeftMargin { get; set; }
        public float RightMargin { get; set; }
        public float TopMargin { get; set; }
        public float BottomMargin { get; set; }
        /// <summary>Dots per inch stored in the image.</summary>
        public int Resolution { get; set; } = 72;
        public Rotate Rotate { get; set; } = Rotate.Rotate0;

        /// <summary>Renders the barcode and returns it as PNG file bytes.</summary>
        public byte[] drawBarcodeAsBytes()
        {
            var hints = new Dictionary<EncodeHintType, object>();
            if (Type == BarcodeType.CODE128B)
                hints[EncodeHintType.CODE128_FORCE_CODESET_B] = true;
            bool[] modules = new Code128Writer().encode(Data ?? "", hints);

            int module = Math.Max(1, (int)Math.Round(X));
            int barHeight = Math.Max(1, (int)Math.Round(Y));
            int left = Px(LeftMargin), right = Px(RightMargin), top = Px(TopMargin), bottom = Px(BottomMargin);
            int barsWidth = modules.Length * module;

            using (var font = new Font(FontFamily.GenericSansSerif, Math.Max(8, module * 11), GraphicsUnit.Pixel))
            {
                int textHeight = ShowText ? font.Height + 2 : 0;
                int width = left + barsWidth + right;
                int height = top + barHeight + textHeight + bottom;

                using (var bmp = new Bitmap(width, height, PixelFormat.Format32bppArgb))
                {
                    if (Resolution > 0) bmp.SetResolution(Resolution, Resolution);
                    using (Graphics g = Graphics.FromImage(bmp))
                    {
                        g.Clear(Color.White);
                        for (int i = 0; i < modules.Length; i++)
                            if (modules[i])
                                g.FillRectangle(Brushes.Black, left + i * module, top, module, barHeight);
                        if (ShowText)
                        {
                            var centred = new StringFormat { Alignment = StringAlignment.Center };
                            var box = new RectangleF(left, top + barHeight + 1, barsWidth, textHeight);
                            g.DrawString(Data ?? "", font, Brushes.Black, box, centred);
                        }
                    }
                    using (var png = new MemoryStream())
                    {
                        bmp.Save(png, ImageFormat.Png);
                        return png.ToArray();
                    }
                }
            }
        }

        static int Px(float v) => Math.Max(0, (int)Math.Round(v));
    }
}
