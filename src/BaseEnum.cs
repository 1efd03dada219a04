/*
 * Enumerations for drag handles (inside, outside, four edges, four corners), a run status, and
 * ShowPosition, which names nine placements numbered 0 to 8.
 */
namespace BaseLib
{
    public enum DragType
    {
        Out,
        In,
        Left,
        Top,
        Right,
        Bottom,

        LeftTop,
        RightTop,
        LeftBottom,
        RightBottom,
    }
    public enum LuckyRunStatus
    {
        None,
        Plan,// 计划
        Running,
        Stop,
        Over,
    }
    public enum ShowPosition
    {
        LT = 0,
        LM = 1,
        LD = 2,
        MT = 3,
        MM = 4,
        MD = 5,
        RT = 6,
        RM = 7,
        RD = 8,
    }
}
