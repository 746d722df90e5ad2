// Stand-in for the SmartDLL printer library (SmartDLL.SmartPrinter) that Sorat_Printing_Manager
// prints its tickets with: one page on the default printer holding the logo, the ticket text and
// the barcode image, printed through System.Drawing.Printing.
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;

namespace SmartDLL
{
    public class SmartPrinter
    {
        /// <summary>
        /// Prints one page: the logo (logoWidth wide, aspect kept), then the text (in a block at
        /// least textHeight tall, monospaced, fontSize points), then the barcode (barcodeHeight
        /// tall, aspect kept). Sizes are in printer page units (1/100 inch). A logo or barcode
        /// file that does not exist is left out. Windows paths with '\' are accepted.
        /// </summary>
        public void PrintDocument(string text, string logoPath, int logoWidth, string barcodePath,
                                  int textHeight, int barcodeHeight, int fontSize)
        {
            Image logo = LoadImage(logoPath);
            Image barcode = LoadImage(barcodePath);
            try
            {
                using (var font = new Font(FontFamily.GenericMonospace, fontSize > 0 ? fontSize : 8, FontStyle.Regular, GraphicsUnit.Point))
                using (var doc = new System.Drawing.Printing.PrintDocument())
                {
                    doc.DocumentName = "Ticket";
                    doc.PrintPage += (sender, e) =>
                    {
                        // Layout is in page units (1/100 inch) and drawn in points: under Mono,
                        // text drawn with the default Display unit lands 100/72 too far and too
                        // big next to the images, while in points text and images agree.
                        Graphics g = e.Graphics;
                        g.PageUnit = GraphicsUnit.Point;
                        const float pt = 0.72f;   // points per 1/100 inch
                        Rectangle area = e.MarginBounds;
                        float x = area.Left, y = area.Top;

                        if (logo != null)
                        {
                            float w = Math.Min(logoWidth > 0 ? logoWidth : logo.Width, area.Width);
                            float h = w * logo.Height / logo.Width;
                            g.DrawImage(logo, x * pt, y * pt, w * pt, h * pt);
                            y += h + 5;
                        }

                        // Drawn at a point: libgdiplus printed nothing when given a layout box.
                        string body = text ?? "";
                        g.DrawString(body, font, Brushes.Black, x * pt, y * pt);
                        y += Math.Max(textHeight, g.MeasureString(body, font).Height / pt) + 5;

                        if (barcode != null)
                        {
                            float h = barcodeHeight > 0 ? barcodeHeight : barcode.Height;
                            float w = Math.Min(h * barcode.Width / barcode.Height, area.Width);
                            g.DrawImage(barcode, x * pt, y * pt, w * pt, h * pt);
                        }
                        e.HasMorePages = false;
                    };
                    doc.Print();
                }
            }
            finally
            {
                logo?.Dispose();
                barcode?.Dispose();
            }
        }

        /// <summary>
        /// Loads an image fully into memory (so the file is not kept locked), or null when there is
        /// no such file. Image.FromFile does not follow MONO_IOMAP, so '\' is turned into '/'.
        /// </summary>
        static Image LoadImage(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            string file = File.Exists(path) ? path : path.Replace('\\', '/');
            if (!File.Exists(file)) return null;
            try
            {
                using (var stream = new MemoryStream(File.ReadAllBytes(file)))
                using (var image = Image.FromStream(stream))
                    return new Bitmap(image);
            }
            catch (Exception)
            {
                return null;   // not an image: print without it
            }
        }
    }
}
