// Stand-in for MvvmCross (working replacement), written from its callers in this repo: watches a task and raises
// PropertyChanged for its state when it ends; a fault goes to onException instead of being thrown.
using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace MvvmCross.ViewModels
{
    public class MvxNotifyTask : INotifyPropertyChanged
    {
        private readonly Action<Exception> _onException;

        private MvxNotifyTask(Task task, Action<Exception> onException)
        {
            Task = task;
            _onException = onException;
            TaskCompleted = WatchTaskAsync(task);
        }

        public static MvxNotifyTask Create(Func<Task> asyncAction, Action<Exception> onException = null)
        {
            Task task;
            try
            {
                task = asyncAction();
            }
            catch (Exception exception)
            {
                task = System.Threading.Tasks.Task.FromException(exception);
            }
            return Create(task, onException);
        }

        public static MvxNotifyTask Create(Task task, Action<Exception> onException = null)
        {
            return new MvxNotifyTask(task, onException);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public Task Task { get; private set; }

        /// <summary>Completes when Task ends, whether it ran to completion, failed or was canceled.</summary>
        public Task TaskCompleted { get; private set; }

        public TaskStatus Status => Task.Status;
        public bool IsCompleted => Task.IsCompleted;
        public bool IsNotCompleted => !Task.IsCompleted;
        public bool IsSuccessfullyCompleted => Task.Status == TaskStatus.RanToCompletion;
        public bool IsCanceled => Task.IsCanceled;
        public bool IsFaulted => Task.IsFaulted;
        public AggregateException Exception => Task.Exception;
        public Exception InnerException => Exception?.InnerException;
        public string ErrorMessage => InnerException?.Message;

        private async Task WatchTaskAsync(Task task)
        {
            try
            {
                await task;
            }
            catch (Exception exception)
            {
                if (!task.IsCanceled)
                {
                    _onException?.Invoke(exception);
                }
            }

            var handler = PropertyChanged;
            if (handler == null)
            {
                return;
            }

            handler(this, new PropertyChangedEventArgs(nameof(Status)));
            handler(this, new PropertyChangedEventArgs(nameof(IsCompleted)));
            handler(this, new PropertyChangedEventArgs(nameof(IsNotCompleted)));
            if (task.IsCanceled)
            {
                handler(this, new PropertyChangedEventArgs(nameof(IsCanceled)));
            }
            else if (task.IsFaulted)
            {
                handler(this, new PropertyChangedEventArgs(nameof(IsFaulted)));
                handler(this, new PropertyChangedEventArgs(nameof(Exception)));
                handler(this, new PropertyChangedEventArgs(nameof(InnerException)));
                handler(this, new PropertyChangedEventArgs(nameof(ErrorMessage)));
            }
            else
            {
                handler(this, new PropertyChangedEventArgs(nameof(IsSuccessfullyCompleted)));
            }
        }
    }
}
