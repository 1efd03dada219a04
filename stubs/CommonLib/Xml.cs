// 替代厂商公共库 (Ploverinfo.CommonLib) 的 XML 读写部分：只含 BaseLib 调用到的成员。
// Replaces the maker's common library, which no registry serves: XML attribute and rectangle helpers.
using System.Drawing;
using System.Xml;

namespace Ploverinfo.CommonLib.IO
{
    public static class Xml
    {
        /// <summary>
        /// 读取节点属性；属性不存在时返回默认值
        /// </summary>
        public static string ReadStringAttributeValue(XmlNode node, string name, string defaultValue)
        {
            XmlAttribute attrib = node.Attributes[name];
            return attrib == null ? defaultValue : attrib.Value;
        }

        public static void WriteStringAttributeValue(XmlDocument document, XmlNode node, string name, string value)
        {
            XmlAttribute attrib = document.CreateAttribute(name);
            attrib.Value = value;
            node.Attributes.Append(attrib);
        }

        public static bool ReadBoolAttributeValue(XmlNode node, string name, bool defaultValue)
        {
            bool value;
            return bool.TryParse(ReadStringAttributeValue(node, name, null), out value) ? value : defaultValue;
        }

        public static void WriteBoolAttributeValue(XmlDocument document, XmlNode node, string name, bool value)
        {
            WriteStringAttributeValue(document, node, name, value.ToString());
        }

        public static int ReadIntAttributeValue(XmlNode node, string name, int defaultValue)
        {
            int value;
            return int.TryParse(ReadStringAttributeValue(node, name, null), out value) ? value : defaultValue;
        }

        public static void WriteIntAttributeValue(XmlDocument document, XmlNode node, string name, int value)
        {
            WriteStringAttributeValue(document, node, name, value.ToString());
        }

        /// <summary>
        /// 矩形保存在子节点中，X、Y、Width、Height 为其属性；子节点不存在时返回空矩形
        /// </summary>
        public static Rectangle ReadRectangleNode(XmlNode parentNode, string name)
        {
            XmlNode node = parentNode.SelectSingleNode(name);
            if (node == null)
            {
                return Rectangle.Empty;
            }
            return new Rectangle(ReadIntAttributeValue(node, "X", 0), ReadIntAttributeValue(node, "Y", 0),
                ReadIntAttributeValue(node, "Width", 0), ReadIntAttributeValue(node, "Height", 0));
        }

        public static void WriteRectangleNode(XmlDocument document, XmlNode parentNode, string name, Rectangle rect)
        {
            XmlNode node = document.CreateElement(name);
            WriteIntAttributeValue(document, node, "X", rect.X);
            WriteIntAttributeValue(document, node, "Y", rect.Y);
            WriteIntAttributeValue(document, node, "Width", rect.Width);
            WriteIntAttributeValue(document, node, "Height", rect.Height);
            parentNode.AppendChild(node);
        }
    }
}
