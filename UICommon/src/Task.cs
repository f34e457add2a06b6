/*
 * Runs a delegate on its own named thread, tagged with a fresh Guid. The constructor stores the
 * creating thread's dispatcher under the new thread's managed ID in TaskContext.DataBag, so code
 * running in the task can later marshal back to that thread.
 */
using System;
using System.Threading;
using System.Windows.Threading;

namespace UI.Common
{
    public class Task
    {
        private readonly Guid id;
        private readonly ThreadStart action;
        private readonly Thread thread;

        public static Task Create(ThreadStart action)
        {
            return new Task(action, Guid.NewGuid());
        }

        private Task(ThreadStart action, Guid id)
        {
            this.id = id;
            this.action = action;
            thread = new Thread(action) { Name = String.Format("Thread for task {0}", id) };

            var item = new TaskContextData { TaskId = id, Dispatcher = Dispatcher.CurrentDispatcher };
            TaskContext.DataBag[thread.ManagedThreadId] = item;
        }

        public void Run()
        {
            thread.Start();
        }
    }
}
