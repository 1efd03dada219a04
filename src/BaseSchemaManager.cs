/*
 * Runs a schema's work in a background loop and signals the UI after each pass. LaunchTask enables
 * the run flag and, when no worker is registered, adds execute_task to the thread manager in
 * single-thread mode. Each call of execute_task checks the flag, runs the overridable do_task,
 * sends a user message to the controller's window and then sleeps for the configured ShowSleep.
 * stop removes the worker, clears the flag and halts the manager. Subclasses put their per-pass
 * work in do_task.
 */
using System;
using System.Threading;
using System.Drawing;
using System.Windows.Forms;
using Ploverinfo.CommonLib.App;
using Ploverinfo.CommonLib.IO;
using Ploverinfo.CommonLib;
using System.Drawing.Imaging;
using SharpDX;
using SharpDX.DXGI;
using SharpDX.Direct3D11;
using SharpDX.Direct2D1;
using SharpDX.Mathematics.Interop;
using System.Drawing.Text;
using System.Drawing.Drawing2D;


namespace BaseLib
{
    /// <summary>
    /// OptIn means only members marked JsonProperty are serialized, which here is CurrentSchema
    /// alone.
    /// </summary>
    [Newtonsoft.Json.JsonObjectAttribute(Newtonsoft.Json.MemberSerialization.OptIn)]
    public class BaseSchemaManager
    {
        public string DebugInfo { get; set; } = "";//调试信息

        /// <summary>
        /// 方案的界面管理
        /// </summary>
        public BaseUIManager uiManager;

        /// <summary>
        /// 是否允许执行任务
        /// </summary>
        public bool EnableRunTask { get; set; }

        /// <summary>
        /// 多线程管理
        /// </summary>
        protected MultiThreadManager mtmExecute = new MultiThreadManager();

        public LuckyFont lfTip = new LuckyFont() { Position = ShowPosition.MD };

        /// <summary>
        /// 当前选择的方案
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute]
        public BaseSchema CurrentSchema { get; set; }

        public int RunTick = 0;//内部函数使用的计数器
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="uiManager">抽奖界面管理</param>
        public BaseSchemaManager(BaseUIManager uiManager)
        {
            this.IsFullScreen = true;
            DebugInfo = "";
            lfTip.Position = ShowPosition.MD;
            lfTip.Size = 10;
            lfTip.Family = "微软雅黑";

            this.uiManager = uiManager;
           
        }

        /// <summary>
        /// 是否全屏
        /// </summary>
        public bool IsFullScreen { get; set; }
        public RectangleF Bounds { get; set; }


        /// <summary>
        /// 启动任务
        /// </summary>
        /// <param name="control"></param>
        public void LaunchTask(Control control)
        {
            EnableRunTask = true;//允许运行任务

            // A worker is added only when none is registered, so calling LaunchTask again while it
            // runs just re-enables the flag instead of starting a second loop.
            if (mtmExecute.GetThreadCount() == 0)
            {
                string sSleep = Ploverinfo.CommonLib.App.Global.config.getValue("Sleep");
                int iSleep = (string.IsNullOrEmpty(sSleep) ? 10000 : int.Parse(sSleep));
                iSleep = 1;
                mtmExecute.UseSingleThread = true;

                mtmExecute.ChangeSleepTimeOut(iSleep);
                mtmExecute.AddThread(execute_task, control, 1);
                mtmExecute.Start();
            }
        }
        /// <summary>
        /// 具体执行的任务
        /// </summary>
        public virtual void do_task()
        {
           
        }

        /// <summary>
        /// 执行任务，由多线程执行器统一调用
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public bool execute_task(object param)
        {

            try
            {
                // The flag is checked on every call, so clearing EnableRunTask makes later calls
                // return false without running do_task or touching the UI.
                if (!EnableRunTask)
                {
                    return false;
                }
                string sShowSleep=Global.config.getValue("ShowSleep");
                int iShowSleep=1;
                // TryParse sets the value to 0 when the key is missing or is not a number,
                // overwriting the initial 1. The next check turns that 0 into a 1 ms pause.
                int.TryParse(sShowSleep, out iShowSleep);
                if (iShowSleep == 0)
                {
                    iShowSleep = 1;
                }
                int width = uiManager.GetCanvasCopy().Width;
                int height = uiManager.GetCanvasCopy().Height;

                do_task();

                // SendMessage waits until the controller's window has handled the message, so the
                // sleep starts only after the UI thread has processed it.
                WinAPI.SendMessage(uiManager.Controller.Handler, WinAPI.USER + 1, 0, 0);
                Thread.Sleep(iShowSleep);
                return true;
            }
            catch (Exception exp)
            {
                Log.OutputInfo("任务执行异常");
                Log.OutputException(exp);
                // An exception is logged and still reported as true, the same as a completed pass.
                return true;
            }
        }
        /// <summary>
        /// 清理停用的资源内容
        /// </summary>
        public virtual void clear_resource()
        {
           
        }

        /// <summary>
        /// 停止任务
        /// </summary>
        public void stop()
        {
            mtmExecute.RemoveAllThread();
            this.EnableRunTask = false;
            mtmExecute.Stop();
        }


    }
}
