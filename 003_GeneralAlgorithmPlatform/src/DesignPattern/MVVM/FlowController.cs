using System;
using System.Windows;
using System.Threading.Tasks;
using System.Threading;
using System.Windows.Controls;

namespace GeneralAlgorithmPlatform.DesignPattern.MVVM
{
    using Task = System.Threading.Tasks.Task;

    //
    //  Manage the creation and destruction of a data processing task.
    //  An instance of this class is intended to be shared with the WPF Dispatcher
    //  thread, so care should be taken to not perform any heavy tasks in any of
    //  this class's functions.
    //
    internal class FlowController
    {
        public FlowController(Func<bool> start, Action stop, Action process)
        {
            startDelegate = start;
            stopDelegate = stop;
            processDelegate = process;
        }

        // Return true if definitely started, false otherwise
        public bool Start()
        {
            // When startDelegate returns false, no task or token is created, and the earlier ones
            // are left as they were.
            if (!startDelegate())
            {
                return false;
            }

            // A new token source is made on every start. IsCancelled therefore reflects only the
            // latest run.
            ProcessTaskCancelTokenSource = new CancellationTokenSource();
            ProcessTaskCancelToken = ProcessTaskCancelTokenSource.Token;

            // Set up the work to perform
            ProcessTask = Task.Factory.StartNew(() =>
            {
                processDelegate();
            }, ProcessTaskCancelToken);

            return true;
        }

        /// <summary>
        /// Passing cancelled=true skips cancelling and waiting on the task and leaves the task
        /// reference set. stopDelegate still runs in every case.
        /// </summary>
        public void Stop(bool cancelled)
        {
            if (ProcessTask != null && !cancelled)
            {
                ProcessTaskCancelTokenSource.Cancel();

                // Completed Signal. A task cancelled before it began has completed too, though Wait
                // throws for it.
                bool completed;
                try
                {
                    completed = ProcessTask.Wait(1000);
                }
                catch (AggregateException) when (ProcessTask.IsCanceled)
                {
                    completed = true;
                }

                if (completed)
                {
                    ProcessTask.Dispose();
                }
                else
                {
                    Console.WriteLine("Wait process completion failed.");
                }

                ProcessTask = null;
            }

            stopDelegate();
        }

        public bool IsCancelled()
        {
            // Returns false before the first Start.
            return ProcessTaskCancelTokenSource != null && ProcessTaskCancelTokenSource.IsCancellationRequested;
        }

        private readonly Func<bool> startDelegate;
        private readonly Action stopDelegate;
        private readonly Action processDelegate;

        private Task ProcessTask;
        private CancellationToken ProcessTaskCancelToken;
        private CancellationTokenSource ProcessTaskCancelTokenSource;
    }
}
