/*
 * Reads and writes an icon group's folder name and layout as an XML element. It falls back to a
 * default folder name when the element or its FolderName attribute is missing or empty.
 */
using System.Xml;
using System.Windows.Forms;

namespace BaseLib
{
    public class LuckyIcons : DragObject
    {
        public string FolderName { get; set; }

        public LuckyLayout Layout { get; set; }
        public static LuckyIcons LoadFromXml(XmlNode nodeParent, string name)
        {
            LuckyIcons icons = new LuckyIcons();
            XmlNode node = nodeParent.SelectSingleNode(name);
            if (node == null)
            {
                // Without the element a new default layout is created, so Layout is not null after
                // this branch.
                icons.Layout = new LuckyLayout();
                icons.FolderName = "系统默认";
            }
            else
            {
                icons.Layout = LuckyLayout.LoadFromXml(node, "Layout");
                icons.FolderName = Ploverinfo.CommonLib.IO.Xml.ReadStringAttributeValue(node, "FolderName", "");
                if (string.IsNullOrEmpty(icons.FolderName))
                {
                    icons.FolderName = "系统默认";
                }
            }
           
            return icons;
        }
        public XmlNode SaveToXml(XmlDocument document, string name)
        {
            XmlNode nodeIcons = document.CreateElement(name);

            Ploverinfo.CommonLib.IO.Xml.WriteStringAttributeValue(document, nodeIcons, "FolderName", FolderName);
            // A null Layout is skipped, and the saved element then carries only the FolderName
            // attribute.
            if (this.Layout != null)
            {
                XmlNode nodeLayout = Layout.SaveToXml(document, "Layout");
                nodeIcons.AppendChild(nodeLayout);
            }
            return nodeIcons;
        }
    }
}
