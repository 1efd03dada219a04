/*
 * Extension methods that carry System.Drawing values and image files into SharpDX. Images are
 * decoded through WIC into Direct2D bitmaps, font settings become DirectWrite formats, and
 * colours, rectangles and points become raw interop structs. fromFile and fromSystemBitmap both
 * end in MS2Bitmap, which does the decoding.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using SharpDX.Direct2D1;
using SharpDX.WIC;

namespace BaseLib
{
    public static class SharpDX2DHelper
    {
        /// <summary>
        /// Disposes ms along with the WIC objects, so the caller's stream cannot be reused. Only
        /// the first frame is decoded, and it is converted to 32-bit premultiplied RGBA before the
        /// Direct2D bitmap is created from it.
        /// </summary>
        public static SharpDX.Direct2D1.Bitmap MS2Bitmap(this SharpDX.Direct2D1.RenderTarget rt,MemoryStream ms)
        {
            using (var factory = new SharpDX.WIC.ImagingFactory())
            using (ms)
            using (var decoder = new SharpDX.WIC.BitmapDecoder(factory, ms, SharpDX.WIC.DecodeOptions.CacheOnDemand))
            using (var frame = decoder.GetFrame(0))
            using (var converter = new SharpDX.WIC.FormatConverter(factory))
            {
                converter.Initialize(
                    frame,
                    SharpDX.WIC.PixelFormat.Format32bppPRGBA);
                return SharpDX.Direct2D1.Bitmap.FromWicBitmap(rt,
                    converter);
            }
        }

        public static SharpDX.Direct2D1.Bitmap fromFile(this SharpDX.Direct2D1.RenderTarget rt, string filepath)
        {
            // Reads the whole file into memory first, so the decoder works on a copy rather than
            // the open file.
            MemoryStream ms = new MemoryStream(File.ReadAllBytes(filepath));
            return MS2Bitmap(rt,ms);
        }

        public static SharpDX.Direct2D1.Bitmap fromSystemBitmap(this SharpDX.Direct2D1.RenderTarget rt,System.Drawing.Bitmap bmp)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // The bitmap is re-encoded as BMP into memory and decoded again through WIC.
                bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
                return MS2Bitmap(rt,ms);
            }
        }

        /// <summary>
        /// Only a weight of exactly FontStyle.Bold gives a bold face; any other value, combined
        /// flags included, stays normal. In fs, Italic maps to italic and Strikeout to oblique, and
        /// every other value to normal.
        /// </summary>
        public static SharpDX.DirectWrite.TextFormat create_text_format(this SharpDX.DirectWrite.Factory factory,
            string font_name, float size, System.Drawing.FontStyle weight = FontStyle.Regular, 
            System.Drawing.FontStyle fs = FontStyle.Regular)
        {
            SharpDX.DirectWrite.FontWeight wdWeight = SharpDX.DirectWrite.FontWeight.Normal;
            if (weight == FontStyle.Bold)
            {
                wdWeight = SharpDX.DirectWrite.FontWeight.Bold;
            }

            SharpDX.DirectWrite.FontStyle wdStyle = SharpDX.DirectWrite.FontStyle.Normal;
            switch (fs)
            {
                case FontStyle.Italic:
                    wdStyle = SharpDX.DirectWrite.FontStyle.Italic;
                    break;
                case FontStyle.Strikeout:
                    wdStyle = SharpDX.DirectWrite.FontStyle.Oblique;
                    break;
            }

            return new SharpDX.DirectWrite.TextFormat(factory,
                font_name, wdWeight, wdStyle, size);
        }

        public static SharpDX.Direct2D1.SolidColorBrush create_brush(this SharpDX.Direct2D1.RenderTarget rt, System.Drawing.Color color)
        {
            return new SharpDX.Direct2D1.SolidColorBrush(rt, ToRawColor4(color));
        }

        /// <summary>
        /// Triangle caps on dashes and line ends, plus miter-or-bevel joins with a miter limit of
        /// 5.
        /// </summary>
        public static SharpDX.Direct2D1.StrokeStyle create_stroke_style(this SharpDX.Direct2D1.Factory factory, SharpDX.Direct2D1.DashStyle style)
        {
            var defaultCapStyle = SharpDX.Direct2D1.CapStyle.Triangle;
            return new SharpDX.Direct2D1.StrokeStyle(
               factory,
               new SharpDX.Direct2D1.StrokeStyleProperties()
               {
                   DashStyle = style,
                   DashCap = defaultCapStyle,
                   StartCap = defaultCapStyle,
                   EndCap = defaultCapStyle,
                   LineJoin = SharpDX.Direct2D1.LineJoin.MiterOrBevel,
                   MiterLimit = 5.0f,
               });

        }

        /// <summary>
        /// Scales each 0-255 channel to 0-1, e.g. 255 to 1.0 and 51 to 0.2.
        /// </summary>
        public static SharpDX.Mathematics.Interop.RawColor4 ToRawColor4(this System.Drawing.Color color)
        {
            return new SharpDX.Mathematics.Interop.RawColor4(color.R / 255.0f, color.G / 255.0f, color.B / 255.0f, color.A / 255.0f);
        }

        /// <summary>
        /// Lays the text out in a 9999 x 9999 box, so wrapping only happens beyond that width, and
        /// returns the layout's measured width and height before disposing the layout.
        /// </summary>
        public static SharpDX.Size2F get_text_size(this SharpDX.DirectWrite.Factory factoryDWrite, 
            SharpDX.DirectWrite.TextFormat textFormat, string text)
        {
            using (var textLayout = new SharpDX.DirectWrite.TextLayout(
                factoryDWrite, text, textFormat, 9999, 9999))
            {
                return new SharpDX.Size2F(textLayout.Metrics.Width,textLayout.Metrics.Height);
            }
        }

       /// <summary>
       /// Converts position and size to edges: (10, 20, 30, 40) becomes left 10, top 20, right 40,
       /// bottom 60.
       /// </summary>
       public static SharpDX.Mathematics.Interop.RawRectangleF toRawRect(this System.Drawing.RectangleF rect) 
       {
           return new SharpDX.Mathematics.Interop.RawRectangleF(rect.Left, rect.Top, rect.Right, rect.Bottom);
       }

       public static SharpDX.Mathematics.Interop.RawVector2 toRawVector(this System.Drawing.Point pt)
       {
           return new SharpDX.Mathematics.Interop.RawVector2(pt.X, pt.Y);
       }
    }
}
