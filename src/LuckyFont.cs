/*
 * Holds the font settings used to draw a piece of text and works out where that text goes inside a
 * rectangle. Style, Weight and StrikeOut each keep their own FontStyle flag rather than one
 * combined value. getPosition turns the Position value and a measured text size into the top-left
 * point to draw at. LoadFromXml and SaveToXml map Family, Size, Style, Weight, Color, StrikeOut
 * and Position to child elements of one named node, using the same element names in both
 * directions.
 */
using System;
using System.Xml;
using System.Drawing;

namespace BaseLib
{
    /// <summary>
    /// 文本显示字体
    /// </summary>
    public class LuckyFont
    {
        /// <summary>
        /// Defaults for a font built in code: size 14, white, every style flag Regular, centred
        /// with MM. LoadFromXml uses other defaults when the whole node is missing, but keeps these
        /// for any single child element that is absent.
        /// </summary>
        public LuckyFont()
        {
            Family = "宋体";
            Size = 14;
            Style = System.Drawing.FontStyle.Regular;
            Weight = System.Drawing.FontStyle.Regular;
            StrikeOut = System.Drawing.FontStyle.Regular;
            Color = System.Drawing.Color.White;
            Position = ShowPosition.MM;
        }

        /// <summary>
        /// 克隆一个新对象
        /// </summary>
        /// <returns></returns>
        public LuckyFont Clone()
        {
            // Builds a separate instance with the same values; FontStyle, Color and ShowPosition
            // are value types and Family is an immutable string, so changing the clone does not
            // touch this font.
            return new LuckyFont()
            {
                Family = Family,
                Size = Size,
                Style = Style,
                Weight = Weight,
                Color = Color,
                ClearType = ClearType,
                StrikeOut = StrikeOut,
                Position = Position
            };
        }
        /// <summary>
        /// 文本字体
        /// </summary>
        public string Family { get; set; }
        /// <summary>
        /// 文本字体大小
        /// </summary>
        public float Size { get; set; }
        /// <summary>
        /// 字体风格
        /// </summary>
        public FontStyle Style { get; set; }
        /// <summary>
        /// 字体磅数
        /// </summary>
        public FontStyle Weight { get; set; }
        /// <summary>
        /// 字体颜色
        /// </summary>
        public Color Color { get; set; }
        /// <summary>
        /// 是否消除锯齿
        /// </summary>
        public bool ClearType { get; set; }
        /// <summary>
        /// 删除线
        /// </summary>
        public FontStyle StrikeOut { get; set; }
        /// <summary>
        /// 文本位置
        /// </summary>
        public ShowPosition Position { get; set; }

        /// <summary>
        /// 拷贝数据
        /// </summary>
        /// <param name="lf"></param>
        public void CopyFrom(LuckyFont lf)
        {
            // Overwrites this instance's values from lf in place, so every holder of this object
            // sees the change; lf must not be null.
            Size = lf.Size;

            Family = lf.Family;
            Style = lf.Style;
            Weight = lf.Weight;
            Color = lf.Color;
            StrikeOut = lf.StrikeOut;

            Position = lf.Position;
        }

        /// <summary>
        /// 获取绘制文本的坐标位置
        /// </summary>
        /// <param name="rect"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        public PointF getPosition(RectangleF rect, SizeF size)
        {
            // Each axis is worked out on its own: the first switch picks y from the top, middle or
            // bottom part of Position and the second picks x from the left, middle or right part.
            // For rect (10,20,200,100) and size (50,30), MM gives y = 20 + (50 - 15) = 55 and x =
            // 10 + 100 - 25 = 85, and RD gives y = 120 - 30 = 90 and x = 210 - 50 = 160.
            float x, y;
            switch (Position)	//垂直方向坐标
            {
                case ShowPosition.LT:
                case ShowPosition.MT:
                case ShowPosition.RT:
                    y = rect.Top;
                    break;
                case ShowPosition.LM:
                case ShowPosition.MM:
                case ShowPosition.RM:
                    // When the text is taller than the rectangle, centring would start above
                    // rect.Top, so y is clamped and the text overflows downward instead. Height
                    // 150 in a rect of height 100 at top 20 gives 20 + (50 - 75) = -5, clamped to
                    // 20.
                    y = rect.Top + (rect.Height / 2 - size.Height / 2);
                    if (y < rect.Top)
                        y = rect.Top;
                    break;
                case ShowPosition.LD:
                case ShowPosition.MD:
                case ShowPosition.RD:
                    // Aligns the text bottom with the rectangle bottom, with the same clamp so
                    // tall text keeps its top edge inside rather than being pushed above the
                    // rectangle.
                    y = rect.Bottom - size.Height;
                    if (y < rect.Top)
                        y = rect.Top;
                    break;
                // Any value outside the nine named positions is drawn from the top edge.
                default:
                    y = rect.Top;
                    break;
            }
            switch (Position)	//水平方向坐标
            {
                case ShowPosition.LT:
                case ShowPosition.LM:
                case ShowPosition.LD:
                    x = rect.Left;
                    break;
                case ShowPosition.MT:
                case ShowPosition.MM:
                case ShowPosition.MD:
                    // Centres horizontally, clamped to rect.Left when the text is wider than the
                    // rectangle.
                    x = rect.Left + rect.Width / 2 - size.Width / 2;
                    if (x < rect.Left)
                        x = rect.Left;
                    break;
                case ShowPosition.RT:
                case ShowPosition.RM:
                case ShowPosition.RD:
                    // Right-aligns; text wider than the rectangle starts at rect.Left instead.
                    x = rect.Right - size.Width;
                    if (x < rect.Left)
                        x = rect.Left;
                    break;
                // Values outside the named positions start at the left edge.
                default:
                    x = rect.Left;
                    break;
            }
            return new PointF(x, y);
        }

        /// <summary>
        /// 从XML节点数据中载入字体数据
        /// </summary>
        /// <param name="node"></param>
        public static LuckyFont LoadFromXml(XmlNode node, string name = "Font")
        {
            // Starts from the constructor defaults, so any child element that is absent keeps its
            // default, and a child element that appears twice is applied in document order with
            // the last one winning.
            LuckyFont retVal = new LuckyFont();

            // 加载数据
            XmlNode parentNode = node.SelectSingleNode(name);
            // With no node of that name at all, a separate set of defaults is returned: size 48,
            // yellow, Regular flags and centred.
            if (parentNode == null)
            {
                retVal.Size = 48;
                retVal.Family = "黑体";
                retVal.Style = System.Drawing.FontStyle.Regular;
                retVal.Weight = System.Drawing.FontStyle.Regular;
                retVal.Color = System.Drawing.Color.Yellow;
                retVal.StrikeOut = System.Drawing.FontStyle.Regular;
                retVal.Position = ShowPosition.MM;
                return retVal;
            }

            // Child element names are matched exactly; unknown names fall through the switch and
            // are ignored.
            foreach (XmlNode n in parentNode.ChildNodes)
            {
                switch (n.Name)
                {
                    case "Family":
                        {
                            retVal.Family = n.InnerText;
                        }
                        break;
                    case "Size":
                        {
                            float sz = 0;
                            // Parsed with the invariant culture to match SaveToXml. A value of
                            // zero or below becomes 14 and text that does not parse becomes 48;
                            // for example 0 gives 14 and abc gives 48.
                            if (float.TryParse(n.InnerText, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out sz))
                            {
                                if (sz <= 0)
                                    sz = 14;
                                retVal.Size = sz;
                            }
                            else
                            {
                                retVal.Size = 48;
                            }
                        }
                        break;
                    case "Style":
                        {
                            // Only the exact text Italic sets italic; any other text, including
                            // Bold, loads as Regular. SaveToXml writes FontStyle.ToString, which
                            // is Italic or Regular for these two values.
                            if (n.InnerText == "Italic")
                                retVal.Style = System.Drawing.FontStyle.Italic;
                            else
                                retVal.Style = System.Drawing.FontStyle.Regular;
                        }
                        break;
                    case "Weight":
                        {
                            // Only the exact text Bold sets bold; everything else, including an
                            // empty element, gives Regular.
                            if (n.InnerText == "Bold")
                                retVal.Weight = System.Drawing.FontStyle.Bold;
                            else
                                retVal.Weight = System.Drawing.FontStyle.Regular;
                        }
                        break;
                    case "Color":
                        {
                            // Accepts the HTML colour forms ColorTranslator reads, such as #RRGGBB
                            // or a known colour name; text it cannot read makes it throw, and the
                            // exception leaves LoadFromXml.
                            retVal.Color = System.Drawing.ColorTranslator.FromHtml(n.InnerText);
                        }
                        break;
                    case "StrikeOut":
                        {
                            // 1 turns strikeout on; every other value, including the 0 that
                            // SaveToXml writes, turns it off.
                            if (n.InnerText == "1")
                            {
                                retVal.StrikeOut = System.Drawing.FontStyle.Strikeout;
                            }
                            else
                            {
                                retVal.StrikeOut = System.Drawing.FontStyle.Regular;
                            }
                        }
                        break;
                    case "Position":
                        {
                            // The text must be a ShowPosition member name such as MM, as SaveToXml
                            // writes it, since Enum.Parse is called without ignoring case; an
                            // unknown or empty name throws ArgumentException.
                            retVal.Position = (ShowPosition)Enum.Parse(typeof(ShowPosition), n.InnerText);
                        }
                        break;
                }
            }
            return retVal;
        }

        /// <summary>
        /// 将字体相关信息存储到XML文件中
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        public XmlNode SaveToXml(XmlDocument document, string name = "Font")
        {
            // Builds a detached element; the caller appends the returned node where it belongs in
            // document.
            XmlElement font = document.CreateElement(name);

            XmlNode family = document.CreateElement("Family");
            family.InnerText = Family;
            font.AppendChild(family);
            XmlNode size = document.CreateElement("Size");
            // Written in the invariant culture, which LoadFromXml also reads, so the file reads back
            // the same way under any culture.
            size.InnerText = Size.ToString(System.Globalization.CultureInfo.InvariantCulture);
            font.AppendChild(size);
            XmlNode style = document.CreateElement("Style");
            style.InnerText = Style.ToString();
            font.AppendChild(style);
            XmlNode weight = document.CreateElement("Weight");
            weight.InnerText = Weight.ToString();
            font.AppendChild(weight);
            XmlNode color = document.CreateElement("Color");
            color.InnerText = System.Drawing.ColorTranslator.ToHtml(Color);
            font.AppendChild(color);
            XmlNode strick = document.CreateElement("StrikeOut");
            // Stored as 1 or 0 rather than the enum name, matching the check in LoadFromXml.
            strick.InnerText = StrikeOut == FontStyle.Strikeout ? "1" : "0";
            font.AppendChild(strick);

            XmlNode position = document.CreateElement("Position");
            // Writes the enum member name so Enum.Parse in LoadFromXml can read it back.
            position.InnerText = Enum.GetName(typeof(ShowPosition), Position);
            font.AppendChild(position);

            return font;
        }
    }
}
