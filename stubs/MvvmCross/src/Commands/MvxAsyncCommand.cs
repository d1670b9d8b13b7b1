// Stand-in for MvvmCross (working replacement), written from its callers in this repo: commands that run a task.
// ExecuteAsync returns it; the ICommand Execute forms start it and return at once.
using System;
using System.Threading.Tasks;

namespace MvvmCross.Commands
{
    public class MvxAsyncCommand : MvxCommandBase, IMvxAsyncCommand
    {
        private readonly Func<Task> _execute;
        private readonly Func<bool> _canExecute;

        public MvxAsyncCommand(Func<Task> execute, Func<bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute() => _canExecute == null || _canExecute();

        public bool CanExecute(object parameter) => CanExecute();

        /// <summary>
        /// Nothing guards a running task here, so a second call made while the first task is still
        /// pending starts it again. MvvmCross by default reports CanExecute false while a run is in
        /// progress.
        /// </summary>
        public Task ExecuteAsync(object parameter = null)
        {
            return CanExecute() ? _execute() : Task.CompletedTask;
        }

        public void Execute() => ExecuteAsync();

        public void Execute(object parameter) => ExecuteAsync(parameter);
    }

    public class MvxAsyncCommand<T> : MvxCommandBase, IMvxAsyncCommand<T>
    {
        private readonly Func<T, Task> _execute;
        private readonly Func<T, bool> _canExecute;

        public MvxAsyncCommand(Func<T, Task> execute, Func<T, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(T parameter) => _canExecute == null || _canExecute(parameter);

        public bool CanExecute(object parameter) => CanExecute(ConvertParameter<T>(parameter));

        public bool CanExecute() => CanExecute(default(T));

        public Task ExecuteAsync(T parameter)
        {
            return CanExecute(parameter) ? _execute(parameter) : Task.CompletedTask;
        }

        public void Execute(T parameter) => ExecuteAsync(parameter);

        public void Execute(object parameter) => ExecuteAsync(ConvertParameter<T>(parameter));

        public void Execute() => ExecuteAsync(default(T));
    }
}
