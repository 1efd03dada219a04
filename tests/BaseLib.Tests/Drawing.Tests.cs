/*
 * Exercises the Direct2D drawing controller that BaseGlobal builds for a form: text measuring,
 * bitmap and brush caching, draw calls, text placement, drag outlines and marquee scrolling. Most
 * tests start from NewDisplay and reach the controller through managerUI. Cached objects live in
 * the static ResourceCache.Manager, so a test that looks a key up there sees what an earlier draw
 * call stored. Two small subclasses show how a program can supply its own brush and pen factory,
 * or watch the lines a D2DController draws.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace BaseLib.Tests
{
    public class DrawingTests
    {
        /// <summary>
        /// Gives each test its own BaseGlobal bound to a new form, with the canvas reset to an
        /// 800x600 rectangle at the origin.
        /// </summary>
        static BaseGlobal NewDisplay()
        {
            BaseGlobal global = new BaseGlobal();
            Form form = new Form();
            global.CreateInstance(form);
            global.managerUI.ResetCanvas(new Rectangle(0, 0, 800, 600), form);
            return global;
        }

        /// <summary>
        /// Saves a blank bitmap of the given pixel size as a PNG under a random name in the temp
        /// folder, so the size read back from the file is known in advance.
        /// </summary>
        static string WritePng(int width, int height)
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".png");
            using (Bitmap bmp = new Bitmap(width, height))
            {
                bmp.Save(path, ImageFormat.Png);
            }
            return path;
        }

        [Fact]
        public void MeasureStringAddsOnePixelToTheMeasuredWidth()
        {
            BaseController controller = NewDisplay().managerUI.Controller;
            LuckyFont font = new LuckyFont() { Size = 24 };
            var factory = new SharpDX.DirectWrite.Factory();
            // The expected size comes straight from DirectWrite with the same font family and
            // size, so the test ties MeasureString to that measurement rather than to fixed
            // numbers.
            SharpDX.Size2F measured = factory.get_text_size(factory.create_text_format(font.Family, font.Size), "一等奖");

            Size size = controller.MeasureString(font, "一等奖");
            // Width is truncated and then widened by one pixel, while height is only truncated: a
            // measured 72.6 by 31.9 becomes 73 by 31.
            Assert.Equal(new Size((int)measured.Width + 1, (int)measured.Height), size);
            Assert.True(size.Width > 1 && size.Height > 0);
            Assert.True(controller.MeasureString(font, "一等奖一等奖").Width > size.Width);
            // A null font gives an empty Size rather than an exception.
            Assert.Equal(new Size(), controller.MeasureString(null, "一等奖"));
        }

        [Fact]
        public void BitmapsAreSizedFromTheFileAndCached()
        {
            D2DController controller = (D2DController)NewDisplay().managerUI.Controller;
            string png = WritePng(37, 21);

            // The size comes from the file itself. A requested size of 10x10 does not change it,
            // and a path with no file gives 0x0.
            Assert.Equal(new Size(37, 21), controller.GetBitmapSize(png));
            Assert.Equal(new Size(37, 21), controller.GetBitmapSize(png, new Size(10, 10)));
            Assert.Equal(new Size(0, 0), controller.GetBitmapSize(png + ".missing"));

            var rt = controller.GetRenderTarget();
            // A bitmap is loaded for a path and a render target, and asking again with the same
            // pair returns the same instance from the cache.
            var bmp = controller.GetResourceValue<SharpDX.Direct2D1.Bitmap>(png, rt);
            Assert.Same(bmp, controller.GetResourceValue<SharpDX.Direct2D1.Bitmap>(png, rt));
            // An owner that is not a render target, or a path with no file, yields null.
            Assert.Null(controller.GetResourceValue<SharpDX.Direct2D1.Bitmap>(png, "not a target"));
            Assert.Null(controller.GetResourceValue<SharpDX.Direct2D1.Bitmap>(png + ".missing", rt));
        }

        [Fact]
        public void ResourcesNeedTheRightOwner()
        {
            D2DController controller = (D2DController)NewDisplay().managerUI.Controller;
            var rt = controller.GetRenderTarget();
            var dw = new SharpDX.DirectWrite.Factory();
            LuckyFont font = new LuckyFont();

            // Each resource type needs its own kind of owner: a brush needs the render target, a
            // text format needs the DirectWrite factory and a stroke style needs the render
            // target's Direct2D factory. Each is cached, so a second request returns the same
            // object.
            var brush = controller.GetResourceValue<SharpDX.Direct2D1.SolidColorBrush>(Color.Gold, rt);
            Assert.Same(brush, controller.GetResourceValue<SharpDX.Direct2D1.SolidColorBrush>(Color.Gold, rt));
            var format = controller.GetResourceValue<SharpDX.DirectWrite.TextFormat>(font, dw);
            Assert.Same(format, controller.GetResourceValue<SharpDX.DirectWrite.TextFormat>(font, dw));
            // The bool picks the dashed or the solid stroke style, and the two are kept as
            // separate objects.
            var dash = controller.GetResourceValue<SharpDX.Direct2D1.StrokeStyle>(true, rt.Factory);
            Assert.NotSame(dash, controller.GetResourceValue<SharpDX.Direct2D1.StrokeStyle>(false, rt.Factory));

            // Passing the wrong kind of owner gives null instead of a resource. Asking this
            // controller for a System.Drawing Pen also gives null.
            Assert.Null(controller.GetResourceValue<SharpDX.Direct2D1.SolidColorBrush>(Color.Silver, dw));
            Assert.Null(controller.GetResourceValue<SharpDX.DirectWrite.TextFormat>(font.Clone(), rt));
            Assert.Null(controller.GetResourceValue<SharpDX.Direct2D1.StrokeStyle>(true, dw));
            Assert.Null(controller.GetResourceValue<System.Drawing.Pen>(Color.Gold, false));
        }

        /// <summary>
        /// A renderer over System.Drawing, as a program that does not draw through Direct2D writes one.
        /// </summary>
        class GdiController : BaseController
        {
            /// <summary>
            /// Counts the calls to CreateBrush and CreatePen, so the test can tell a cache hit from
            /// a newly made object.
            /// </summary>
            public int Created;

            public override System.IDisposable CreateBrush(Color color, object param1 = null)
            {
                Created++;
                return new SolidBrush(color);
            }

            public override System.IDisposable CreatePen(Color color, object param1 = null)
            {
                Created++;
                return new Pen(color);
            }
        }

        [Fact]
        public void BrushesAndPensAreMadeOnlyOnACacheMiss()
        {
            GdiController controller = new GdiController();
            // The first request for a brush in a color creates it through CreateBrush, and the
            // second returns the cached one. The same holds for pens, so two objects are made in
            // total.
            Brush brush = controller.GetResourceValue<Brush>(Color.Teal);
            Assert.Same(brush, controller.GetResourceValue<Brush>(Color.Teal));
            Pen pen = controller.GetResourceValue<Pen>(Color.Teal, true);
            Assert.Same(pen, controller.GetResourceValue<Pen>(Color.Teal, true));
            Assert.Equal(2, controller.Created);
        }

        [Fact]
        public void DrawCallsRunOnRealInput()
        {
            BaseGlobal global = NewDisplay();
            BaseController controller = global.managerUI.Controller;
            string png = WritePng(40, 30);
            LuckyFont font = new LuckyFont() { Position = ShowPosition.RD };

            // Every draw call sits between BeginDraw and EndDraw. The test passes as long as none
            // of them throws, including text longer than its box and an image path with no file.
            controller.BeginDraw();
            controller.FillRectangle(Color.Black, new RectangleF(0, 0, 800, 600));
            controller.DrawText("三等奖", font, 10, 10);
            controller.DrawText("一二三四五六七八九十一二三四五六七八九十", font, new RectangleF(0, 0, 50, 20));
            controller.DrawImage(png, new RectangleF(0, 0, 40, 30));
            controller.DrawImage(png, new RectangleF(0, 0, 20, 15), new RectangleF(100, 100, 20, 15));
            controller.DrawImage(png + ".missing", new RectangleF(0, 0, 40, 30));
            controller.DrawRectangle(Color.Red, new RectangleF(5, 5, 100, 50), false);
            controller.DrawLine(Color.Red, new Point(0, 0), new Point(100, 100), true);

            // DrawImageByKey stores the bitmap under the caller's key, so it can be read back from
            // ResourceCache.Manager by that name.
            controller.DrawImageByKey("Logo.Key", new RectangleF(0, 0, 40, 30), png);
            var logo = ResourceCache.Manager.GetValue<SharpDX.Direct2D1.Bitmap>("Logo.Key");
            Assert.Equal(40, logo.PixelSize.Width);
            // Drawing again under the same key reuses the stored bitmap and leaves it undisposed.
            controller.DrawImageByKey("Logo.Key", new RectangleF(0, 0, 40, 30), png);
            Assert.Same(logo, ResourceCache.Manager.GetValue<SharpDX.Direct2D1.Bitmap>("Logo.Key"));
            Assert.False(logo.IsDisposed);
            controller.EndDraw();
        }

        /// <summary>
        /// A controller as a program hands it to BaseUIManager: it records the segments DrawLine draws.
        /// </summary>
        class SegmentController : D2DController
        {
            /// <summary>
            /// Holds one line per DrawLine call: the color name, the start and end points as
            /// Point.ToString prints them, and the drag flag.
            /// </summary>
            public List<string> Segments = new List<string>();

            public override void DrawLine(Color color, Point pt1, Point pt2, bool isDrag)
            {
                Segments.Add(string.Format("{0} {1}-{2} {3}", color.Name, pt1, pt2, isDrag));
                // Calling the base keeps the Direct2D drawing in place, so recording does not
                // change what reaches the render target.
                base.DrawLine(color, pt1, pt2, isDrag);
            }
        }

        [Fact]
        public void DrawLinesDrawsASegmentBetweenEachTwoPoints()
        {
            using (Form form = new Form())
            {
                BaseGlobal global = new BaseGlobal();
                global.CreateInstance(form);
                SegmentController controller = new SegmentController();
                // Init wires the new controller to the form and the managers before it replaces
                // the controller that CreateInstance made.
                controller.Init(form, global.managerUI, global.managerSchema);
                global.managerUI.Controller = controller;

                // Three points give two segments, each joining a point to the next, and the drag
                // flag is passed on to every segment. A single point gives no segment, so the red
                // call adds nothing.
                global.managerUI.Controller.DrawLines(Color.White, new[] { new Point(0, 0), new Point(10, 10), new Point(20, 0) }, true);
                global.managerUI.Controller.DrawLines(Color.Red, new[] { new Point(5, 5) }, false);
                Assert.Equal(new[] { "White {X=0,Y=0}-{X=10,Y=10} True", "White {X=10,Y=10}-{X=20,Y=0} True" }, controller.Segments);
            }
        }

        [Fact]
        public void TextIsPlacedInTheBoxByPosition()
        {
            // For a 200x100 box and 50x30 text the free space is 150 by 70. Centered placement
            // takes half of it, (75,35); right-bottom takes all of it, (150,70); left-top takes
            // none.
            RectangleF box = new RectangleF(0, 0, 200, 100);
            SizeF text = new SizeF(50, 30);
            Assert.Equal(new PointF(75, 35), new LuckyFont() { Position = ShowPosition.MM }.getPosition(box, text));
            Assert.Equal(new PointF(150, 70), new LuckyFont() { Position = ShowPosition.RD }.getPosition(box, text));
            Assert.Equal(new PointF(0, 0), new LuckyFont() { Position = ShowPosition.LT }.getPosition(box, text));
            // When the text is larger than the box the free space is negative, (-100,-50), and the
            // position is held at the box's origin instead.
            Assert.Equal(new PointF(0, 0), new LuckyFont() { Position = ShowPosition.RD }.getPosition(box, new SizeF(300, 150)));
        }

        [Fact]
        public void DragGraphicsAreDrawnOnlyInDesignMode()
        {
            BaseGlobal global = NewDisplay();
            D2DController controller = (D2DController)global.managerUI.Controller;
            var factory = controller.GetRenderTarget().Factory;
            // DrawLine caches the dashed stroke style under this key when it draws a drag line
            string dashKey = string.Format("{0}.{1}.{2}", true.GetHashCode(), factory.GetHashCode(), true.ToString());
            // The frame has no offsets or spaces, so its left edge is x=100 and PreDrag at
            // (100,150) starts on that edge. The mouse at (80,150) is where the drag has reached.
            LuckyLayout layout = new LuckyLayout() { RectAuto = new Rectangle(100, 100, 200, 100) };
            layout.PreDrag(new Point(100, 150));
            layout.IsDraging = true;
            global.managerUI.MousePoint = new Point(80, 150);

            // Outside design mode DrawDragGraphics draws nothing, so no dashed stroke style
            // appears in the cache. With IsDesignMode set, the same call draws the drag line and
            // caches the style.
            layout.DrawDragGraphics(controller);
            Assert.Null(ResourceCache.Manager.GetValue<SharpDX.Direct2D1.StrokeStyle>(dashKey));

            global.managerUI.IsDesignMode = true;
            layout.DrawDragGraphics(controller);
            Assert.NotNull(ResourceCache.Manager.GetValue<SharpDX.Direct2D1.StrokeStyle>(dashKey));
        }

        [Fact]
        public void MarqueeScrollsLeftAndWraps()
        {
            BaseController controller = NewDisplay().managerUI.Controller;
            LuckyFont font = new LuckyFont() { Size = 20 };
            Rectangle box = new Rectangle(0, 0, 300, 40);
            string text = "恭喜以下中奖者";
            // The starting offset of 123 does not survive the first call, because no bitmap for
            // this marquee is cached yet. The offset restarts at the box's left edge, 0, and moves
            // 4 pixels left, giving -4.
            float offset = 123;

            controller.Marquee("Tip", box, text, 4, ref offset, font);
            Assert.Equal(-4, offset);
            // The first call also caches the text bitmap under a key built from the marquee name,
            // the text and the font.
            Assert.NotNull(ResourceCache.Manager.GetValue<SharpDX.Direct2D1.Bitmap>(UIControllerTools.get_marquee_key("Tip", text, font)));
            controller.Marquee("Tip", box, text, 4, ref offset, font);
            // With the bitmap cached, each call just moves the text 4 more pixels left.
            Assert.Equal(-8, offset);

            // With the text just fully past the left edge, the next call wraps the offset to the
            // box's right edge, 300, instead of stepping it.
            offset = -controller.MeasureString(font, text).Width;
            controller.Marquee("Tip", box, text, 4, ref offset, font);
            Assert.Equal(300, offset);

            // ResetMarquee drops the cached bitmap, so the next call restarts from the left edge
            // as the first call did.
            controller.ResetMarquee("Tip", text, font);
            Assert.Null(ResourceCache.Manager.GetValue<SharpDX.Direct2D1.Bitmap>(UIControllerTools.get_marquee_key("Tip", text, font)));
            controller.Marquee("Tip", box, text, 4, ref offset, font);
            Assert.Equal(-4, offset);

            // a box away from the screen's left edge wraps to its own right edge and restarts at its left edge
            Rectangle shifted = new Rectangle(100, 0, 300, 40);
            // Here the text is just past x=100, so it wraps to 100 + 300 = 400. After the reset it
            // restarts at 100 and steps to 96.
            offset = 100 - controller.MeasureString(font, text).Width;
            controller.Marquee("Tip", shifted, text, 4, ref offset, font);
            Assert.Equal(400, offset);
            controller.ResetMarquee("Tip", text, font);
            controller.Marquee("Tip", shifted, text, 4, ref offset, font);
            Assert.Equal(96, offset);
        }
    }
}
