// NaltaNotifyTask is the same helper under another name; its callers are pointed here.
global using NaltaNotifyTask = Selnoren.Core.Extensions.SyterelNotifyTask;

using System;
using System.Threading.Tasks;
using MvvmCross.ViewModels;

namespace Selnoren.Core.Extensions
{
    public static class SyterelNotifyTask
    {
        /// <summary>
        /// Runs the action as an MvxNotifyTask. onFinally runs once the action has ended, whether
        /// it succeeded or threw; a thrown exception then goes to onException.
        /// </summary>
        public static MvxNotifyTask Create(Func<Task> action, Action<Exception> onException = null, Action onFinally = null)
        {
            return MvxNotifyTask.Create(async () =>
            {
                try
                {
                    await action();
                }
                finally
                {
                    onFinally?.Invoke();
                }
            }, onException);
        }
    }
}
