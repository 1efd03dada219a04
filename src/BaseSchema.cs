/*
 * Hit-tests a point against the layouts of a schema's button, title and subtitle. The point is
 * made relative to its screen in full-screen mode, or to the schema manager's bounds otherwise,
 * before the layout's IsIn is asked. Controller and UIManager are reached through sm, so sm must
 * be set before they are read.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BaseLib
{
    public class BaseSchema
    {
        public BaseSchemaManager sm;

        public BaseController Controller { get { return sm.uiManager.Controller; } }

        public BaseUIManager UIManager { get { return sm.uiManager; } }

        public LuckyButton Button { get; set; }

        public LuckyTitle Title { get; set; }

        public LuckyTitle SubTitle { get; set; }

        public virtual void Draw(float width, float height)
        {
        }

        public bool is_in(Point pt, LuckyLayout ll)
        {
            if (sm == null)
            {
                // Without a schema manager, no point is inside anything.
                return false;
            }
            if (sm.IsFullScreen)
            {
                //求相对于所在屏幕的位置
                Screen screen = Screen.FromPoint(pt);
                // Point is a struct, so this shift changes only the local copy; e.g. on a screen
                // whose Bounds.X is 1920, a point at X 2000 becomes 80.
                pt.X = pt.X - screen.Bounds.X;
                pt.Y = pt.Y - screen.Bounds.Y;
            }
            else
            {
                pt.X = pt.X - (int)sm.Bounds.Left;
                pt.Y = pt.Y - (int)sm.Bounds.Top;
            }
            return ll.IsIn(pt, 1);
        }

        public bool IsInButton(Point pt)
        {
            return is_in(pt, Button.Layout);
        }

        public bool IsInSubTitle(Point pt)
        {
            return is_in(pt, SubTitle.Layout);
        }

        public bool IsInTitle(Point pt)
        {
            return is_in(pt, Title.Layout);
        }
    }
}
