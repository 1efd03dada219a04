// 替代渲染器：SharpDX.Direct2D1 中 BaseLib 用到的类型，仅在非 Windows 系统上编译。
// Stand-in for Direct2D: every draw call does nothing; render targets keep their factory and size,
// and bitmaps the pixel size of the file or WIC bitmap they were made from.
using System;
using SharpDX.Mathematics.Interop;

namespace SharpDX.Direct2D1
{
    public enum DeviceContextOptions
    {
        None = 0,
    }

    public enum BitmapInterpolationMode
    {
        Linear = 1,
    }

    public enum DashStyle
    {
        Solid = 0,
        DashDot = 3,
    }

    public enum CapStyle
    {
        Triangle = 3,
    }

    public enum LineJoin
    {
        MiterOrBevel = 3,
    }

    public struct RenderTargetProperties
    {
        public float DpiX;
        public float DpiY;
    }

    public struct StrokeStyleProperties
    {
        public CapStyle StartCap;
        public CapStyle EndCap;
        public CapStyle DashCap;
        public LineJoin LineJoin;
        public float MiterLimit;
        public DashStyle DashStyle;
        public float DashOffset;
    }

    public class Factory : ComObject
    {
    }

    public class Device : ComObject
    {
        public Device(SharpDX.DXGI.Device device)
        {
            Factory = new Factory();
        }

        public Factory Factory { get; private set; }
    }

    public class RenderTarget : ComObject
    {
        protected RenderTarget(Factory factory)
        {
            Factory = factory;
        }

        public Factory Factory { get; private set; }

        public Size2F Size { get; protected set; }

        public void BeginDraw()
        {
        }

        public void EndDraw()
        {
        }

        public void Clear(RawColor4? clearColor)
        {
        }

        public void DrawLine(RawVector2 point0, RawVector2 point1, Brush brush)
        {
        }

        public void DrawLine(RawVector2 point0, RawVector2 point1, Brush brush, float strokeWidth, StrokeStyle strokeStyle)
        {
        }

        public void DrawRectangle(RawRectangleF rect, Brush brush)
        {
        }

        public void FillRectangle(RawRectangleF rect, Brush brush)
        {
        }

        public void DrawText(string text, SharpDX.DirectWrite.TextFormat textFormat, RawRectangleF layoutRect, Brush defaultForegroundBrush)
        {
        }

        public void DrawTextLayout(RawVector2 origin, SharpDX.DirectWrite.TextLayout textLayout, Brush defaultForegroundBrush)
        {
        }

        public void DrawBitmap(Bitmap bitmap, RawRectangleF destinationRectangle, float opacity, BitmapInterpolationMode interpolationMode, RawRectangleF sourceRectangle)
        {
        }
    }

    public class DeviceContext : RenderTarget
    {
        public DeviceContext(Device device, DeviceContextOptions options)
            : base(device.Factory)
        {
        }

        /// <summary>
        /// Setting Target leaves Size at 0 by 0 here, whereas a Direct2D device context takes its
        /// size from the target bitmap.
        /// </summary>
        public Image Target { get; set; }
    }

    public class WicRenderTarget : RenderTarget
    {
        public WicRenderTarget(Factory factory, SharpDX.WIC.Bitmap wicBitmap, RenderTargetProperties renderTargetProperties)
            : base(factory)
        {
            // DpiX and DpiY are ignored and Size is the bitmap's pixel size, whereas Direct2D
            // reports it in device-independent pixels scaled by 96 over the DPI.
            Size = new Size2F(wicBitmap.Size.Width, wicBitmap.Size.Height);
        }
    }

    public class Image : ComObject
    {
    }

    public class Bitmap : Image
    {
        protected Bitmap()
        {
        }

        public Size2 PixelSize { get; protected set; }

        public static Bitmap FromWicBitmap(RenderTarget renderTarget, SharpDX.WIC.BitmapSource wicBitmapSource)
        {
            return new Bitmap() { PixelSize = wicBitmapSource.Size };
        }
    }

    public class Bitmap1 : Bitmap
    {
        /// <summary>
        /// PixelSize stays 0 by 0 here, unlike Direct2D, which gives the bitmap the surface's size.
        /// </summary>
        public Bitmap1(DeviceContext context, SharpDX.DXGI.Surface surface)
        {
        }
    }

    public class Brush : ComObject
    {
    }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(RenderTarget renderTarget, RawColor4 color)
        {
            Color = color;
        }

        public RawColor4 Color { get; set; }
    }

    public class StrokeStyle : ComObject
    {
        public StrokeStyle(Factory factory, StrokeStyleProperties properties)
        {
        }
    }
}
