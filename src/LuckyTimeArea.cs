/*
 * Holds the font and layout of the time display and reads or writes them as Font and Layout
 * children of a named element.
 */
using System.Xml;
using System.Drawing;

namespace BaseLib
{
    /// <summary>
    /// 当前时间区
    /// </summary>
    public class LuckyTimeArea : DragObject
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public LuckyTimeArea()
        {
            // Only the layout is created here; Font stays null until LoadFromXml or the caller
            // sets it, and SaveToXml needs both.
            Layout = new LuckyLayout();
        }

        /// <summary>
        /// 字体
        /// </summary>
        public LuckyFont Font { get; set; }
        /// <summary>
        /// 布局数据
        /// </summary>
        public LuckyLayout Layout { get; set; }

        /// <summary>
        /// 从XML节点中载入时间区数据
        /// </summary>
        /// <param name="parentNode"></param>
        /// <returns></returns>
        public static LuckyTimeArea LoadFromXml(XmlNode parentNode, string name)
        {
            LuckyTimeArea title = new LuckyTimeArea();
            XmlNode luckyNode = parentNode.SelectSingleNode(name);
            if (luckyNode == null)
            {
                // Without the element, this font replaces LuckyFont's constructor defaults for
                // size, colour and family, keeps Position MM from that constructor, and the layout
                // from this constructor is kept.
                title.Font = new LuckyFont()
                {
                    Color = System.Drawing.Color.Yellow,
                    Family = "黑体",
                    Size = 36,
                    Style = System.Drawing.FontStyle.Regular,
                    Weight = System.Drawing.FontStyle.Regular
                };
            }
            else
            {
                // With the element present, each child takes its own loader's defaults when
                // missing, so neither Font nor Layout ends up null on this path.
                title.Font = LuckyFont.LoadFromXml(luckyNode, "Font");
                title.Layout = LuckyLayout.LoadFromXml(luckyNode, "Layout");
            }
            return title;
        }

        /// <summary>
        /// 将时间区数据存储到XML中
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        public XmlNode SaveToXml(XmlDocument document, string name)
        {
            XmlElement setting = document.CreateElement(name);
            XmlNode font = Font.SaveToXml(document, "Font");
            setting.AppendChild(font);
            XmlNode layout = Layout.SaveToXml(document, "Layout");
            setting.AppendChild(layout);
            return setting;
        }
    }
}
