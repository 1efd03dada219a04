/*
 * Adds bitmap loading, text measuring and drawing helpers on top of SharpDX2D, all working through
 * its _deviceContext and _factoryDWrite fields. D2DController creates one instance, calls init on
 * it, then routes its drawing here with brushes, formats and bitmaps taken from the resource
 * cache.
 */
using SharpDX.Direct2D1;
using System.Drawing;

namespace BaseLib
{
    public class D2DDraw : SharpDX2D
    {

        /// <summary>
        /// Decodes through SharpDX2DHelper.fromFile, so the bitmap is created for the device
        /// context.
        /// </summary>
        public SharpDX.Direct2D1.Bitmap load_bmp(string filepath)
        {
            return _deviceContext.fromFile(filepath);
        }

        /// <summary>
        /// Goes through a BMP-encoded in-memory copy of the System.Drawing bitmap.
        /// </summary>
        public SharpDX.Direct2D1.Bitmap convert_bmp(System.Drawing.Bitmap bmp)
        {
            return _deviceContext.fromSystemBitmap(bmp);
        }

        /// <summary>
        /// Size of the text laid out in a 9999 x 9999 box, per get_text_size.
        /// </summary>
        public SharpDX.Size2F mesure_string(SharpDX.DirectWrite.TextFormat textFormat,string text)
        {
            return _factoryDWrite.get_text_size(textFormat, text);
        }

        /// <summary>
        /// Clears the device context to opaque black.
        /// </summary>
        public override void draw()
        {
            _deviceContext.Clear(System.Drawing.Color.Black.ToRawColor4());
        }

        /// <summary>
        /// Builds and disposes a brush on every call; only the pen's colour is used.
        /// </summary>
        public void draw_line(System.Drawing.Pen pen, System.Drawing.Point p1, System.Drawing.Point p2)
        {
            var pt1 = new SharpDX.Mathematics.Interop.RawVector2(p1.X, p1.Y);
            var pt2 = new SharpDX.Mathematics.Interop.RawVector2(p2.X, p2.Y);
            using( var brush = new SharpDX.Direct2D1.SolidColorBrush(_deviceContext, pen.Color.ToRawColor4()))
            {
                _deviceContext.DrawLine(pt1, pt2, brush);
            }

        }

        /// <summary>
        /// Measures the text first so the layout box is exactly the text's size, anchored at (x,
        /// y).
        /// </summary>
        public void draw_text(string text, float x, float y, SharpDX.DirectWrite.TextFormat textFormat,
            SharpDX.Direct2D1.SolidColorBrush brush)
        {
            var sz = _factoryDWrite.get_text_size(textFormat, text);

            _deviceContext.DrawText(text, textFormat, new SharpDX.Mathematics.Interop.RawRectangleF(x, y, x + sz.Width, y + sz.Height),
                        brush);
        }

        public void draw_text(string text, System.Drawing.RectangleF rect, SharpDX.DirectWrite.TextFormat textFormat,SharpDX.Direct2D1.SolidColorBrush brush)
        {
            _deviceContext.DrawText(
                    text, textFormat,
                    new SharpDX.Mathematics.Interop.RawRectangleF(rect.Left, rect.Top, rect.Right, rect.Bottom),
                    brush);
        }

        /// <summary>
        /// Null bitmaps are ignored. The source covers the whole bitmap, so it is stretched to
        /// rectDest at full opacity with linear filtering.
        /// </summary>
        public void draw_bmp(SharpDX.Direct2D1.Bitmap bmp, System.Drawing.RectangleF rectDest)
        {
            if (bmp == null)
            {
                return;
            }

            var rsrc = new SharpDX.Mathematics.Interop.RawRectangleF(
                 0, 0,bmp.PixelSize.Width,bmp.PixelSize.Height);
            var  rdest = new SharpDX.Mathematics.Interop.RawRectangleF(rectDest.Left, rectDest.Top, rectDest.Right, rectDest.Bottom);
            _deviceContext.DrawBitmap(bmp, rdest, 1,
               SharpDX.Direct2D1.BitmapInterpolationMode.Linear, rsrc);
        }

        /// <summary>
        /// Both rectangles are converted with toRawRect from position and size to edges.
        /// </summary>
        public void draw_bmp(SharpDX.Direct2D1.Bitmap bmp, 
            System.Drawing.RectangleF rectSrc, System.Drawing.RectangleF rectDest)
        {
            if (bmp == null)
            {
                return;
            }

            _deviceContext.DrawBitmap(bmp, rectDest.toRawRect(), 1,
               SharpDX.Direct2D1.BitmapInterpolationMode.Linear, rectSrc.toRawRect());
        }

        public void draw_bmp(SharpDX.Direct2D1.Bitmap bmp, SharpDX.Mathematics.Interop.RawRectangleF rectSrc,
            SharpDX.Mathematics.Interop.RawRectangleF rectDest)
        {
            if (bmp == null)
            {
                return;
            }

            _deviceContext.DrawBitmap(bmp, rectDest, 1,
               SharpDX.Direct2D1.BitmapInterpolationMode.Linear, rectSrc);
        }

        public void fill_rect(System.Drawing.RectangleF rect, SharpDX.Direct2D1.SolidColorBrush brush)
        {
            _deviceContext.FillRectangle(rect.toRawRect(), brush);
        }
    }
}
