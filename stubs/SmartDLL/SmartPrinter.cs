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
                        Graphics g = e.Graphics;
                        // Laid out in points: on a printer page libgdiplus places text in points
                        // whatever the page unit (images follow the unit), so in 1/100 inch the
                        // text would be cut off and run over the barcode.
                        g.PageUnit = GraphicsUnit.Point;
                        const float pt = 0.72f;
                        Rectangle m = e.MarginBounds;
                        var area = new RectangleF(m.X * pt, m.Y * pt, m.Width * pt, m.Height * pt);
                        float y = area.Top;

                        if (logo != null)
                        {
                            float w = Math.Min((logoWidth > 0 ? logoWidth : logo.Width) * pt, area.Width);
                            float h = w * logo.Height / logo.Width;
                            g.DrawImage(logo, area.Left, y, w, h);
                            y += h + 5 * pt;
                        }

                        string body = text ?? "";
                        SizeF size = g.MeasureString(body, font, (int)area.Width);
                        g.DrawString(body, font, Brushes.Black, new RectangleF(area.Left, y, area.Width, size.Height + font.GetHeight(g)));
                        y += Math.Max(textHeight * pt, size.Height) + 5 * pt;

                        if (barcode != null)
                        {
                            float h = (barcodeHeight > 0 ? barcodeHeight : barcode.Height) * pt;
                            float w = Math.Min(h * barcode.Width / barcode.Height, area.Width);
                            g.DrawImage(barcode, area.Left, y, w, h);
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
