/*
 * Extension helpers for System.Drawing geometry and fonts: shifted copies of rectangles and
 * points, conversion between integer and float rectangles, point-in-rectangle and near-edge hit
 * tests, text size measured from the glyph outline, and lookup of a FontStyle by its name.
 */
using System;
using System.Windows.Forms;
using System.Drawing;


namespace BaseLib
{
    public static class UITools
    {
        public static RectangleF AddY(this RectangleF rect, float offset)
        {
            return new RectangleF(rect.Left, rect.Top + offset, rect.Width, rect.Height);
        }

        public static RectangleF AddX(this RectangleF rect, float offset)
        {
            return new RectangleF(rect.Left + offset, rect.Top, rect.Width, rect.Height);
        }
        public static RectangleF AddXY(this RectangleF rect, float offsetX, float offsetY)
        {
            return new RectangleF(rect.Left + offsetX, rect.Top + offsetY, rect.Width, rect.Height);
        }
        public static Rectangle ToInt(this RectangleF rect)
        {
            // Each cast truncates toward zero, so 10.9 becomes 10 and -0.5 becomes 0.
            return new Rectangle((int)rect.Left, (int)rect.Top, (int)rect.Width, (int)rect.Height);
        }
        public static RectangleF ToF(this Rectangle rect)
        {
            return new RectangleF(rect.Left, rect.Top, rect.Width, rect.Height);
        }

        public static Rectangle AddXY(this Rectangle rect, int offsetX, int offsetY)
        {
            return new Rectangle(rect.Left + offsetX, rect.Top + offsetY, rect.Width, rect.Height);
        }
        public static Boolean IsInclude(this Rectangle rect, Point pt, int offset = 1)
        {
            // The comparisons are strict, and offset widens the bounds. With the default 1 and a
            // rectangle at X 10 with width 20, every X from 10 through 30 is inside, so both edges
            // are included.
            if (pt.X < rect.Right + offset &&
               pt.X > rect.Left - offset &&
               pt.Y > rect.Top - offset &&
               pt.Y < rect.Bottom + offset)
            {
                return true;
            }
            return false;
        }

        public static PointF AddX(this PointF point, float offset)
        {
            return new PointF(point.X + offset, point.Y);
        }

        public static PointF AddY(this PointF point, float offset)
        {
            return new PointF(point.X , point.Y+offset);
        }
        public static bool IsIn(this Point point, Rectangle rect)
        {
            // Every comparison is strict, so points exactly on an edge count as outside. For X 10
            // and width 20, only X 11 through 29 pass.
            if (point.X < rect.Right &&
               point.X > rect.Left &&
               point.Y > rect.Top &&
               point.Y < rect.Bottom)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// 当鼠标靠近图片边界时，予以判断
        /// </summary>
        public static bool IsIn(this Point point, Rectangle rect, int offset)
        {
            // Each band starts one pixel before its edge and is 1 + 2 * offset wide, reaching past
            // the edge in one direction only. With Left 10 and offset 3, the left band spans X 9
            // to 16, and the strict IsIn accepts X 10 through 15.
            Rectangle rectL = new Rectangle(rect.Left - 1, rect.Top, 1 + offset * 2, rect.Height);
            if (point.IsIn(rectL))
            {
                return true;
            }
            Rectangle rectR = new Rectangle(rect.Right - 1, rect.Top, 1 + offset * 2, rect.Height);
            if (point.IsIn(rectR))
            {
                return true;
            }
            Rectangle rectU = new Rectangle(rect.Left, rect.Top - 1, rect.Width, 1 + offset * 2);
            if (point.IsIn(rectU))
            {
                return true;
            }
            Rectangle rectD = new Rectangle(rect.Left, rect.Bottom - 1, rect.Width, 1 + offset * 2);
            if (point.IsIn(rectD))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 得到字符串的文字尺寸
        /// </summary>
        public static SizeF MeasureString(this Font font, string text)
        {
            StringFormat textFormat = new StringFormat();
            textFormat.Alignment = StringAlignment.Center;

            System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
            gp.AddString(text, font.FontFamily, (int)font.Style,
                font.Size, new PointF(0, 0), StringFormat.GenericTypographic);
            // The bounds come from the glyph outlines laid out with GenericTypographic, so they
            // measure the tight inked shape.
            RectangleF rectTextR = gp.GetBounds();
            gp.Dispose();
            textFormat.Dispose();
            // One pixel is added to each side and ToSize truncates, so a measured width of 12.3
            // becomes 13.
            return new SizeF(rectTextR.Width + 1, rectTextR.Height + 1).ToSize();
        }

        /// <summary>
        /// 读取字体样式
        /// </summary>
        public static FontStyle ToFontStyle(this string text)
        {
            // Matches a single enum name exactly and case-sensitively, such as Bold. A combined
            // name like "Bold, Italic", or any unknown name, falls back to Regular.
            foreach (FontStyle fs in Enum.GetValues(typeof(FontStyle)))
            {
                if (fs.ToString() == text)
                {
                    return fs;
                }
            }
            return FontStyle.Regular;
        }

      
        /// <summary>
        /// 读取字体样式
        /// </summary>
        public static FontStyle ToFontWeight(this string text)
        {
            // Uses the same exact name lookup as ToFontStyle and returns Regular for unmatched
            // text.
            foreach (FontStyle fs in Enum.GetValues(typeof(FontStyle)))
            {
                if (fs.ToString() == text)
                {
                    return fs;
                }
            }
            return FontStyle.Regular;
        }
    }

}
