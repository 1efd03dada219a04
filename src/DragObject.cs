/*
 * Holds drag state flags plus the object and mouse positions captured when a drag begins.
 */
using System.Drawing;

namespace BaseLib
{
    public class DragObject
    {
        public DragObject()
        {
        }

        public bool IsActive { get; set; }
        public bool IsPreDrag { get; set; }
        public bool IsDraging { get; set; }
        public DragType DragType { get; set; }      // 拖动类型
        public Point BeginDragPoint { get; set; }   // 拖动前对象位置
        public Point BeginDragMousePoint { get; set; } // 拖动前鼠标位置
    }
}
