/*
 * Stores one music name as the Name attribute of a named element, with a caller-supplied default
 * used when the element is missing.
 */
using System.Linq;
using System.Xml;

namespace BaseLib
{
    public class LuckyMusic
    {
        public string Name { get; set; }

        public static LuckyMusic LoadFromXml(XmlNode node, string name, string dfValue = "")
        {
            LuckyMusic music = new LuckyMusic();
            XmlNode luckyNode = node.SelectSingleNode(name);
            // Only a missing element uses dfValue; an element without a Name attribute leaves Name
            // null.
            if (luckyNode == null)
            {
                music.Name = dfValue;
                return music;
            }
            XmlAttribute nameAttrib = luckyNode.Attributes["Name"];
            if (nameAttrib != null)
            {
                music.Name = nameAttrib.Value;
            }
            return music;
        }

        public XmlNode SaveToXml(XmlDocument document, string name)
        {
            XmlElement logoNode = document.CreateElement(name);

            XmlAttribute nameAttrib = document.CreateAttribute("Name");
            nameAttrib.Value = Name;
            logoNode.Attributes.Append(nameAttrib);

            return logoNode;
        }
    }
}
