/*
 * Works out which screen edge the Windows taskbar sits on by comparing the taskbar window's
 * rectangle with the bounds of the monitor nearest to it. GetTaskbarPosition does the lookup
 * through user32 calls, and the two helpers compare its result with a single edge.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace BaseLib
{
    public class TaskbarHelper
    {
        // Windows API相关定义
        [DllImport("user32.dll")]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll")]
        private static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);

        [DllImport("user32.dll")]
        private static extern bool GetMonitorInfo(IntPtr hMonitor, ref MONITORINFO lpmi);

        [DllImport("user32.dll")]
        private static extern IntPtr MonitorFromWindow(IntPtr hWnd, uint dwFlags);

        // 定义结构体
        private struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        /// <summary>
        /// Sequential layout, holding two four-int RECTs, keeps the fields in the order
        /// GetMonitorInfo writes them.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        private struct MONITORINFO
        {
            public int cbSize;        // 对象创建时，必须初始值。       
            public RECT rcMonitor;    // 监听器的屏幕矩形。         
            public RECT rcWork;       // 监听器的工作矩形。        
            public uint dwFlags;      // 监听器的相关选项。
        }

        // 定义枚举
        public enum TaskbarPosition
        {
            Unknown = 0,
            Left,
            Top,
            Right,
            Bottom
        }

        /// <summary>
        /// 获取任务栏位置 
        /// </summary>
        /// <returns>任务栏位置</returns>
        public static TaskbarPosition GetTaskbarPosition()
        {
            // 获取任务栏句柄
            IntPtr taskbarHandle = FindWindow("Shell_TrayWnd", null);
            // Shell_TrayWnd is the window class of the primary taskbar. If no such window is
            // found, the position cannot be judged.
            if (taskbarHandle == IntPtr.Zero)
            {
                return TaskbarPosition.Unknown;
            }

            // 获取任务栏坐标
            RECT rc;
            if (!GetWindowRect(taskbarHandle, out rc))
            {
                return TaskbarPosition.Unknown;
            }

            MONITORINFO monitorInfo = new MONITORINFO();
            // GetMonitorInfo requires cbSize to hold the structure's size before the call.
            monitorInfo.cbSize = Marshal.SizeOf(typeof(MONITORINFO));
            IntPtr hMonitor = MonitorFromWindow(taskbarHandle, 0x00000002); //Monitor_DEFAULTTONEAREST = 0x00000002
            // Each test below needs one taskbar edge to equal the monitor edge and the opposite
            // edge to lie inside the monitor. On a 1920x1080 monitor, a taskbar with left 0, right
            // 1920, top 1040 and bottom 1080 matches the bottom test. The same rectangle would
            // also pass the left test, so the order of the tests decides the answer.
            GetMonitorInfo(hMonitor, ref monitorInfo);
            //1.任务栏在下侧
            if(rc.Bottom == monitorInfo.rcMonitor.Bottom && rc.Top > monitorInfo.rcMonitor.Top)
            {
                return TaskbarPosition.Bottom;
            }
            //2.任务栏在上侧
            else if (rc.Top == monitorInfo.rcMonitor.Top && rc.Bottom < monitorInfo.rcMonitor.Bottom) 
            {
                return TaskbarPosition.Top;
            }
            //3.任务栏在右侧
            else if (rc.Right == monitorInfo.rcMonitor.Right && rc.Left > monitorInfo.rcMonitor.Left)
            {
                return TaskbarPosition.Right;
            }
            //4.任务栏在左侧
            else if (rc.Left == monitorInfo.rcMonitor.Left && rc.Right < monitorInfo.rcMonitor.Right)
            {
                return TaskbarPosition.Left;
            }
            else
            {
                // Reached when no test matches, for example when the taskbar rectangle covers the
                // whole monitor.
                return TaskbarPosition.Unknown;
            }
        }

        /// <summary>
        /// 判断任务栏是否在左侧
        /// </summary>
        /// <returns>true: 是 false: 不是</returns>
        public static bool IsTaskbarOnLeft()
        {
            return GetTaskbarPosition() == TaskbarPosition.Left;
        }

        /// <summary>
        /// 判断任务栏是否在右侧
        /// </summary>
        /// <returns>true: 是 false: 不是</returns>
        public static bool IsTaskbarOnRight()
        {
            return GetTaskbarPosition() == TaskbarPosition.Right;
        }
    }
}
