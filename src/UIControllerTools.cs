/*
 * Builds string keys for ResourceCache entries from a category and a text form of the resource's
 * inputs, so equal inputs always yield the same key. Bitmap, brush, pen and font keys go through
 * combine_key; the marquee key is formatted directly and embeds the font key.
 */
using Ploverinfo.CommonLib.App.Cryptography;
using System.Web;
using System.Drawing;
using System.Windows.Forms;
using SharpDX; 
using SharpDX.Mathematics;
using SharpDX.Mathematics.Interop;
using System.Runtime.Serialization.Formatters.Binary;
using SharpDX.DXGI;
using SharpDX.Direct3D11;
using SharpDX.Direct3D;
using SharpDX.Direct2D1;
using SharpDX.DirectWrite; 
using SharpDX.WIC;
using Ploverinfo.CommonLib.Image;
using Bitmap = System.Drawing.Bitmap;
namespace BaseLib
{
    public static class UIControllerTools
	{
		public static string get_bitmap_key(string filepath)
		{			
			return ResourceCache.Manager.combine_key("Bitmap", filepath);
		}

        public static string get_bitmap_key(string filepath, Size size)
        {
            // E.g. path a.png with Size(0, 32) gives a.png.0x32, so each scaling of a file gets
            // its own entry.
            string res = string.Format("{0}.{1}x{2}", filepath,size.Width,size.Height);
            return ResourceCache.Manager.combine_key("Bitmap", res);
        }

		public static string get_brush_key(this Color color)
		{
			return ResourceCache.Manager.combine_key("Brush.Color", color.ToString());
		}

		public static string get_pen_key(this Color color, bool isDrag)
		{
			// The drag flag changes the category, so one color has two separate pen keys.
			return ResourceCache.Manager.combine_key("Pen.Color" + (isDrag ? ".Drag" : ""), color.ToString());
		}

		public static string get_key(this LuckyFont lf)
		{
			if (lf == null)
			{
				return "";
			}
			// Two fonts that agree on family, size, style, weight and color share one cache key,
			// and so one cached font.
			string res = string.Format("{0}-{1}-{2}-{3}-{4}", lf.Family, lf.Size, lf.Style.ToString(), lf.Weight.ToString(), lf.Color.ToString());
			return ResourceCache.Manager.combine_key("Font", res);
		}

		public static string get_marquee_key(string usage,string text, LuckyFont lf)
		{
			//使用MD5摘要以避免系统对字符串长度的限制
			return string.Format("Marquee.{0}-{1}-{2}", usage, MD5.Encrypt16(text), get_key(lf));
		}
	}
}
