/*
 * Groups a prize image and a prize title under one named element, loading and saving each through
 * its own class under the child names Image and Title.
 */
using System.Xml;

namespace BaseLib
{
    /// <summary>
    /// 奖品设置
    /// </summary>
    public class LuckyItemDescription
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public LuckyItemDescription()
        {
        }

        /// <summary>
        /// 奖品图片
        /// </summary>
        public LuckyPrizeImage Image { get; set; }
        /// <summary>
        /// 奖品标题
        /// </summary>
        public LuckyTitle Title { get; set; }

        /// <summary>
        /// 从XML节点中载入奖品设置数据
        /// </summary>
        /// <param name="parentNode"></param>
        /// <returns></returns>
        public static LuckyItemDescription LoadFromXml(XmlNode parentNode, string name)
        {
            LuckyItemDescription setting = new LuckyItemDescription();
            XmlNode luckyNode = parentNode.SelectSingleNode(name);
            // With no element, defaults are built directly: a 300 by 300 image area and a title
            // with no caption or font, which differs from the placeholder caption
            // LuckyTitle.LoadFromXml gives when only the Title child is missing.
            if (luckyNode == null)
            {
                setting.Image = new LuckyPrizeImage();
                setting.Image.Layout.RectAuto.Width = 300;
                setting.Image.Layout.RectAuto.Height = 300;
                setting.Title = new LuckyTitle();
            }
            else
            {
                // Both loaders always return an instance, so Image and Title are set after
                // loading, which SaveToXml relies on.
                setting.Image = LuckyPrizeImage.LoadFromXml(luckyNode, "Image");
                setting.Title = LuckyTitle.LoadFromXml(luckyNode, "Title");
            }
            return setting;
        }

        /// <summary>
        /// 将奖品设置数据存储到XML中
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        public XmlNode SaveToXml(XmlDocument document, string name)
        {
            XmlElement setting = document.CreateElement(name);
            // Image and Title must be set; a description built with the constructor alone has
            // neither.
            XmlNode image = Image.SaveToXml(document, "Image");
            setting.AppendChild(image);

            XmlNode title = Title.SaveToXml(document, "Title");
            setting.AppendChild(title);

            return setting;
        }
    }
}
