/*
 * Renders the UI through Direct2D. Init binds a D2DDraw to the control's window handle and size,
 * and Reset resizes it. The Draw* methods turn System.Drawing colours, fonts, points and
 * rectangles into SharpDX brushes, text formats, stroke styles and bitmaps, then draw on
 * d2dDraw.Device. Most of them get those resources from GetResourceValue, which checks
 * ResourceCache.Manager first and builds and stores a resource on a miss. DrawImageByKey and
 * Marquee use the cache directly under their own keys. Init must run first, because every member
 * except GetRenderTarget uses d2dDraw without a null check.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using Ploverinfo.CommonLib.App;

namespace BaseLib
{
    public class D2DController:BaseController
    {
        /// <summary>
        /// Created in Init and kept even when its init call fails, so a false Init still leaves a
        /// non-null but unbound instance here.
        /// </summary>
        protected D2DDraw d2dDraw;


        const int delta_width = 1;

        /// <summary>
        /// Runs the base initialisation first, then binds a new D2DDraw to the control's handle and
        /// current pixel size; returns false when that binding fails.
        /// </summary>
        public override bool Init(System.Windows.Forms.Control control, BaseUIManager manager, BaseSchemaManager managerSchema)
        {
            base.Init(control, manager, managerSchema);

            d2dDraw = new D2DDraw();
            Handler = control.Handle;
            if (!d2dDraw.init(control.Handle, control.Width, control.Height))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// A zero width or height returns false and leaves the surface at its previous size; any
        /// other size is passed on to the D2DDraw resize.
        /// </summary>
        public override bool Reset(System.Windows.Forms.Control control, int width, int height)
        {
            if (width == 0 || height == 0)
            {
                return false;
            }

            d2dDraw.resize(width, height);

            return true;
        }

        /// <summary>
        /// Returns null before Init, and the D2DDraw device afterwards.
        /// </summary>
        public SharpDX.Direct2D1.RenderTarget GetRenderTarget()
        {
            if (d2dDraw == null)
            {
                return null;
            }

            return d2dDraw.Device;
        }

        public override void BeginDraw() 
        {
            d2dDraw.begin_draw();
        }

        public override void EndDraw()
        {
            d2dDraw.end_draw();
        }

        /// <summary>
        /// Only the canvas width and height reach the schema, not its position; with no current
        /// schema nothing is drawn.
        /// </summary>
        public override void Draw(Rectangle rectCanvas)
        {
            if (SchemaManager.CurrentSchema != null)
            {
                SchemaManager.CurrentSchema.Draw(rectCanvas.Width, rectCanvas.Height);
            }
        }

        /// <summary>
        /// A missing file yields null. Without param1 the file is decoded through D2DDraw.load_bmp;
        /// otherwise param1 is taken as the RenderTarget that the bitmap is created for, which is
        /// how GetResourceValue builds bitmaps for a given device.
        /// </summary>
        public override IDisposable CreateBitmap(string filepath, object param1 = null)
        {
            if (!File.Exists(filepath))
            {
                return null;
            }

            if (param1 == null)
            {
                return  d2dDraw.load_bmp(filepath);
            }

            return (param1 as SharpDX.Direct2D1.RenderTarget).fromFile(filepath);
        }

        /// <summary>
        /// Picks the resource kind from the simple name of T, so SharpDX.Direct2D1.Bitmap matches
        /// "Bitmap". Every key begins with the hash codes of param1 and param2, so the same file,
        /// font or colour used with a different target or factory gets its own cache entry. On a
        /// miss the resource is built from param2 and stored. When param2 has the wrong type, or
        /// T's name matches no case, the result is null.
        /// </summary>
        public override T GetResourceValue<T>(object param1, object param2, int target_type = 0)
        {
            string type_name = typeof(T).Name;
            string key = "";
            IDisposable obj_ret = null;
            switch (type_name)
            {
                case "Bitmap":
                    {
                        // param1 is the file path; UIControllerTools.get_bitmap_key supplies the
                        // third key part from it.
                        string filepath= param1.ToString();
                        key = string.Format("{0}.{1}.{2}", 
                            param1.GetHashCode(), param2.GetHashCode(), UIControllerTools.get_bitmap_key(filepath));
                        SharpDX.Direct2D1.Bitmap bmp = ResourceCache.Manager.GetValue<SharpDX.Direct2D1.Bitmap>(key);
                        if (bmp == null)
                        {
                            var rt = param2 as SharpDX.Direct2D1.RenderTarget;
                            if (rt == null)
                            {
                                break;
                            }

                            // The render target is passed as CreateBitmap's param1, selecting its
                            // load-for-this-target path.
                            bmp = CreateBitmap(filepath, rt) as SharpDX.Direct2D1.Bitmap;
                            // Unlike the other cases, a failed load is not cached, so the next
                            // call tries again.
                            if (bmp != null)
                            {
                                ResourceCache.Manager.SetValue(key, bmp);
                            }
                        }

                        obj_ret = bmp;
                        break;
                    }
                case "TextFormat":
                    {
                        // param1 must be a LuckyFont; the direct cast throws on any other type.
                        var lf = (LuckyFont)param1;
                        key = string.Format("{0}.{1}.{2}",
                          param1.GetHashCode(), param2.GetHashCode(), UIControllerTools.get_key(lf));
                        var textFormat = ResourceCache.Manager.GetValue<SharpDX.DirectWrite.TextFormat>(key);
                        if (textFormat == null)
                        {
                            var factory = param2 as SharpDX.DirectWrite.Factory;
                            if (factory == null)
                            {
                                break;
                            }

                            // The format takes the font's family, size, weight and style but not
                            // its colour, which is why text drawing fetches a separate brush.
                            textFormat = SharpDX2DHelper.create_text_format(factory, lf.Family, lf.Size, lf.Weight,lf.Style);
                            ResourceCache.Manager.SetValue(key, textFormat);
                        }

                        obj_ret = textFormat;
                        break;
                    }
                case "SolidColorBrush":
                    {
                        // Unboxes param1 as a System.Drawing.Color; any other type throws.
                        var color = (Color)param1;
                        key = string.Format("{0}.{1}.{2}",
                          param1.GetHashCode(), param2.GetHashCode(), UIControllerTools.get_brush_key(color));
                        var brush = ResourceCache.Manager.GetValue<SharpDX.Direct2D1.SolidColorBrush>(key);
                        if (brush == null)
                        {
                            var rt = param2 as SharpDX.Direct2D1.RenderTarget;
                            if (rt == null)
                            {
                                break;
                            }

                            brush = SharpDX2DHelper.create_brush(rt, color);
                            ResourceCache.Manager.SetValue(key, brush);
                        }

                        obj_ret = brush;
                        break;
                    }
                case "StrokeStyle":
                    {
                        // param1 is the isDrag flag: true gives a dash-dot style, false a solid
                        // one, and the flag's text completes the key.
                        var bDash = (bool)param1;
                        key = string.Format("{0}.{1}.{2}", 
                            param1.GetHashCode(), param2.GetHashCode(),bDash.ToString());
                        var style = ResourceCache.Manager.GetValue<SharpDX.Direct2D1.StrokeStyle>(key);
                        if (style == null)
                        {
                            var factory = param2 as SharpDX.Direct2D1.Factory;
                            if (factory == null)
                            {
                                break;
                            }

                            style = SharpDX2DHelper.create_stroke_style(factory, bDash? SharpDX.Direct2D1.DashStyle.DashDot:SharpDX.Direct2D1.DashStyle.Solid);
                            ResourceCache.Manager.SetValue(key, style);
                        }

                        obj_ret = style;
                        break;
                    }
            }
            // Null for every case that broke out early or matched no case.
            return (T)obj_ret;
        }

        /// <summary>
        /// A missing file gives 0 x 0; otherwise the pixel size of the bitmap cached for the
        /// device, loaded and cached on first use.
        /// </summary>
        public override Size GetBitmapSize(string filepath, Size btnSize)
        {
            if (!File.Exists(filepath))
            {
                return new Size(0, 0);
            }

            var bmp = this.GetResourceValue<SharpDX.Direct2D1.Bitmap>(filepath, d2dDraw.Device) ;
            return new Size(bmp.PixelSize.Width, bmp.PixelSize.Height);
        }

        /// <summary>
        /// Same lookup and result as the overload above.
        /// </summary>
        public override System.Drawing.Size GetBitmapSize(string filepath)
        {
            if (!File.Exists(filepath))
            {
                return new Size(0, 0);
            }

            var bmp = this.GetResourceValue<SharpDX.Direct2D1.Bitmap>(filepath, d2dDraw.Device);
            return new Size(bmp.PixelSize.Width, bmp.PixelSize.Height);
        }

        /// <summary>
        /// A missing brush skips the line. The line is 2 units wide, isDrag selects the dash-dot
        /// stroke, and the stroke style is cached per Direct2D factory of the device.
        /// </summary>
        public override void DrawLine(Color color, Point pt1, Point pt2, bool isDrag)
        {
            var brush = this.GetResourceValue<SharpDX.Direct2D1.SolidColorBrush>(color, d2dDraw.Device);
            if (brush == null)
            {
                return;
            }

            var style = this.GetResourceValue<SharpDX.Direct2D1.StrokeStyle>(isDrag, d2dDraw.Device.Factory);
            d2dDraw.Device.DrawLine(pt1.toRawVector(), pt2.toRawVector(),
                   brush,2, style);
            
        }

        /// <summary>
        /// Joins consecutive points, so n points give n - 1 segments; fewer than two points draw
        /// nothing.
        /// </summary>
        public override void DrawLines(Color color, Point[] pts, bool isDrag)
        {
            for (int i = 1; i < pts.Length; i++)
            {
                this.DrawLine(color, pts[i - 1], pts[i], isDrag);
            }
        }

        /// <summary>
        /// Outlines rect with the cached brush for color at the default stroke width.
        /// </summary>
        public override void DrawRectangle(Color color, RectangleF rect, bool isDrag)
        {
            var brush = this.GetResourceValue<SharpDX.Direct2D1.SolidColorBrush>(color, d2dDraw.Device);
            if (brush == null)
            {
                return;
            }

            d2dDraw.Device.DrawRectangle(
                rect.toRawRect(),
                brush);
        }

        /// <summary>
        /// Draws at (x, y) in a box sized to the measured text, using the cached format and the
        /// brush for the font's colour.
        /// </summary>
        public override void DrawText(string text, LuckyFont lf, float x, float y)
        {
            var textFormat = this.GetResourceValue<SharpDX.DirectWrite.TextFormat>(lf, d2dDraw.DWFactory);
            if (textFormat == null)
            {
                return;
            }

            var brush = this.GetResourceValue<SharpDX.Direct2D1.SolidColorBrush>(lf.Color, d2dDraw.Device);
            if (brush == null)
            {
                return;
            }

            d2dDraw.draw_text(text,x,y,textFormat, brush);
        }

        public override void DrawText(string text, LuckyFont lf, RectangleF rect)
        {
            var textFormat = this.GetResourceValue<SharpDX.DirectWrite.TextFormat >(lf, d2dDraw.DWFactory);
            if (textFormat == null)
            {
                return;
            }

            var brush = this.GetResourceValue<SharpDX.Direct2D1.SolidColorBrush >(lf.Color, d2dDraw.Device);
            if (brush == null)
            {
                return;
            }

            // Estimates the block the text will fill. When the measured width exceeds rect, the
            // width is capped to rect and one line height is added per whole multiple of that
            // width: text 250 wide and 20 high in a rect 100 wide gives (int)2.5 + 1 = 3 lines, a
            // 100 x 60 block.
            SizeF sz = MeasureString(lf, text);
            float width;
            float height;
            if (sz.Width > rect.Width)
            {
                width = rect.Width;
                if (rect.Width > 0)
                {
                    height = (((int)(sz.Width / rect.Width)) + 1) * sz.Height;
                }
                else 
                {
                    // Avoids dividing by a zero or negative width; one line height is used
                    // instead.
                    height = sz.Height;
                }
            }
            else
            {
                width = sz.Width;
                height = sz.Height;
            }
            // The font decides the final position of the measured block inside rect.
            PointF pt = lf.getPosition(rect, new SizeF(width,height));
            RectangleF rectText = new RectangleF(pt.X, pt.Y, width, height);

            d2dDraw.draw_text(text, rectText,textFormat, brush); 

        }

        /// <summary>
        /// A missing file or a bitmap that cannot be built draws nothing; otherwise the whole
        /// bitmap is stretched into rect.
        /// </summary>
        public override void DrawImage(string filepath, RectangleF rect)
        {
            if (!File.Exists(filepath))
            {
                return;
            }

            var bmp = GetResourceValue<SharpDX.Direct2D1.Bitmap>(filepath, d2dDraw.Device);
            if (bmp == null)
            {
                return;
            }

            d2dDraw.draw_bmp(bmp, rect);
        }

        /// <summary>
        /// Copies the rectSource part of the cached bitmap into rectDestination, skipping missing
        /// files and failed loads.
        /// </summary>
        public override void DrawImage(String filepath, RectangleF rectSource, RectangleF rectDestination)
        {
            if (!File.Exists(filepath))
            {
                return;
            }

            var bmp = this.GetResourceValue<SharpDX.Direct2D1.Bitmap>(filepath, d2dDraw.Device);
            if (bmp == null)
            {
                return;
            }

            d2dDraw.draw_bmp(bmp, rectSource, rectDestination);
        }

        /// <summary>
        /// Caches under the caller's key instead of the hashed keys of GetResourceValue, and loads
        /// through D2DDraw.load_bmp. A missing file with no cached entry draws nothing.
        /// </summary>
        public override void DrawImageByKey(string key, RectangleF rect, string filepath)
        {
            // The bitmap is looked up under the same key it is stored under below.
            var bmp =   ResourceCache.Manager.GetValue<SharpDX.Direct2D1.Bitmap>(key);
            if (bmp == null)
            {
                if (!File.Exists(filepath))
                {
                    return;
                }

                bmp = CreateBitmap(filepath) as SharpDX.Direct2D1.Bitmap;
                ResourceCache.Manager.SetValue(key, bmp);
            }

            d2dDraw.draw_bmp(bmp, rect);
        }

        public override void FillRectangle(Color color, RectangleF rect)
        {
            var brush = this.GetResourceValue<SharpDX.Direct2D1.SolidColorBrush >(color, d2dDraw.Device);
            if (brush == null)
            {
                return;
            }

            d2dDraw.fill_rect(rect, brush);
        }


        /// <summary>
        /// Draws the marquee text onto an offscreen WIC target, centred vertically; the format and
        /// layout made here are disposed once drawn.
        /// </summary>
        public void callback_draw_marquee(
            SharpDX.Direct2D1.WicRenderTarget rt, SharpDX.DirectWrite.Factory factory, object param1, object param2)
        {
            var text = (string)param1;
            var lf = (LuckyFont)param2;
            SharpDX.DirectWrite.TextFormat format = new SharpDX.DirectWrite.TextFormat(
                factory, lf.Family, lf.Size);
             // The layout is as wide as the target and unbounded in height, so text wraps only at
             // the target width.
             var layout = new SharpDX.DirectWrite.TextLayout(
                factory, text, format, rt.Size.Width, float.MaxValue);
             // x is 0 and y splits the spare height evenly: a target 30 high with text 20 high
             // gives y = 5.
             var pt = new SharpDX.Mathematics.Interop.RawVector2
                 (0, (rt.Size.Height - layout.Metrics.Height) / 2);
             using (var brush = new SharpDX.Direct2D1.SolidColorBrush(rt, lf.Color.ToRawColor4()))
             {
                 rt.DrawTextLayout(pt, layout, brush);
             }
             layout.Dispose();
             format.Dispose();
        }

        /// <summary>
        /// Scrolls text leftwards through rect by step per call. The text is rendered once into a
        /// bitmap, with the text in its left part, and cached under usage, the text's MD5.Encrypt16
        /// value and the font key. Later calls only move offset and copy a slice. offset belongs to
        /// the caller and must persist between calls.
        /// </summary>
        public override void Marquee(string usage, Rectangle rect, string text, int step, ref float offset, LuckyFont lf)
        {
            var sz = MeasureString(lf,text);
            var key = string.Format("Marquee.{0}-{1}-{2}", usage, Ploverinfo.CommonLib.App.Cryptography.MD5.Encrypt16(text), UIControllerTools.get_key(lf));
            var bmp = ResourceCache.Manager.GetValue<SharpDX.Direct2D1.Bitmap>(key);
            if (bmp == null)
            {
                var textFormat = this.GetResourceValue<SharpDX.DirectWrite.TextFormat>(lf, d2dDraw.DWFactory);
                if (textFormat == null)
                {
                    return;
                }

                var sz2f = d2dDraw.mesure_string(textFormat, text);
                if (sz2f.Width == 0)
                {
                    return;
                }
                // Doubling the measured width leaves blank space after the text, so a source slice
                // starting up to one text width in can still span a full text width inside the
                // bitmap.
                var bmpWic = d2dDraw.generate_img((int)sz2f.Width * 2, (int)sz2f.Height, callback_draw_marquee, text, lf);

                bmp = SharpDX.Direct2D1.Bitmap.FromWicBitmap(d2dDraw.Device, bmpWic);
                // Only the device bitmap is kept; the WIC image is released once converted.
                bmpWic.Dispose();
                ResourceCache.Manager.SetValue(key, bmp);
                // A newly built strip restarts the scroll at the box's left edge.
                offset = rect.Left;
            }

            // The default rectangles draw the whole text at offset, for when it lies fully inside
            // the box.
            offset -= step;
            Rectangle rectSrc = UITools.ToInt(new RectangleF(0, 0, sz.Width,sz.Height));
            Rectangle dest = UITools.ToInt(new RectangleF(offset, rect.Top, sz.Width,rect.Height));
            // Text partly past the left edge: the hidden part is skipped in the source and drawing
            // starts at rect.Left, e.g. rect.Left 100 and offset 48 skip 52 source pixels. Once
            // offset passes rect.Left minus the text width, the text has scrolled out and offset
            // jumps to rect.Right.
            if (offset < rect.Left)
            {
                if( offset < rect.Left - sz.Width)
                {
                    offset = rect.Right;
                }
                rectSrc = UITools.ToInt(new RectangleF(rect.Left -offset, 0, sz.Width, sz.Height));
                dest = UITools.ToInt(new RectangleF(rect.Left, rect.Top, sz.Width, rect.Height));
            }
            else if( offset > rect.Right - sz.Width)
            {
                // Text running past the right edge: both rectangles are cut to rect.Right -
                // offset, so with rect.Right 300 and offset 250 only 50 pixels show.
                rectSrc = UITools.ToInt(new RectangleF(0, 0, rect.Right - offset, sz.Height));
                dest = UITools.ToInt(new RectangleF(offset, rect.Top, rect.Right-offset, rect.Height));
            }

            d2dDraw.draw_bmp(bmp, rectSrc, dest);
        }

        /// <summary>
        /// A null font gives an empty size. The width is truncated and then raised by 1, so 12.7
        /// becomes 13, while the height is only truncated.
        /// </summary>
        public override Size MeasureString(LuckyFont lf, string text)
        {
            if (lf == null)
            {
                return new Size();
            }

            var textFormat = this.GetResourceValue<SharpDX.DirectWrite.TextFormat>(lf, d2dDraw.DWFactory);
            var sz = d2dDraw.mesure_string(textFormat, text);
            return new Size((int)sz.Width + 1, (int)sz.Height);
        }

        /// <summary>
        /// Width of a single space in this font, including MeasureString's extra unit.
        /// </summary>
        public int OneCharWidth(LuckyFont lf)
        {
            return MeasureString(lf, " ").Width;
        }
    }
}
