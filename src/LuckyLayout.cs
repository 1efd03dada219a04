/*
 * Holds the placement of one screen element and lets the user move it or widen its margins by
 * dragging in design mode. RectAuto is the base rectangle, XOffset and YOffset shift it to give
 * RectOwn, and the four Space fields pad that to give RectOccupy, which the hit tests, outline and
 * drag handles use. A drag runs as PreDrag, which records the start offset, mouse point and the
 * handle under it, then DrawDragLines while the drag is marked as in progress, then EndDrag, which
 * turns the mouse movement into new offsets or spaces. LoadFromXml and SaveToXml keep RectAuto as
 * a child node and the other values as attributes.
 */
using System.Xml;
using System.Drawing;

namespace BaseLib
{
    public class LuckyLayout : DragObject
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public LuckyLayout()
        {
            // A layout built in code starts shown, whereas LoadFromXml with a node present uses
            // false when IsShow is absent.
            IsShow = true;
        }

        /// <summary>
        /// 克隆一个当前对象
        /// </summary>
        /// <returns></returns>
        public LuckyLayout Clone()
        {
            // The copy starts from the constructor, so IsShow is true on it, and then takes this
            // layout's offsets and spaces through CopyFrom.
            LuckyLayout f = new LuckyLayout();
            f.CopyFrom(this);
            return f;
        }

        public void CopyFrom(LuckyLayout ll)
        {
            // Copies the offset and space values, which are the ones drag editing in EndDrag
            // changes.
            XOffset = ll.XOffset;
            YOffset = ll.YOffset;

            SpaceTop = ll.SpaceTop;
            SpaceBottom = ll.SpaceBottom;
            SpaceLeft = ll.SpaceLeft;
            SpaceRight = ll.SpaceRight;
        }   

        /// <summary>
        /// 将布局清空
        /// </summary>
        public void Clear()
        {
            // Resets offsets and spaces to zero, so RectOwn and RectOccupy both equal RectAuto
            // again; RectAuto and IsShow are left as they are.
            YOffset = XOffset = SpaceLeft = SpaceTop = SpaceRight = SpaceBottom = 0;
        }

        /// <summary>
        /// Shift of the element from RectAuto in pixels, changed by dragging inside the element.
        /// </summary>
        public int XOffset;
        public int YOffset;
        /// <summary>
        /// Margins added around RectOwn on each side to form RectOccupy, changed by dragging the
        /// edges or corners; EndDrag refuses a change that leaves RectOccupy under 10 pixels either
        /// way.
        /// </summary>
        public int SpaceTop;
        public int SpaceBottom;
        public int SpaceLeft;
        public int SpaceRight;

        //---------------------------------用于界面编辑控制--------------------------------//
        /// <summary>
        /// 是否显示，用于控制面板上拖动编辑
        /// </summary>
        public bool IsShow;
        /// <summary>
        /// 自动布局的矩形
        /// </summary>
        public Rectangle RectAuto;

        public int OrigWidth;

        public int OrigHeight;
        /// <summary>
        /// 绘图基准，以绘图设备（如相框在桌面上的最大的矩形)左上角为原点的坐标
        /// </summary>
        public Point BasePointDesktop;

        /// <summary>
        /// 显示区域,包含布局元素矩形和偏移值
        /// </summary>
        public Rectangle RectOwn
        {
            get
            {
                // Same size as RectAuto, moved by the offsets. With RectAuto (0,0,100,50), XOffset
                // 10 and YOffset 5 this is (10,5,100,50).
                return new Rectangle(RectAuto.Left + XOffset, RectAuto.Top + YOffset, RectAuto.Width, RectAuto.Height);
            }
        }
        /// <summary>
        /// 实际占用区域，包含布局元素矩形，偏移值与空白。用于编辑状态时绘制矩形框
        /// </summary>
        public Rectangle RectOccupy
        {
            get
            {
                // Grows RectOwn outward by each space. Continuing the example with SpaceLeft 4,
                // SpaceTop 2, SpaceRight 6 and SpaceBottom 3 gives (6,3,110,55); negative spaces
                // shrink it instead.
                return new Rectangle(RectOwn.Left - SpaceLeft, RectOwn.Top - SpaceTop, RectOwn.Width + SpaceLeft + SpaceRight, RectOwn.Height + SpaceTop + SpaceBottom);
            }
        }

        /// <summary>
        /// 从XML节点数据中载入数据
        /// </summary>
        /// <param name="parentNode"></param>
        /// <returns></returns>
        public static LuckyLayout LoadFromXml(XmlNode parentNode, string name = "Layout")
        {
            LuckyLayout layout = new LuckyLayout();
            XmlNode luckyNode = parentNode.SelectSingleNode(name);
            // Without the element every offset and space is zero and the layout is shown; RectAuto
            // is left empty, which callers such as LuckyPrizeImage then replace with a default
            // size.
            if (luckyNode == null)
            {
                layout.XOffset = 0;
                layout.YOffset = 0;

                layout.SpaceTop = 0;
                layout.SpaceBottom = 0;
                layout.SpaceLeft = 0;
                layout.SpaceRight = 0;
                layout.IsShow = true;
            }
            else
            {
                // With the element present, RectAuto comes from a child node and the other values
                // from attributes of the element, read through the shared XML helper with 0 passed
                // for the numbers and false for IsShow.
                layout.RectAuto = Ploverinfo.CommonLib.IO.Xml.ReadRectangleNode(luckyNode, "RectAuto");

                layout.XOffset = Ploverinfo.CommonLib.IO.Xml.ReadIntAttributeValue(luckyNode, "XOffset", 0);
                layout.YOffset = Ploverinfo.CommonLib.IO.Xml.ReadIntAttributeValue(luckyNode, "YOffset", 0);

                layout.SpaceTop = Ploverinfo.CommonLib.IO.Xml.ReadIntAttributeValue(luckyNode, "SpaceTop", 0);
                layout.SpaceBottom = Ploverinfo.CommonLib.IO.Xml.ReadIntAttributeValue(luckyNode, "SpaceBottom", 0);
                layout.SpaceLeft = Ploverinfo.CommonLib.IO.Xml.ReadIntAttributeValue(luckyNode, "SpaceLeft", 0);
                layout.SpaceRight = Ploverinfo.CommonLib.IO.Xml.ReadIntAttributeValue(luckyNode, "SpaceRight", 0);

                layout.IsShow = Ploverinfo.CommonLib.IO.Xml.ReadBoolAttributeValue(luckyNode, "IsShow", false);
            }
            return layout;
        }

        /// <summary>
        /// 将布局相关数据存储到XML文件中
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        public XmlNode SaveToXml(XmlDocument document, string name = "Layout")
        {
            XmlNode layout = document.CreateElement(name);

            // Uses the same child node and attribute names that LoadFromXml reads, and returns a
            // detached node for the caller to append.
            Ploverinfo.CommonLib.IO.Xml.WriteRectangleNode(document, layout, "RectAuto", RectAuto);

            Ploverinfo.CommonLib.IO.Xml.WriteIntAttributeValue(document, layout, "XOffset", XOffset);
            Ploverinfo.CommonLib.IO.Xml.WriteIntAttributeValue(document, layout, "YOffset", YOffset);

            Ploverinfo.CommonLib.IO.Xml.WriteIntAttributeValue(document, layout, "SpaceTop", SpaceTop);
            Ploverinfo.CommonLib.IO.Xml.WriteIntAttributeValue(document, layout, "SpaceBottom", SpaceBottom);
            Ploverinfo.CommonLib.IO.Xml.WriteIntAttributeValue(document, layout, "SpaceLeft", SpaceLeft);
            Ploverinfo.CommonLib.IO.Xml.WriteIntAttributeValue(document, layout, "SpaceRight", SpaceRight);

            Ploverinfo.CommonLib.IO.Xml.WriteBoolAttributeValue(document, layout, "IsShow", IsShow);
            return layout;
        }

        public bool IsIn(Point pt, int offset = 1)
        {
            // Also stores the hit result in IsActive, which DrawRectangle uses to outline the
            // element in red; the point is tested against RectOccupy, so the margins count as part
            // of the element.
            return IsActive = UITools.IsInclude(RectOccupy, pt, offset);
        }

        public void PreDrag(Point ptMousePoint,int offset = 1)
        {
            // Records the drag start: IsPreDrag, the offset at that moment, the mouse point that
            // EndDrag and DrawDragLines measure the movement from, and which handle was hit.
            // IsDraging is not set here, so the preview lines only appear once that flag is set.
            IsPreDrag = true;
            BeginDragPoint = new Point(XOffset, YOffset);
            BeginDragMousePoint = ptMousePoint;
            this.DragType = GetDragType(ptMousePoint, offset);

        }

        public DragType GetDragType(Point ptMousePoint, int offset = 1)
        {
            // Moves the mouse point into the same coordinates as RectOccupy by subtracting
            // BasePointDesktop.
            Point pt = new Point(ptMousePoint.X - BasePointDesktop.X, ptMousePoint.Y - BasePointDesktop.Y);
            // Each corner handle is a square 1 + 2 * offset pixels wide centred on the corner;
            // with offset 1 that is 3 by 3, covering the corner pixel and one pixel on each side.
            int width = 1 + offset * 2;
            int height = 1 + offset * 2;

            Rectangle rectValue = RectOccupy;
            Rectangle rect = new Rectangle(rectValue.Left - offset, rectValue.Top - offset, width, height);
            // Corners are tested before the edge bands, and the edge bands before the interior, so
            // a point where a corner square overlaps an edge band resolves to the corner.
            if (UITools.IsIn(pt, rect))
            {
                return BaseLib.DragType.LeftTop;
            }
            rect = new Rectangle(rectValue.Left - offset, rectValue.Bottom - offset, width, height);
            if (UITools.IsIn(pt, rect))
            {
                return BaseLib.DragType.LeftBottom;
            }
            rect = new Rectangle(rectValue.Right - offset, rectValue.Bottom - offset, width, height);
            if (UITools.IsIn(pt, rect))
            {
                return BaseLib.DragType.RightBottom;
            }
            rect = new Rectangle(rectValue.Right - offset, rectValue.Top - offset, width, height);
            if (UITools.IsIn(pt, rect))
            {
                return BaseLib.DragType.RightTop;
            }
            // Edge bands run along the sides with the same thickness as the handles.
            rect = new Rectangle(rectValue.Left - offset, rectValue.Top - offset, width, rectValue.Height);
            if (UITools.IsIn(pt, rect))
            {
                return BaseLib.DragType.Left;
            }
            rect = new Rectangle(rectValue.Left + offset, rectValue.Bottom - offset, rectValue.Width - offset, height);
            if (UITools.IsIn(pt, rect))
            {
                return BaseLib.DragType.Bottom;
            }
            rect = new Rectangle(rectValue.Right - offset, rectValue.Top, width, rectValue.Height);
            if (UITools.IsIn(pt, rect))
            {
                return BaseLib.DragType.Right;
            }
            rect = new Rectangle(rectValue.Left, rectValue.Top - offset, rectValue.Width, height);
            if (UITools.IsIn(pt, rect))
            {
                return BaseLib.DragType.Top;
            }
            // A point inside the rectangle but on no handle or band means moving the whole
            // element; anything else is Out.
            if (UITools.IsIn(pt, rectValue))
            {
                return BaseLib.DragType.In;
            }
            return BaseLib.DragType.Out;
        }

        public void DrawDragGraphics(BaseController controller)
        {
            // Nothing is drawn outside design mode.
            if (!controller.UIManager.IsDesignMode)
            {
                return;
            }
            // The outline is drawn first, then the drag preview on top of it.
            DrawRectangle(controller);
            DrawDragLines(controller);
        }

        protected void DrawRectangle(BaseController controller)
        {
            // Red marks the element last found under the mouse by IsIn.
            Color col = IsActive ? Color.Red : BaseLib.Const.ColorDefine.Rectangle;
            controller.DrawRectangle(col, RectOccupy, false);
        }

        public void DrawDragLines(BaseController controller)
        {
            // Outside a drag there is no preview to draw.
            if (!IsDraging)
            {
                return;
            }
            Rectangle rect = RectOccupy;
            Point ptMouse = controller.UIManager.MousePoint;
            // x and y are the mouse movement since PreDrag, the same delta EndDrag will apply.
            int x = ptMouse.X - BeginDragMousePoint.X;
            int y = ptMouse.Y - BeginDragMousePoint.Y;

            Point beginPoint = new Point(), endPoint = new Point();
            Rectangle rectValue = new Rectangle();
            switch (this.DragType)
            {
                default:
                    break;
                case BaseLib.DragType.Left:
                    {
                        // Draws the three lines of the moved left side: from the old top-left
                        // along the top to the new left edge, down that edge, and back along the
                        // bottom. With rect.Left 100 and x = -20 the new edge is at 80.
                        beginPoint = new Point(rect.Left, rect.Top);
                        endPoint = new Point(rect.Left + x, rect.Top);
                        controller.DrawLine(BaseLib.Const.ColorDefine.Rectangle, beginPoint, endPoint, true);
                        beginPoint = new Point(rect.Left + x, rect.Bottom);
                        controller.DrawLine(BaseLib.Const.ColorDefine.Rectangle, beginPoint, endPoint, true);
                        endPoint = new Point(rect.Left, rect.Bottom);
                        controller.DrawLine(BaseLib.Const.ColorDefine.Rectangle, beginPoint, endPoint, true);
                    }
                    break;
                case BaseLib.DragType.LeftTop:
                    {
                        // Draws an open outline with the top-left corner moved by (x, y): along
                        // the bottom to the new left edge, up to the moved corner, across the
                        // moved top to the right edge, and down to the original top-right.
                        beginPoint = new Point(rect.Left, rect.Bottom);
                        endPoint = new Point(rect.Left + x, rect.Bottom);
                        controller.DrawLine(BaseLib.Const.ColorDefine.Rectangle, beginPoint, endPoint, true);
                        beginPoint = new Point(rect.Left + x, rect.Top + y);
                        controller.DrawLine(BaseLib.Const.ColorDefine.Rectangle, beginPoint, endPoint, true);
                        endPoint = new Point(rect.Right, rect.Top + y);
                        controller.DrawLine(BaseLib.Const.ColorDefine.Rectangle, beginPoint, endPoint, true);
                        beginPoint = new Point(rect.Right, rect.Top);
                        controller.DrawLine(BaseLib.Const.ColorDefine.Rectangle, beginPoint, endPoint, true);

                    }
                    break;
                case BaseLib.DragType.LeftBottom:
                    {
                        // Same pattern as LeftTop with the bottom-left corner moved by (x, y),
                        // starting from the original top-left.
                        beginPoint = new Point(rect.Left, rect.Top);
                        endPoint = new Point(rect.Left + x, rect.Top);
                        controller.DrawLine(BaseLib.Const.ColorDefine.Rectangle, beginPoint, endPoint, true);
                        beginPoint = new Point(rect.Left + x, rect.Bottom + y);
                        controller.DrawLine(BaseLib.Const.ColorDefine.Rectangle, beginPoint, endPoint, true);
                        endPoint = new Point(rect.Right, rect.Bottom + y);
                        controller.DrawLine(BaseLib.Const.ColorDefine.Rectangle, beginPoint, endPoint, true);
                        beginPoint = new Point(rect.Right, rect.Bottom);
                        controller.DrawLine(BaseLib.Const.ColorDefine.Rectangle, beginPoint, endPoint, true);
                    }
                    break;
                case BaseLib.DragType.Right:
                    {
                        // Mirror of the Left case on the right edge.
                        beginPoint = new Point(rect.Right, rect.Top);
                        endPoint = new Point(rect.Right + x, rect.Top);
                        controller.DrawLine(BaseLib.Const.ColorDefine.Rectangle, beginPoint, endPoint, true);
                        beginPoint = new Point(rect.Right + x, rect.Bottom);
                        controller.DrawLine(BaseLib.Const.ColorDefine.Rectangle, beginPoint, endPoint, true);
                        endPoint = new Point(rect.Right, rect.Bottom);
                        controller.DrawLine(BaseLib.Const.ColorDefine.Rectangle, beginPoint, endPoint, true);
                    }
                    break;
                case BaseLib.DragType.RightTop:
                    {
                        // Same pattern as LeftTop with the top-right corner moved by (x, y),
                        // starting from the original top-left.
                        beginPoint = new Point(rect.Left, rect.Top);
                        endPoint = new Point(rect.Left, rect.Top + y);
                        controller.DrawLine(BaseLib.Const.ColorDefine.Rectangle, beginPoint, endPoint, true);
                        beginPoint = new Point(rect.Right + x, rect.Top + y);
                        controller.DrawLine(BaseLib.Const.ColorDefine.Rectangle, beginPoint, endPoint, true);
                        endPoint = new Point(rect.Right + x, rect.Bottom);
                        controller.DrawLine(BaseLib.Const.ColorDefine.Rectangle, beginPoint, endPoint, true);
                        beginPoint = new Point(rect.Right, rect.Bottom);
                        controller.DrawLine(BaseLib.Const.ColorDefine.Rectangle, beginPoint, endPoint, true);

                    }
                    break;
                case BaseLib.DragType.RightBottom:
                    {
                        // Starts at the bottom-left, drops to the moved bottom, runs to the moved
                        // bottom-right corner, goes up to the top and back to the original
                        // top-right.
                        beginPoint = new Point(rect.Left, rect.Bottom);
                        endPoint = new Point(rect.Left, rect.Bottom + y);
                        controller.DrawLine(BaseLib.Const.ColorDefine.Rectangle, beginPoint, endPoint, true);
                        beginPoint = new Point(rect.Right + x, rect.Bottom + y);
                        controller.DrawLine(BaseLib.Const.ColorDefine.Rectangle, beginPoint, endPoint, true);
                        endPoint = new Point(rect.Right + x, rect.Top);
                        controller.DrawLine(BaseLib.Const.ColorDefine.Rectangle, beginPoint, endPoint, true);
                        beginPoint = new Point(rect.Right, rect.Top);
                        controller.DrawLine(BaseLib.Const.ColorDefine.Rectangle, beginPoint, endPoint, true);
                    }
                    break;
                case BaseLib.DragType.Top:
                    {
                        // Only y is used: the top edge moves vertically while its ends stay at the
                        // rectangle's left and right.
                        beginPoint = new Point(rect.Left, rect.Top);
                        endPoint = new Point(rect.Left, rect.Top + y);
                        controller.DrawLine(BaseLib.Const.ColorDefine.Rectangle, beginPoint, endPoint, true);
                        beginPoint = new Point(rect.Right, rect.Top + y);
                        controller.DrawLine(BaseLib.Const.ColorDefine.Rectangle, beginPoint, endPoint, true);
                        endPoint = new Point(rect.Right, rect.Top);
                        controller.DrawLine(BaseLib.Const.ColorDefine.Rectangle, beginPoint, endPoint, true);
                    }
                    break;
                case BaseLib.DragType.Bottom:
                    {
                        // Bottom counterpart of the Top case, again using only y.
                        beginPoint = new Point(rect.Left, rect.Bottom);
                        endPoint = new Point(rect.Left, rect.Bottom + y);
                        controller.DrawLine(BaseLib.Const.ColorDefine.Rectangle, beginPoint, endPoint, true);
                        beginPoint = new Point(rect.Right, rect.Bottom + y);
                        controller.DrawLine(BaseLib.Const.ColorDefine.Rectangle, beginPoint, endPoint, true);
                        endPoint = new Point(rect.Right, rect.Bottom);
                        controller.DrawLine(BaseLib.Const.ColorDefine.Rectangle, beginPoint, endPoint, true);
                    }
                    break;
                case BaseLib.DragType.In:
                    {
                        // A move shifts the whole outline by (x, y) instead of single sides.
                        rectValue = UITools.AddXY(rect, x, y);
                        controller.DrawRectangle(BaseLib.Const.ColorDefine.Rectangle, rectValue, true);
                    }
                    break;
            }
        }

        public void EndDrag(BaseController controller)
        {
            // Both drag flags are cleared first, then the movement since PreDrag is applied to
            // whichever values the handle controls.
            IsPreDrag = false;
            IsDraging = false;
            Point ptMouse = controller.UIManager.MousePoint;
            // The spaces are saved so the change can be undone if the result is too small.
            int oldSpaceLeft = this.SpaceLeft;
            int oldSpaceTop = this.SpaceTop;
            int oldSpaceRight = this.SpaceRight;
            int oldSpaceBottom = this.SpaceBottom;

            int x = ptMouse.X - BeginDragMousePoint.X;
            int y = ptMouse.Y - BeginDragMousePoint.Y;
            switch (this.DragType)
            {
                // Moving a left or top handle outward gives a negative delta, so it is subtracted
                // to grow the space; right and bottom handles grow with a positive delta. Dragging
                // the left handle from 100 to 80 gives x = -20 and SpaceLeft rises by 20.
                case BaseLib.DragType.Left:
                    {
                        SpaceLeft -= x;
                    }
                    break;
                case BaseLib.DragType.LeftTop:
                    {
                        SpaceLeft -= x;
                        SpaceTop -= y;
                    }
                    break;
                case BaseLib.DragType.LeftBottom:
                    {
                        SpaceLeft -= x;
                        SpaceBottom += y;
                    }
                    break;
                case BaseLib.DragType.Right:
                    {
                        SpaceRight += x;
                    }
                    break;
                case BaseLib.DragType.RightTop:
                    {
                        SpaceRight += x;
                        SpaceTop -= y;
                    }
                    break;
                case BaseLib.DragType.RightBottom:
                    {
                        SpaceRight += x;
                        SpaceBottom += y;
                    }
                    break;
                case BaseLib.DragType.Top:
                    {
                        SpaceTop -= y;
                    }
                    break;
                case BaseLib.DragType.Bottom:
                    {
                        SpaceBottom += y;
                    }
                    break;
                case BaseLib.DragType.In:
                    {
                        // Dragging inside moves the element by changing its offsets; the spaces
                        // and size stay the same.
                        this.XOffset += x;
                        this.YOffset += y;
                    }
                    break;
            }
            // If RectOccupy would be under 10 pixels wide or tall, the four spaces go back to
            // their values from before this call. For example, a width of 30 dragged on the Right
            // handle with x = -25 leaves 5, so SpaceRight is restored. Offsets are not part of
            // this rollback, since moving never changes the size.
            if (this.RectOccupy.Width < 10 || this.RectOccupy.Height < 10)
            {
                this.SpaceLeft = oldSpaceLeft;
                this.SpaceRight = oldSpaceRight;
                this.SpaceTop = oldSpaceTop;
                this.SpaceBottom = oldSpaceBottom;
                return;
            }
        }
    }
}
