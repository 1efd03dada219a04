/*
 * Pairs a layout with an optional image and saves both under one XML element named by the caller.
 */
using System.Xml;

namespace BaseLib
{
    public class LuckyCustomImage
    {
        /// <summary>
        /// A fresh layout lets SaveToXml call Layout.SaveToXml without a null check.
        /// </summary>
        public LuckyCustomImage()
        {
            Layout = new LuckyLayout();
        }
        /// <summary>
        /// 坐标布局
        /// </summary>
        public LuckyLayout Layout { get; set; }
        /// <summary>
        /// 图片
        /// </summary>
        public LuckyImage Image { get; set; }

        /// <summary>
        /// A missing element keeps the default layout and a null Image. The image is read from a
        /// child with the same name as the element, which is how SaveToXml nests it.
        /// </summary>
        public static LuckyCustomImage LoadFromXml(XmlNode parentNode, string name)
        {
            LuckyCustomImage custom = new LuckyCustomImage();
            XmlNode node = parentNode.SelectSingleNode(name);
            if (node != null)
            {
                  custom.Layout = LuckyLayout.LoadFromXml(node, "Layout");
                  custom.Image = LuckyImage.LoadFromXml(node,name);
            }

            return custom;
        }

        public XmlNode SaveToXml(XmlDocument document, string name)
        {
            XmlNode nodeImage = document.CreateElement(name);

            XmlNode nodeLayout = Layout.SaveToXml(document, "Layout");
            nodeImage.AppendChild(nodeLayout);

            if (Image != null)
            {
                XmlNode nodeItem = Image.SaveToXml(document, name);
                nodeImage.AppendChild(nodeItem);
            }

            return nodeImage;
        }
    }
}
