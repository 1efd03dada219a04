/*
 * Checks ScrollScene, which draws its content once into a cached bitmap and then shows a moving
 * part of it on each render. Banner fixes the content at 300x40 and counts how often draw and
 * scroll are called. count_scroll works out which part of the image is the source and which part
 * of the box is the target for a scroll position. switch_stop flips the pause flag on a click.
 */
using System.Drawing;
using System.Windows.Forms;
using SharpDX.Mathematics.Interop;
using Xunit;

namespace BaseLib.Tests
{
    public class ScrollSceneTests
    {
        /// <summary>
        /// A banner as a program subclasses it: 300x40, counting its draws and scrolls.
        /// </summary>
        class Banner : ScrollScene
        {
            public int Draws;
            public int Scrolls;

            /// <summary>
            /// Exposes cur_pos so tests can set a scroll position and read it back.
            /// </summary>
            public int Position
            {
                get { return cur_pos; }
                set { cur_pos = value; }
            }

            /// <summary>
            /// The size returned here becomes the pixel size of cache_img.
            /// </summary>
            public override SharpDX.Size2F count_size(SharpDX.DirectWrite.Factory factory_dw, object param1 = null, object param2 = null)
            {
                return new SharpDX.Size2F(300, 40);
            }

            public override void draw(SharpDX.Direct2D1.WicRenderTarget rt, SharpDX.DirectWrite.Factory factory_dw, object param1 = null, object param2 = null)
            {
                Draws++;
            }

            public override void scroll(SharpDX.Direct2D1.RenderTarget rt, Rectangle rect, object param1 = null, object param2 = null)
            {
                Scrolls++;
            }
        }

        [Fact]
        public void RenderBuildsTheImageOnceAndScrolls()
        {
            BaseGlobal global = new BaseGlobal();
            global.CreateInstance(new Form());
            var rt = ((D2DController)global.managerUI.Controller).GetRenderTarget();
            Banner banner = new Banner();

            // The first render sizes the image with count_size and draws it once, and the second
            // only scrolls. So draw runs once and scroll runs twice.
            banner.render(rt, new Rectangle(0, 0, 800, 100));
            banner.render(rt, new Rectangle(0, 0, 800, 100));
            Assert.Equal(1, banner.Draws);
            Assert.Equal(2, banner.Scrolls);
            Assert.Equal(300, banner.cache_img.PixelSize.Width);
            Assert.Equal(40, banner.cache_img.PixelSize.Height);

            // reset drops the image, so the next render draws it again.
            banner.reset();
            Assert.Null(banner.cache_img);
            banner.render(rt, new Rectangle(0, 0, 800, 100));
            Assert.Equal(2, banner.Draws);
        }

        [Fact]
        public void RightLeftEntersFromTheRightAndRestarts()
        {
            Banner banner = new Banner() { Position = 30 };
            RawRectangleF src = new RawRectangleF(), dest = new RawRectangleF();
            // At position 30 the image's first 30 columns are shown in the box's last 30, from
            // x=370 to x=400. The 20-pixel-high image is centered in the 40-pixel box, from y=10
            // to y=30, and count_scroll leaves the position unchanged.
            banner.count_scroll(ScrollScene.ScrollType.RightLeft, new SizeF(100, 20), new Rectangle(0, 0, 400, 40), ref src, ref dest);
            Assert.Equal(new[] { 0f, 0, 30, 20 }, new[] { src.Left, src.Top, src.Right, src.Bottom });
            Assert.Equal(new[] { 370f, 10, 400, 30 }, new[] { dest.Left, dest.Top, dest.Right, dest.Bottom });
            Assert.Equal(30, banner.Position);

            banner.Position = 501;
            // The scroll ends once the position passes the box width plus the image width, 400 +
            // 100 = 500, so 501 starts over at 0.
            banner.count_scroll(ScrollScene.ScrollType.RightLeft, new SizeF(100, 20), new Rectangle(0, 0, 400, 40), ref src, ref dest);
            Assert.Equal(0, banner.Position);
        }

        [Fact]
        public void BottomTopEntersFromTheBottomAndRestarts()
        {
            Banner banner = new Banner() { Position = 10 };
            RawRectangleF src = new RawRectangleF(), dest = new RawRectangleF();
            // At position 10 the image's top 10 rows fill the box's bottom 10 rows across its full
            // width.
            banner.count_scroll(ScrollScene.ScrollType.BottomTop, new SizeF(100, 20), new Rectangle(0, 0, 400, 200), ref src, ref dest);
            Assert.Equal(new[] { 0f, 0, 100, 10 }, new[] { src.Left, src.Top, src.Right, src.Bottom });
            Assert.Equal(new[] { 0f, 190, 400, 200 }, new[] { dest.Left, dest.Top, dest.Right, dest.Bottom });

            banner.Position = 221;
            // Here the limit is the box height plus the image height, 200 + 20 = 220, so 221
            // starts over at 0.
            banner.count_scroll(ScrollScene.ScrollType.BottomTop, new SizeF(100, 20), new Rectangle(0, 0, 400, 200), ref src, ref dest);
            Assert.Equal(0, banner.Position);
        }

        [Fact]
        public void SwitchStopTogglesOnlyInsideTheBody()
        {
            Banner banner = new Banner();
            Rectangle form = new Rectangle(100, 100, 400, 300);
            Rectangle body = new Rectangle(0, 0, 100, 50);

            // The body rectangle is placed relative to the form's location, so it covers (100,100)
            // to (200,150). A point inside toggles StopScroll, and a point outside leaves it as it
            // was.
            banner.switch_stop(new Point(150, 120), form, body);
            Assert.True(banner.StopScroll);
            banner.switch_stop(new Point(350, 320), form, body);
            Assert.True(banner.StopScroll);
            banner.switch_stop(new Point(150, 120), form, body);
            Assert.False(banner.StopScroll);
        }
    }
}
