// 替代渲染器：SharpDX.DirectWrite 中 BaseLib 用到的类型，仅在非 Windows 系统上编译。
// Stand-in for DirectWrite: text is not drawn; TextLayout.Metrics is the text's size in the format's
// family and size, measured with System.Drawing.
using System.Drawing;

namespace SharpDX.DirectWrite
{
    public enum FontWeight
    {
        Normal = 400,
        Bold = 700,
    }

    public enum FontStyle
    {
        Normal = 0,
        Oblique = 1,
        Italic = 2,
    }

    public struct TextMetrics
    {
        public float Left;
        public float Top;
        public float Width;
        public float Height;
    }

    public class Factory : ComObject
    {
    }

    public class TextFormat : ComObject
    {
        public TextFormat(Factory factory, string fontFamilyName, float fontSize)
            : this(factory, fontFamilyName, FontWeight.Normal, FontStyle.Normal, fontSize)
        {
        }

        public TextFormat(Factory factory, string fontFamilyName, FontWeight fontWeight, FontStyle fontStyle, float fontSize)
        {
            FontFamilyName = fontFamilyName;
            FontWeight = fontWeight;
            FontStyle = fontStyle;
            FontSize = fontSize;
        }

        public string FontFamilyName { get; private set; }
        public FontWeight FontWeight { get; private set; }
        public FontStyle FontStyle { get; private set; }
        public float FontSize { get; private set; }
    }

    public class TextLayout : ComObject
    {
        public TextLayout(Factory factory, string text, TextFormat textFormat, float maxWidth, float maxHeight)
        {
            System.Drawing.FontStyle style = System.Drawing.FontStyle.Regular;
            if (textFormat.FontWeight == FontWeight.Bold)
            {
                style |= System.Drawing.FontStyle.Bold;
            }
            // Oblique and Italic both become GDI+ Italic, which has no oblique style, while
            // DirectWrite keeps them apart.
            if (textFormat.FontStyle != FontStyle.Normal)
            {
                style |= System.Drawing.FontStyle.Italic;
            }
            using (var font = new Font(textFormat.FontFamilyName, textFormat.FontSize, style, GraphicsUnit.Pixel))
            using (var bmp = new System.Drawing.Bitmap(1, 1))
            using (var g = Graphics.FromImage(bmp))
            {
                // 超过最大宽度时换行，与 DirectWrite 的排版一致
                SizeF size = g.MeasureString(text, font, new SizeF(maxWidth, maxHeight));
                // Left and Top stay 0, and the size comes from GDI+ measuring rather than
                // DirectWrite's own layout.
                Metrics = new TextMetrics() { Width = size.Width, Height = size.Height };
            }
        }

        public TextMetrics Metrics { get; private set; }
    }
}
