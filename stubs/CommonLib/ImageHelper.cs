// 替代厂商公共库 (Ploverinfo.CommonLib) 的图片部分：只含 BaseLib 调用到的成员。
// Replaces the maker's common library, which no registry serves.
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Ploverinfo.CommonLib.Image
{
    public static class ImageHelper
    {
        public static System.Drawing.Image LoadFromFile(string filepath)
        {
            return System.Drawing.Image.FromFile(filepath);
        }

        /// <summary>
        /// 缩放出新图片；宽或高为0时按原图比例由另一边算出
        /// </summary>
        public static System.Drawing.Image Zoom(System.Drawing.Image img, int width, int height)
        {
            if (width == 0)
            {
                width = img.Width * height / img.Height;
            }
            else if (height == 0)
            {
                height = img.Height * width / img.Width;
            }
            Bitmap bmp = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(img, 0, 0, width, height);
            }
            return bmp;
        }
    }
}
