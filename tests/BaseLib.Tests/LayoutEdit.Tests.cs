/*
 * Checks how a LuckyLayout's frame is computed from RectAuto, its offsets and its four spaces, and
 * how mouse drags on that frame move or resize it. GetDragType and IsIn test a point against the
 * occupied frame, and PreDrag records where a drag began. EndDrag reads the current mouse point
 * from the controller passed in and turns the distance into new offsets or spaces. A schema test
 * shows the same hit test for a button inside a window that is not full screen.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace BaseLib.Tests
{
    public class LayoutEditTests
    {
        /// <summary>
        /// RectAuto (100,100,200,100) with offset (10,5) and spaces 2 gives RectOccupy (108,103,204,104).
        /// </summary>
        static LuckyLayout NewLayout()
        {
            return new LuckyLayout() { RectAuto = new Rectangle(100, 100, 200, 100), XOffset = 10, YOffset = 5, SpaceTop = 2, SpaceBottom = 2, SpaceLeft = 2, SpaceRight = 2 };
        }

        /// <summary>
        /// EndDrag takes the drag's end point from managerUI.MousePoint, so each call gets a
        /// controller whose manager holds the wanted mouse position.
        /// </summary>
        static BaseController NewController(Point mouse)
        {
            BaseGlobal global = new BaseGlobal();
            global.CreateInstance(new Form());
            global.managerUI.MousePoint = mouse;
            return global.managerUI.Controller;
        }

        [Fact]
        public void DragTypeFollowsTheFrame()
        {
            LuckyLayout layout = NewLayout();
            // RectOwn is RectAuto moved by the offsets, to (100+10, 100+5).
            Assert.Equal(new Rectangle(110, 105, 200, 100), layout.RectOwn);
            Assert.Equal(new Rectangle(108, 103, 204, 104), layout.RectOccupy);

            // The frame's edges are x=108 and x=312 (108+204), and y=103 and y=207 (103+104). A
            // corner point lies on two edges, and an edge point lies on one.
            Assert.Equal(DragType.LeftTop, layout.GetDragType(new Point(108, 103)));
            Assert.Equal(DragType.RightTop, layout.GetDragType(new Point(312, 103)));
            Assert.Equal(DragType.LeftBottom, layout.GetDragType(new Point(108, 207)));
            Assert.Equal(DragType.RightBottom, layout.GetDragType(new Point(312, 207)));
            Assert.Equal(DragType.Left, layout.GetDragType(new Point(108, 150)));
            Assert.Equal(DragType.Top, layout.GetDragType(new Point(200, 103)));
            Assert.Equal(DragType.Right, layout.GetDragType(new Point(312, 150)));
            Assert.Equal(DragType.Bottom, layout.GetDragType(new Point(200, 207)));
            Assert.Equal(DragType.In, layout.GetDragType(new Point(200, 150)));
            Assert.Equal(DragType.Out, layout.GetDragType(new Point(50, 50)));
            // beside the frame, on the rows of its top and bottom edges
            Assert.Equal(DragType.Out, layout.GetDragType(new Point(400, 103)));
            Assert.Equal(DragType.Out, layout.GetDragType(new Point(400, 207)));

            // the mouse comes in desktop coordinates
            layout.BasePointDesktop = new Point(1000, 0);
            // The mouse point minus the desktop base, (1200-1000, 150-0) = (200,150), falls inside
            // the frame.
            Assert.Equal(DragType.In, layout.GetDragType(new Point(1200, 150)));
        }

        [Fact]
        public void IsInTestsTheOccupiedFrameAndMarksItActive()
        {
            LuckyLayout layout = NewLayout();
            // The hit test uses the occupied frame, so (108,103) is in and (106,103), two pixels
            // to the left, is out. IsActive follows the latest result.
            Assert.True(layout.IsIn(new Point(108, 103)));
            Assert.True(layout.IsActive);
            Assert.False(layout.IsIn(new Point(106, 103)));
            Assert.False(layout.IsActive);
        }

        [Fact]
        public void EndDragMovesOrResizes()
        {
            LuckyLayout moved = NewLayout();
            // A press inside the frame starts a move. On release at (230,140) the offsets grow by
            // the mouse distance (30,-10), giving (40,-5), and the spaces stay as they were.
            moved.PreDrag(new Point(200, 150));
            Assert.Equal(DragType.In, moved.DragType);
            moved.EndDrag(NewController(new Point(230, 140)));
            Assert.Equal(new Point(40, -5), new Point(moved.XOffset, moved.YOffset));
            Assert.Equal(2, moved.SpaceLeft);
            Assert.False(moved.IsPreDrag);

            LuckyLayout resized = NewLayout();
            // A press on the left edge starts a resize. Dragging from 108 to 90 widens SpaceLeft
            // by 18, to 20, while XOffset stays 10.
            resized.PreDrag(new Point(108, 150));
            Assert.Equal(DragType.Left, resized.DragType);
            resized.EndDrag(NewController(new Point(90, 150)));
            Assert.Equal(20, resized.SpaceLeft);
            Assert.Equal(10, resized.XOffset);

            // After that resize the right-bottom corner is still at (312,207). Moving it by
            // (10,20) adds those amounts to SpaceRight and SpaceBottom.
            resized.PreDrag(new Point(312, 207));
            resized.EndDrag(NewController(new Point(322, 227)));
            Assert.Equal(new[] { 12, 22 }, new[] { resized.SpaceRight, resized.SpaceBottom });
        }

        [Fact]
        public void EndDragRejectsAFrameUnderTenPixels()
        {
            LuckyLayout layout = NewLayout();
            layout.PreDrag(new Point(312, 150));
            Assert.Equal(DragType.Right, layout.DragType);
            // Dragging the right edge from 312 to 115 would leave a frame 115 - 108 = 7 pixels
            // wide, under the 10-pixel floor. The spaces and width stay as they were, and the drag
            // ends.
            layout.EndDrag(NewController(new Point(115, 150)));
            Assert.Equal(2, layout.SpaceRight);
            Assert.Equal(204, layout.RectOccupy.Width);
            Assert.False(layout.IsDraging);
        }

        [Fact]
        public void WindowedSchemaTestsButtonsRelativeToItsBounds()
        {
            BaseGlobal global = new BaseGlobal();
            global.CreateInstance(new Form());
            BaseSchema schema = new BaseSchema() { sm = global.managerSchema, Button = new LuckyButton() { Layout = NewLayout() } };
            // Outside full screen the point is taken relative to Bounds. (700,450) less
            // (500.7,300.2) lands near (199,150), inside the frame from (108,103) to (312,207),
            // while (200,150) lands far outside it.
            global.managerSchema.IsFullScreen = false;
            global.managerSchema.Bounds = new RectangleF(500.7f, 300.2f, 800, 600);

            Assert.True(schema.IsInButton(new Point(700, 450)));
            Assert.False(schema.IsInButton(new Point(200, 150)));
            // A schema with sm left unset returns false even for (200,150), which lies in the
            // frame when no shift is applied.
            Assert.False(new BaseSchema() { Button = schema.Button }.IsInButton(new Point(200, 150)));
        }
    }
}
