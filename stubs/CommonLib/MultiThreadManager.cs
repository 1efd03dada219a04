// 替代厂商公共库 (Ploverinfo.CommonLib) 的多线程执行器：只含 BaseLib 调用到的成员。
// Replaces the maker's common library, which no registry serves.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Ploverinfo.CommonLib.App
{
    /// <summary>
    /// 线程执行的函数，返回 false 时该函数停止执行
    /// </summary>
    public delegate bool ExecuteCallbackFunction(object param);

    /// <summary>
    /// Start 后反复调用每个加入的函数，两次调用之间休眠 ChangeSleepTimeOut 设定的毫秒数，直到函数返回 false、Stop 或 RemoveAllThread。
    /// 函数加入后一直保留，再次 Start 时重新执行。
    /// </summary>
    public class MultiThreadManager
    {
        class ThreadItem
        {
            public ExecuteCallbackFunction Function;
            public object Param;
            public int Count;
            public ExecuteCallbackFunction EndFunction;
            public object EndParam;
        }

        /// <summary>
        /// 一次 Start 的运行状态，Stop 时置为停止
        /// </summary>
        class RunState
        {
            public volatile bool IsRunning = true;
            public int Threads;
        }

        private List<ThreadItem> items = new List<ThreadItem>();
        private object _lock = new object();
        private RunState state;
        private int sleepTimeOut = 10;

        /// <summary>
        /// 所有函数在同一个线程中依次执行
        /// </summary>
        public bool UseSingleThread { get; set; }

        public void ChangeSleepTimeOut(int ms)
        {
            sleepTimeOut = ms;
        }

        /// <summary>
        /// 加入函数，count 为执行它的线程数；函数返回 false 后调用 endFunction(endParam)
        /// </summary>
        public void AddThread(ExecuteCallbackFunction function, object param, int count, ExecuteCallbackFunction endFunction = null, object endParam = null)
        {
            lock (_lock)
            {
                items.Add(new ThreadItem() { Function = function, Param = param, Count = count, EndFunction = endFunction, EndParam = endParam });
            }
        }

        public int GetThreadCount()
        {
            lock (_lock)
            {
                return items.Count;
            }
        }

        public void Start()
        {
            lock (_lock)
            {
                if (state != null && state.IsRunning && state.Threads > 0)
                {
                    return;
                }
                state = new RunState();
                if (UseSingleThread)
                {
                    StartThread(new List<ThreadItem>(items), state);
                    return;
                }
                foreach (ThreadItem item in items)
                {
                    for (int i = 0; i < item.Count; i++)
                    {
                        StartThread(new List<ThreadItem>() { item }, state);
                    }
                }
            }
        }

        /// <summary>
        /// 通知线程停止，不等待正在执行的调用结束
        /// </summary>
        public void Stop()
        {
            lock (_lock)
            {
                if (state != null)
                {
                    state.IsRunning = false;
                }
            }
        }

        public void RemoveAllThread()
        {
            lock (_lock)
            {
                items.Clear();
            }
        }

        private void StartThread(List<ThreadItem> list, RunState run)
        {
            Interlocked.Increment(ref run.Threads);
            Thread thread = new Thread(() =>
            {
                Execute(list, run);
                Interlocked.Decrement(ref run.Threads);
            });
            thread.IsBackground = true;
            thread.Start();
        }

        private void Execute(List<ThreadItem> list, RunState run)
        {
            while (true)
            {
                foreach (ThreadItem item in list.ToArray())
                {
                    bool added;
                    lock (_lock)
                    {
                        added = run.IsRunning && items.Contains(item);
                    }
                    if (!added)
                    {
                        list.Remove(item);
                        continue;
                    }
                    bool again = false;
                    try
                    {
                        again = item.Function(item.Param);
                    }
                    catch (Exception e)
                    {
                        Log.OutputException(e);
                    }
                    if (!again)
                    {
                        list.Remove(item);
                        if (item.EndFunction != null)
                        {
                            item.EndFunction(item.EndParam);
                        }
                    }
                }
                if (!run.IsRunning || list.Count == 0)
                {
                    return;
                }
                Thread.Sleep(sleepTimeOut);
            }
        }
    }
}
