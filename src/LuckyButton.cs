/*
 * Reads and writes a button's image folder name and layout as an XML element. LoadFromXml always
 * returns a button, falling back to a default layout, and to a fixed default folder name when the
 * element is missing or its FolderName attribute is empty.
 */
using System.Xml;

namespace BaseLib
{
    public class LuckyButton:DragObject
    {
        /// <summary>
        /// 图片父目录名字
        /// </summary>
        public string FolderName { get; set; }
        /// <summary>
        /// 坐标布局
        /// </summary>
        public LuckyLayout Layout { get; set; }

        public static LuckyButton LoadFromXml(XmlNode nodeParent, string name)
        {
            LuckyButton btn = new LuckyButton();
            XmlNode node = nodeParent.SelectSingleNode(name);
            if (node == null)
            {
                btn.Layout = new LuckyLayout();
                btn.FolderName = "系统默认";
            }
            else
            {
                btn.Layout = LuckyLayout.LoadFromXml(node, "Layout");
                btn.FolderName =Ploverinfo.CommonLib.IO.Xml.ReadStringAttributeValue(node,"FolderName","");
                if (string.IsNullOrEmpty(btn.FolderName))
                {
                    btn.FolderName = "系统默认";
                }
            }

            return btn;
        }

        /// <summary>
        /// Writes FolderName as an attribute and adds a Layout child only when Layout is set, using
        /// the names LoadFromXml reads.
        /// </summary>
        public XmlNode SaveToXml(XmlDocument document, string name)
        {
            XmlNode nodeBtn = document.CreateElement(name);

            Ploverinfo.CommonLib.IO.Xml.WriteStringAttributeValue(document,nodeBtn,"FolderName",FolderName);

            if (Layout != null)
            {
                XmlNode nodeLayout = Layout.SaveToXml(document, "Layout");
                nodeBtn.AppendChild(nodeLayout);
            }

            return nodeBtn;
        }
    }
}
