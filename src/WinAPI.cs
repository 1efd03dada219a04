using System;
using System.Runtime.InteropServices;

namespace BaseLib
{
    /// <summary>
    /// P/Invoke wrappers over User32. Message arguments are passed as 32-bit ints.
    /// </summary>
    public class WinAPI
    {
        /// <summary>
        /// Start of the application-defined message range. Custom messages are USER plus an offset,
        /// e.g. USER + 1 = 0x401.
        /// </summary>
        public const int USER = 0x400;//1024

        /// <summary>
        /// The SendMessage API which sends a message to the specified window
        /// and does not return until the window has processed the message
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        public static extern IntPtr SendMessage(
            IntPtr hWnd, // handle to destination window
            int msg,  // message to send
            int wParam, // first message parameter
            int lParam // second message parameter
            );

        /// <summary>
        /// The PostMessage API which sends a message to the specified window
        /// and returns immediately without waiting for the window to process
        /// the message
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "PostMessage")]
        public static extern int PostMessage(
            IntPtr hWnd, // handle of the destination window
            int Msg,  // message to be sent
            int wParam, // additional message-specific information
            int lParam // additional message-specific information
            );
    }
}
