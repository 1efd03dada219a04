/*
 * Wraps a layout for a prize image and fills in a 300 by 300 default size whenever the stored
 * RectAuto has no width or height.
 */
using System.Xml;

namespace BaseLib
{
    /// <summary>
    /// 奖项图片类型
    /// </summary>
    public class LuckyPrizeImage : DragObject
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public LuckyPrizeImage()
        {
            Layout = new LuckyLayout();
        }
        /// <summary>
        /// 布局数据
        /// </summary>
        public LuckyLayout Layout { get; set; }

        /// <summary>
        /// 从XML节点中载入奖项图片数据
        /// </summary>
        /// <param name="parentNode"></param>
        /// <returns></returns>
        public static LuckyPrizeImage LoadFromXml(XmlNode parentNode, string name)
        {
            LuckyPrizeImage prizeImage = new LuckyPrizeImage();
            XmlNode luckyNode = parentNode.SelectSingleNode(name);
            if (luckyNode == null)
            {
                // With no element, the constructor's layout is kept and given the default size.
                prizeImage.Layout.RectAuto.Width = 300;
                prizeImage.Layout.RectAuto.Height = 300;
            }
            else
            {
                prizeImage.Layout = LuckyLayout.LoadFromXml(luckyNode, "Layout");
                // Each dimension is checked on its own, so a saved RectAuto of width 0 and height
                // 200 loads as 300 by 200.
                if (prizeImage.Layout.RectAuto.Width == 0)
                {
                    prizeImage.Layout.RectAuto.Width = 300;
                }
                if (prizeImage.Layout.RectAuto.Height == 0)
                {
                    prizeImage.Layout.RectAuto.Height = 300;
                }
            }
            return prizeImage;
        }

        /// <summary>
        /// 将奖项图片数据存储到XML中
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        public XmlNode SaveToXml(XmlDocument document, string name)
        {
            XmlElement setting = document.CreateElement(name);
            // Only the layout is written; the element has no other content.
            XmlNode layout = Layout.SaveToXml(document, "Layout");
            setting.AppendChild(layout);
            return setting;
        }
    }
}
