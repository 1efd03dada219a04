/*
 * Default LuckyLayout values for the title, subtitle and logo, plus a button height and a
 * scroll-area scale. All three layouts are shown with zero spacing and no horizontal offset. They
 * differ in vertical offset (10, 80 and 0), and the logo also sets RectAuto to a 40 by 40
 * rectangle at (20, 20). These are shared static instances, so a change made through one is seen
 * by every reader.
 */
namespace BaseLib.Const.Default
{
    public class Layout
    {
        public static LuckyLayout Title = new LuckyLayout()
        {
            IsShow = true,
            XOffset = 0,
            YOffset = 10,
            SpaceTop = 0,
            SpaceBottom = 0,
            SpaceLeft = 0,
            SpaceRight = 0,
        };

        public static LuckyLayout SubTitle = new LuckyLayout()
        {
            IsShow = true,
            XOffset = 0,
            YOffset = 80,
            SpaceTop = 0,
            SpaceBottom = 0,
            SpaceLeft = 0,
            SpaceRight = 0,
        };

        public static LuckyLayout Logo = new LuckyLayout()
        {
            IsShow = true,
            XOffset = 0,
            YOffset = 0,
            SpaceTop = 0,
            SpaceBottom = 0,
            SpaceLeft = 0,
            SpaceRight = 0,
            RectAuto = new System.Drawing.Rectangle(20,20,40,40),
        };

        public static int ButtonHeight = 40;

        public static float ScrollAreaScale = 0.8f;
    }
}
