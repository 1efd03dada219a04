/*
 * Reads and writes the name and pixel size of an image as attributes on a single XML element.
 * LoadFromXml returns null when the element is absent, so holders such as LuckyLogo check for null
 * before saving.
 */
using System;
using System.Linq;
using System.Xml;

namespace BaseLib
{
    public class LuckyImage : DragObject
    {
        public string Name { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }

        public static LuckyImage LoadFromXml(XmlNode node, string name)
        {
            LuckyImage logo = new LuckyImage();
            XmlNode luckyNode = node.SelectSingleNode(name);
            // An absent element yields null, not an empty image.
            if (luckyNode == null)
            {
                return null;
            }
            // A missing Name attribute leaves Name null.
            XmlAttribute nameAttrib = luckyNode.Attributes["Name"];
            if (nameAttrib != null)
            {
                logo.Name = nameAttrib.Value;
            }
            // A Width or Height attribute that is missing or not an integer leaves the property at
            // 0; for example 12px fails TryParse and stays 0.
            XmlAttribute widthAttrib = luckyNode.Attributes["Width"];
            if (widthAttrib != null)
            {
                int width = 0;
                if(Int32.TryParse(widthAttrib.Value, out width))
                {
                    logo.Width = width;
                }
            }
            XmlAttribute heightAttrib = luckyNode.Attributes["Height"];
            if (heightAttrib != null)
            {
                int height = 0;
                if (Int32.TryParse(heightAttrib.Value, out height))
                {
                    logo.Height = height;
                }
            }
            return logo;
        }

        public XmlNode SaveToXml(XmlDocument document, string name)
        {
            XmlElement logoNode = document.CreateElement(name);

            XmlAttribute nameAttrib = document.CreateAttribute("Name");
            nameAttrib.Value = Name;
            logoNode.Attributes.Append(nameAttrib);

            // Width and Height are always written, so an image loaded without them saves back with
            // 0.
            XmlAttribute widthAttrib = document.CreateAttribute("Width");
            widthAttrib.Value = Width.ToString();
            logoNode.Attributes.Append(widthAttrib);

            XmlAttribute heightAttrib = document.CreateAttribute("Height");
            heightAttrib.Value = Height.ToString();
            logoNode.Attributes.Append(heightAttrib);

            return logoNode;            
        }


    }
}
