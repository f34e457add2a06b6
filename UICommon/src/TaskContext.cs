/*
 * Holds per-thread task data keyed by managed thread ID. It lets a task thread run code
 * synchronously on the dispatcher of the thread that created it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Threading;

namespace UI.Common
{
    public static class TaskContext
    {
        internal static IDictionary<int, TaskContextData> DataBag = new Dictionary<int, TaskContextData>();

        public static void InvokeUIThread(Action action)
        {
            var threadId = Thread.CurrentThread.ManagedThreadId;
            // Only threads created through Task have an entry; calling from any other thread
            // throws.
            if (!DataBag.ContainsKey(threadId))
            {
                throw new InvalidOperationException();
            }
            var data = DataBag[threadId];
            data.Dispatcher.Invoke(DispatcherPriority.Normal, action);
        }
    }

    internal class TaskContextData
    {
        public Guid TaskId { get; set; }

        public Dispatcher Dispatcher { get; set; }
    }
}
