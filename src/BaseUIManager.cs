/*
 * Owns the drawing surface of a WinForms control and passes painting on to a controller. Init
 * creates a D2DController and gives it the control, this manager and the schema manager.
 * ResetCanvas then stores the canvas rectangle, recreates the Graphics for the control and resizes
 * the controller. Draw wraps each frame in BeginDraw and EndDraw and, in debug mode, overlays
 * timing, mouse position and debug text. Exceptions raised while resizing or drawing are logged,
 * not thrown.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Ploverinfo.CommonLib.App;

namespace BaseLib
{
    public class BaseUIManager
    {
        public BaseController Controller;
        /// <summary>
        /// 是否为设计模式
        /// </summary>
        public bool IsDesignMode = false;

        public Graphics Graphic;
        public Control _control;
        public BaseUIManager()
        {
        }
        public virtual bool Init(Control control, BaseSchemaManager managerSchema)
        {
            // Each call replaces any existing controller with a new D2DController.
            Controller = new D2DController();
            Controller.Init(control, this, managerSchema);
            return true;
        }

        private RectangleF debugRect = new RectangleF(0, 0, 0, 0);
        #region 画布功能
        /// <summary>
        /// 画布
        /// </summary>
        public Rectangle Canvas { get; set; }
        /// <summary>
        /// 画布副本
        /// </summary>
        public Rectangle GetCanvasCopy()
        {
            return new Rectangle(Canvas.Left, Canvas.Top, Canvas.Width, Canvas.Height);
        }
        /// <summary>
        /// 调整画布
        /// </summary>
        /// <param name="canvas"></param>
        /// <param name="control"></param>
        public void ResetCanvas(Rectangle canvas, Control control)
        {
            // A null control returns before anything changes, so Canvas and Graphic keep their
            // previous values.
            if (control == null)
            {
                Log.OutputError("control为空");
                return;
            }
            Canvas = canvas;
            _control = control;
            if (Graphic != null)
            {
                // The old Graphics is disposed before a new one is created for the control.
                Graphic.Dispose();
                Graphic = null;
            }
            Graphic = control.CreateGraphics();
            // If Init has not run there is no controller: the canvas and Graphics are still
            // updated, but nothing is resized.
            if (Controller == null)
            {
                Log.OutputError("Controller为空");
                return;
            }
            try
            {
                Controller.Reset(_control, canvas.Width, canvas.Height);
            }
            catch (Exception e)
            {
                Log.OutputException(e);
            }
        }
        #endregion 画布功能

        public DateTime debugDateTimeBegin { get; set; }

        public virtual void Draw()
        {
            try
            {
                debugDateTimeBegin = DateTime.Now;
                Controller.BeginDraw();
                Controller.Draw(Canvas);

                if (Global.IsDebugMode)
                {
                    LuckyFont font = new LuckyFont();

                    long delay = (DateTime.Now - debugDateTimeBegin).Milliseconds;
                    // Delay is raised to at least 1 ms so the fps division never divides by zero;
                    // for example, 25 ms gives 1000 / 25 = 40 fps.
                    if (delay == 0) delay = 1;
                    var msg = string.Format("delay:{0}ms - fps:{1}帧", delay, 1000 / delay);

                    var ptfDebug = new PointF();
                    // Offsets passed to UITools.AddY are 0 for the timing line and 20 for the
                    // mouse line. The debug info line is offset a further 20 from the mouse point.
                    var ptf = UITools.AddY(ptfDebug, 0);
                    Controller.DrawText(msg, font, ptf.X, ptf.Y);

                    msg = string.Format("x:{0} y:{1}", MousePoint.X, MousePoint.Y);
                    var ptfMouse = UITools.AddY(ptfDebug, 20);
                    Controller.DrawText(msg, font, ptfMouse.X, ptfMouse.Y);

                    var ptfDebugInfo = UITools.AddY(ptfMouse, 20);
                    Controller.DrawText(BaseGlobal.DebugInfo, font, ptfDebugInfo.X, ptfDebugInfo.Y);
                }

                Controller.EndDraw();
            }
            catch (Exception e)
            {
                Log.OutputException(e);
            }
        }

        /// <summary>
        /// Set by outside code; Draw only reads it for the debug overlay.
        /// </summary>
        public Point MousePoint { get; set; }
    }
}
