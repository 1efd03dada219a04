// 替代厂商公共库 (Ploverinfo.CommonLib) 的日志部分：只含 BaseLib 调用到的成员，写到 System.Diagnostics.Trace。
// Replaces the maker's common library, which no registry serves.
using System;
using System.Diagnostics;

namespace Ploverinfo.CommonLib.App
{
    public static class Log
    {
        public static void OutputInfo(string message)
        {
            Trace.TraceInformation(message);
        }

        public static void OutputError(string message)
        {
            Trace.TraceError(message);
        }

        public static void OutputException(Exception e)
        {
            Trace.TraceError(e.ToString());
        }
    }
}
