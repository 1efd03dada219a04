/*
 * Holds the default rectangle color, light gray, as a mutable static field.
 */
using System.Drawing;

namespace BaseLib.Const
{
    public class ColorDefine
    {
        public static Color Rectangle = Color.LightGray;
    }
}
