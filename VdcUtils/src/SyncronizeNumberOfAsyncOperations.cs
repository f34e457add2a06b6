using System;
using System.Collections;
using System.Threading;

namespace VdcUtils
{
    /// <summary>
    /// Runs a number of operations of one factory side by side (operation i runs Execute(i) on a pool
    /// thread) and returns when all of them have finished; a failed operation is logged.
    /// </summary>
    public class SyncronizeNumberOfAsyncOperations
    {
        readonly int mNumberOfOperations;
        readonly ArrayList mParameters;
        readonly ISingleAsyncOperationFactory mFactory;

        public SyncronizeNumberOfAsyncOperations(int numberOfOperations, ArrayList parameters, ISingleAsyncOperationFactory factory)
        {
            mNumberOfOperations = numberOfOperations;
            mParameters = parameters;
            mFactory = factory;
        }

        public void Execute()
        {
            // Initialize runs before any operation is created, so every operation sees the
            // parameters.
            mFactory.Initialize(mParameters);
            int running = mNumberOfOperations;
            // With zero operations the event starts signalled, otherwise WaitOne below would never
            // return.
            using (ManualResetEvent allDone = new ManualResetEvent(running == 0))
            {
                for (int i = 0; i < mNumberOfOperations; i++)
                {
                    ISingleAsyncOperation operation = mFactory.CreateSingleAsyncOperation();
                    // The loop variable is copied so each queued delegate keeps its own index
                    // rather than the one the loop has reached when it runs.
                    int iterationId = i;
                    ThreadPool.QueueUserWorkItem(delegate
                    {
                        try
                        {
                            operation.Execute(iterationId);
                        }
                        catch (Exception e)
                        {
                            QLogger.Instance.ErrorFormat("Asynchronous operation {0} failed: {1}", iterationId, e);
                        }
                        finally
                        {
                            // The count drops in finally, so a failed operation still counts as
                            // finished; only the last one to finish signals. The event is disposed
                            // only after WaitOne returns, which happens after that last Set.
                            if (Interlocked.Decrement(ref running) == 0)
                            {
                                allDone.Set();
                            }
                        }
                    });
                }
                allDone.WaitOne();
            }
        }
    }
}
