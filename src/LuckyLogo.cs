/*
 * Pairs a layout with an optional logo image under one named element, delegating the child nodes
 * Layout and Logo to LuckyLayout and LuckyImage.
 */
using System.Xml;

namespace BaseLib
{
    /// <summary>
    /// Logo设置
    /// </summary>
    public class LuckyLogo
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public LuckyLogo()
        {
            // Layout is set from construction on; Image stays null until loaded or assigned.
            Layout = new LuckyLayout();
        }

        /// <summary>
        /// LOGO图片布局
        /// </summary>
        public LuckyLayout Layout { get; set; }
        /// <summary>
        /// LOGO图片
        /// </summary>
        public LuckyImage Image { get; set; }


        /// <summary>
        /// 从XML节点中载入Logo数据
        /// </summary>
        /// <param name="parentNode"></param>
        /// <returns></returns>
        public static LuckyLogo LoadFromXml(XmlNode parentNode, string name)
        {
            LuckyLogo logo = new LuckyLogo();
            XmlNode luckyNode = parentNode.SelectSingleNode(name);
            // A missing element leaves the constructor's layout and no image; when present, Layout
            // takes LuckyLayout's defaults if its own child is missing, and Image is null if there
            // is no Logo child.
            if (luckyNode != null)
            {
                logo.Layout = LuckyLayout.LoadFromXml(luckyNode, "Layout");
                logo.Image = LuckyImage.LoadFromXml(luckyNode, "Logo");
            }
            return logo;
        }

        /// <summary>
        /// 将Logo数据存储到XML中
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        public XmlNode SaveToXml(XmlDocument document, string name)
        {
            XmlElement logo = document.CreateElement(name);
            XmlNode layout = Layout.SaveToXml(document, "Layout");
            logo.AppendChild(layout);
            // Image is skipped when null, so a logo with no image saves and reloads with Image
            // null again.
            if (Image != null)
            {
                XmlNode image = Image.SaveToXml(document, "Logo");
                logo.AppendChild(image);
            }
            return logo;
        }
    }
}
