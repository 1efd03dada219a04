// 替代渲染器：SharpDX.WIC（Windows 图像组件）中 BaseLib 用到的类型，仅在非 Windows 系统上编译。
// Stand-in for Windows Imaging Component: no pixels are kept, only the sizes that later calls read back;
// a decoded image's size is read from the file by System.Drawing.
using System;
using System.IO;

namespace SharpDX.WIC
{
    public enum BitmapCreateCacheOption
    {
        CacheOnDemand = 1,
    }

    public enum DecodeOptions
    {
        CacheOnDemand = 0,
    }

    public static class PixelFormat
    {
        /// <summary>
        /// New random GUIDs are made on each run, not WIC's fixed format identifiers, so each one
        /// equals only itself.
        /// </summary>
        public static readonly Guid Format32bppPBGRA = Guid.NewGuid();
        public static readonly Guid Format32bppPRGBA = Guid.NewGuid();
    }

    public class ImagingFactory : ComObject
    {
    }

    public class ImagingFactory2 : ImagingFactory
    {
    }

    public class BitmapSource : ComObject
    {
        public Size2 Size { get; protected set; }
    }

    public class Bitmap : BitmapSource
    {
        public Bitmap(ImagingFactory factory, int width, int height, Guid pixelFormat, BitmapCreateCacheOption option)
        {
            Size = new Size2(width, height);
        }
    }

    public class BitmapFrameDecode : BitmapSource
    {
        internal BitmapFrameDecode(Size2 size)
        {
            Size = size;
        }
    }

    public class BitmapDecoder : ComObject
    {
        private Size2 size;

        public BitmapDecoder(ImagingFactory factory, Stream stream, DecodeOptions options)
        {
            using (var img = System.Drawing.Image.FromStream(stream))
            {
                size = new Size2(img.Width, img.Height);
            }
        }

        public BitmapFrameDecode GetFrame(int index)
        {
            return new BitmapFrameDecode(size);
        }
    }

    public class FormatConverter : BitmapSource
    {
        public FormatConverter(ImagingFactory factory)
        {
        }

        public void Initialize(BitmapSource source, Guid destinationFormat)
        {
            Size = source.Size;
        }
    }
}
