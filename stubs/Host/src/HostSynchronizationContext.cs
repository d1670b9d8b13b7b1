// Stand-in for the Android device (the host's part): the app's "main thread" as a synchronization context. The app's
// code (life cycle, commands, setters) runs inside it, so the host can tell when the app has settled: it counts the
// async void methods still running (ViewAppearing, MvxCommand(async () => ...)) and the continuations queued. Work runs
// on the thread pool. An exception that escapes an async void method is printed instead of ending the process (on
// the phone it would crash the app).
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Selnoren.Host
{
    public class HostSynchronizationContext : SynchronizationContext
    {
        private int _operations;
        private int _posts;

        /// <summary>True while an async void method started in this context runs, or a continuation is queued.</summary>
        public bool IsBusy => Volatile.Read(ref _operations) > 0 || Volatile.Read(ref _posts) > 0;

        /// <summary>As IsBusy, not counting the given number of async void methods that wait for the user (a screen's result).</summary>
        public bool IsBusyBesides(int waiting) => Volatile.Read(ref _operations) > waiting || Volatile.Read(ref _posts) > 0;

        public override SynchronizationContext CreateCopy()
        {
            return this;
        }

        public override void OperationStarted()
        {
            Interlocked.Increment(ref _operations);
        }

        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref _operations);
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            Interlocked.Increment(ref _posts);
            ThreadPool.UnsafeQueueUserWorkItem(_ =>
            {
                try
                {
                    RunInside(() => d(state));
                }
                finally
                {
                    Interlocked.Decrement(ref _posts);
                }
            }, null);
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            RunInside(() => d(state));
        }

        /// <summary>Runs an action of the app inside this context, on the calling thread.</summary>
        public void Run(Action action)
        {
            RunInside(action);
        }

        /// <summary>Starts a task-returning action of the app inside this context; its task is returned.</summary>
        public Task Run(Func<Task> action)
        {
            Task task = null;
            RunInside(() => task = action());
            return task ?? Task.CompletedTask;
        }

        private void RunInside(Action action)
        {
            var previous = Current;
            SetSynchronizationContext(this);
            try
            {
                action();
            }
            catch (Exception exception)
            {
                Report(exception);
            }
            finally
            {
                SetSynchronizationContext(previous);
            }
        }

        public static void Report(Exception exception)
        {
            while (exception is AggregateException aggregate && aggregate.InnerExceptions.Count == 1)
            {
                exception = aggregate.InnerException;
            }
            HostDevice.WriteLine($"[error] {exception.GetType().Name}: {HostDevice.OneLine(exception.Message)}");
        }
    }
}
