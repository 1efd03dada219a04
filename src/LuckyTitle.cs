/*
 * Holds a caption with its font, scroll flag and layout, and copies or stores them; caption and
 * scroll flag are attributes while font and layout are child elements.
 */
using System.Linq;
using System.Xml;
using System.Drawing;

namespace BaseLib
{
    /// <summary>
    /// 标题文本
    /// </summary>
    public class LuckyTitle : DragObject
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public LuckyTitle()
        {
            Layout = new LuckyLayout();
        }

        /// <summary>
        /// 克隆当前对象
        /// </summary>
        /// <returns></returns>
        public LuckyTitle Clone()
        {
            // Layout is cloned rather than shared, and Font only when present, so the copy can be
            // edited without changing this title; Layout must not be null here.
            LuckyTitle title = new LuckyTitle();
            title.Caption = Caption;
            title.IsScroll = IsScroll;
            title.Layout = Layout.Clone();
            if (Font != null)
            {
                title.Font = Font.Clone();
            }
            return title;
        }


        /// <summary>
        /// 显示的标题
        /// </summary>
        public string Caption { get; set; }
        /// <summary>
        /// 字体
        /// </summary>
        public LuckyFont Font { get; set; }
        /// <summary>
        /// 是否滚动
        /// </summary>
        public bool IsScroll { get; set; }
        /// <summary>
        /// 布局数据
        /// </summary>
        public LuckyLayout Layout { get; set; }

        /// <summary>
        /// 从XML节点中载入标题数据
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public static LuckyTitle LoadFromXml(XmlNode node, string name)
        {
            LuckyTitle title = new LuckyTitle();
            XmlNode luckyNode = node.SelectSingleNode(name);
            // Without the element, a placeholder caption and a fresh layout are used and Font
            // stays null.
            if (luckyNode == null)
            {
                title.Caption = "此处输入内容";
                title.IsScroll = false;
                title.Layout = new LuckyLayout();
            }
            else
            {
                // A missing Caption attribute leaves Caption null.
                XmlAttribute contxtAttrib = luckyNode.Attributes["Caption"];
                if (contxtAttrib != null)
                {
                    title.Caption = contxtAttrib.Value;
                }
                // LuckyFont.LoadFromXml always returns a font, using its size 48 defaults when no
                // Font child exists, so a title saved without a font reloads with one.
                title.Font = LuckyFont.LoadFromXml(luckyNode, "Font");
                title.IsScroll = Ploverinfo.CommonLib.IO.Xml.ReadBoolAttributeValue(luckyNode, "IsScroll", false);
                title.Layout = LuckyLayout.LoadFromXml(luckyNode, "Layout");
            }
            return title;
        }

        /// <summary>
        /// 将标题数据存储到XML中
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        public XmlNode SaveToXml(XmlDocument document, string name)
        {
            XmlNode titleNote = document.CreateElement(name);
            XmlAttribute textAttrib = document.CreateAttribute("Caption");
            textAttrib.Value = Caption;
            titleNote.Attributes.Append(textAttrib);

            // Font and Layout are optional on save; a null Layout writes no child, and the next
            // load then gives the zeroed, shown layout.
            if (Font != null)
            {
                XmlNode font = Font.SaveToXml(document, "Font");
                titleNote.AppendChild(font);
            }

            // Written as an attribute to match the ReadBoolAttributeValue call in LoadFromXml.
            Ploverinfo.CommonLib.IO.Xml.WriteBoolAttributeValue(document, titleNote, "IsScroll", IsScroll);

            if (Layout != null)
            {
                XmlNode layout = Layout.SaveToXml(document, "Layout");
                titleNote.AppendChild(layout);
            }
            return titleNote;
        }
    }
}
