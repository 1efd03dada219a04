/*
 * Renders a scene's content once into an offscreen WIC bitmap and keeps it as a Direct2D bitmap in
 * cache_img. Subclasses then draw slices of it in scroll, using count_scroll to turn cur_pos into
 * source and destination rectangles. render builds the cache only when it is empty, and reset
 * disposes it so the next render rebuilds it. switch_stop toggles StopScroll when a mouse point
 * falls inside the body rectangle.
 */
using System;
using SharpDX;
using SharpDX.WIC;
using SharpDX.Direct2D1;
using SharpDX.DirectWrite;
using SharpDX.Mathematics.Interop;
using System.Drawing;
using System.Windows.Forms;

namespace BaseLib
{
    /// <summary>
    /// 滑动场景
    /// </summary>
    public abstract class ScrollScene
    {
        public enum ScrollType
        { 
            None,
            LeftRight,      //左滑
            RightLeft,      //右滑
            TopBottom,      //向下滑动
            BottomTop       //向上滑动
        }
        /// <summary>
        /// Created against the render target passed to generate_img, so it belongs to that target's
        /// device.
        /// </summary>
        public SharpDX.Direct2D1.Bitmap cache_img = null;

        /// <summary>
        /// 当前滑动的位置
        /// </summary>
        protected int cur_pos = 0;

        /// <summary>
        /// Per-instance factories: WIC for the offscreen bitmap, Direct2D for the WIC render
        /// target, and DirectWrite for passing to count_size and draw.
        /// </summary>
        SharpDX.WIC.ImagingFactory2 factory_image = new SharpDX.WIC.ImagingFactory2();
        SharpDX.Direct2D1.Factory factory_d2d = new SharpDX.Direct2D1.Factory();
        SharpDX.DirectWrite.Factory factory_dw = new SharpDX.DirectWrite.Factory();

        public abstract void scroll(RenderTarget rt, Rectangle rect,object param1 = null, object param2 = null);
        public abstract void draw(WicRenderTarget rt, SharpDX.DirectWrite.Factory factory_dw, object param1 = null, object param2 = null);
        public abstract SharpDX.Size2F count_size(SharpDX.DirectWrite.Factory factory_dw, object param1 = null, object param2 = null);

        public bool StopScroll { get; set; }

        #region 方法

        public virtual void switch_stop(Point ptMouse, Rectangle rectForm, Rectangle rectBody)
        {
            Screen s = Screen.FromPoint(ptMouse);
            // Algebraically both branches subtract rectForm's position, e.g. ptMouse.X -
            // (s.Bounds.X + (rectForm.X - s.Bounds.X)) equals ptMouse.X - rectForm.X.
            if (s.Bounds.X > 0)//第二个屏
            {
                //求相对位置
                ptMouse.X = ptMouse.X - (s.Bounds.X + (rectForm.X - s.Bounds.X));
                ptMouse.Y = ptMouse.Y - (s.Bounds.Y + (rectForm.Y - s.Bounds.Y));
            }
            else
            {
                ptMouse.X -= rectForm.X;
                ptMouse.Y -= rectForm.Y;
            }
            if (UITools.IsIn(ptMouse, rectBody))
            {
                // Each click inside the body flips the state, and a click outside leaves it
                // unchanged.
                StopScroll = !StopScroll;
            }
        }

        public void reset()
        { 
            if (cache_img != null)
            {
                cache_img.Dispose();
                cache_img = null;
            }
        }

        public bool generate_img(RenderTarget rt, object param1 = null, object param2 = null)
        {
            try
            {
                SharpDX.Size2F size = count_size(factory_dw, param1, param2);
                // The measured size is truncated to whole pixels, e.g. 120.7 by 30.2 becomes 120
                // by 30.
                using (var wicBitmap = new SharpDX.WIC.Bitmap(factory_image, (int)size.Width, (int)(size.Height), SharpDX.WIC.PixelFormat.Format32bppPBGRA, SharpDX.WIC.BitmapCreateCacheOption.CacheOnDemand))
                using (var wicRenderTarget = new WicRenderTarget(factory_d2d,
                    wicBitmap, new RenderTargetProperties()))
                {
                    wicRenderTarget.BeginDraw();
                    draw(wicRenderTarget, factory_dw, param1, param2);
                    wicRenderTarget.EndDraw();
                    // This assignment is the last step, so any exception before it leaves
                    // cache_img unchanged and returns false.
                    cache_img = SharpDX.Direct2D1.Bitmap.FromWicBitmap(rt, wicBitmap);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 计算滚动范围
        /// </summary>
        /// <param name="type"></param>
        /// <param name="bmp_size"></param>
        /// <param name="rectShow"></param>
        /// <param name="rectSrc"></param>
        /// <param name="rectDest"></param>        
        public virtual void count_scroll(ScrollType type, SizeF bmp_size, Rectangle rectShow, ref RawRectangleF rectSrc, ref RawRectangleF rectDest)
        {
            // RawRectangleF takes left, top, right, bottom. In RightLeft, width holds the source's
            // right edge and dest_y the destination's right edge. count_scroll never advances
            // cur_pos; it only wraps it to 0. Types without a case leave both rectangles as passed
            // in.
            float y = 0;
            float x = 0;
            float width = 0;
            float dest_x = 0;
            float dest_y = 0;
            float rt_width = 0;
            switch (type)
            {
                case ScrollType.RightLeft:
                    //垂直居中
                    y = rectShow.Top + rectShow.Height / 2 - bmp_size.Height / 2;
                    dest_x = rectShow.Right - cur_pos;
                    rt_width = rectShow.Right - rectShow.Left;
                    if (cur_pos >= rt_width)
                    {
                        dest_x = rectShow.Left;
                    }

                    x = 0;
                    width = bmp_size.Width;
                    dest_y = 0;
                    // While the bitmap is entering, the first cur_pos pixels show at the right
                    // edge. E.g. with Left 0, Right 200, bitmap width 300 and cur_pos 50, src is
                    // (0,0,50,h) and dest runs from 150 to 200. At cur_pos 250 the inner branch
                    // gives src 50..300 and dest 0..250.
                    if (cur_pos < bmp_size.Width)//开始滚动
                    {                        
                        width = cur_pos;
                        dest_x = rectShow.Right - cur_pos;
                        dest_y = rectShow.Right;
                        if (bmp_size.Width > rectShow.Width && cur_pos > rt_width)
                        {
                            x = cur_pos - rt_width;
                            width = bmp_size.Width;//剩余部分
                            dest_x = rectShow.Left;
                            dest_y = rectShow.Left + width - x;
                        }
                    }
                    else
                    {
                        // After the whole bitmap has entered, its full width follows dest_x. Once
                        // cur_pos passes the area width, x trims the part that has already
                        // scrolled off the left.
                        if (cur_pos < rt_width)
                        {
                            dest_y = dest_x + width-x;
                        }
                        else
                        {
                            x = cur_pos - rt_width;
                            dest_y = dest_x + width - x;
                        }
                    }

                    rectSrc = new RawRectangleF(x, 0, width, bmp_size.Height);
                    rectDest = new RawRectangleF(dest_x, y, dest_y, y + bmp_size.Height);
                    // With Left 0, width 200 and bitmap width 300, this wraps once cur_pos exceeds
                    // 500.
                    if (cur_pos > rectShow.Width + rectShow.Left + bmp_size.Width)
                    {
                        cur_pos = 0;
                    }
                    break;
                case ScrollType.BottomTop:
                    // dest_y is the top edge and destY the bottom edge of the destination, which
                    // spans rectShow's full width.
                    float rt_height = rectShow.Bottom - rectShow.Top;
                    dest_y = rectShow.Bottom - cur_pos;
                    if (cur_pos >= rt_height)
                    {
                        dest_y = rectShow.Top;
                    }

                    float srcY = 0;
                    float bmpHeight = bmp_size.Height;
                    float destY = 0;
                    if (cur_pos < bmp_size.Height)//开始滚动
                    {
                        bmpHeight = cur_pos;
                        destY = rectShow.Bottom;
                        if (bmp_size.Height > rectShow.Height && cur_pos > rt_height)
                        {
                            srcY = cur_pos - rt_height;
                            bmpHeight = bmp_size.Height;//剩余部分
                            destY = rectShow.Top + bmpHeight - srcY;
                            // The bottom is clamped to the area; e.g. with Top 0, area height 100,
                            // bitmap height 300 and cur_pos 150, srcY is 50, destY would be 250,
                            // so it becomes 100 and the source bottom becomes 150.
                            if (destY > rectShow.Bottom)//超出范围
                            {
                                destY = rectShow.Bottom;
                                bmpHeight = srcY + rectShow.Height;
                            }
                        }
                    }
                    else
                    {
                        if (cur_pos < rt_height)
                        {
                            destY = dest_y + bmpHeight - srcY;
                        }
                        else
                        {
                            srcY = cur_pos - rt_height;
                            destY = dest_y + bmpHeight - srcY;
                        }
                    }

                    rectSrc = new RawRectangleF(0, srcY, bmp_size.Width, bmpHeight);
                    rectDest = new RawRectangleF(rectShow.Left, dest_y, rectShow.Right, destY);
                    if (cur_pos > rectShow.Height + rectShow.Top + bmp_size.Height)
                    {
                        cur_pos = 0;
                    }
                    break;
            }
        }

        public virtual void render(RenderTarget rt, Rectangle rect,object param1 = null, object param2 = null)
        {
            try
            {
                // If generation fails, cache_img stays null, nothing is drawn this call, and the
                // next call tries again; any exception is swallowed, so failures never reach the
                // caller.
                if (cache_img == null)
                {
                    if (!generate_img(rt,param1,param2))
                    {
                        return;
                    }
                }
                scroll(rt,rect,param1,param2);
            }
            catch (Exception)
            {
                
            }
        }        
        #endregion
    }
}
