// Stand-in for MvvmCross (working replacement), written from its callers in this repo: commands that run an
// action, optionally guarded by a canExecute function. A parameter passed as object (ICommand.Execute) is cast to
// T when it is a T, and converted otherwise (numbers, enums, strings); null gives default(T).
using System;
using System.Globalization;

namespace MvvmCross.Commands
{
    public abstract class MvxCommandBase
    {
        /// <summary>
        /// A plain event holds each handler strongly, whereas MvvmCross by default holds
        /// CanExecuteChanged handlers weakly.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        public void RaiseCanExecuteChanged()
        {
            // Handlers run on the calling thread in this stub, whereas MvvmCross by default raises
            // the event on the main thread.
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        internal static T ConvertParameter<T>(object parameter)
        {
            if (parameter is T value)
            {
                return value;
            }
            if (parameter == null)
            {
                return default;
            }

            var target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (target.IsEnum)
            {
                return (T)(parameter is string name ? Enum.Parse(target, name, true) : Enum.ToObject(target, parameter));
            }
            return (T)Convert.ChangeType(parameter, target, CultureInfo.InvariantCulture);
        }
    }

    public class MvxCommand : MvxCommandBase, IMvxCommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public MvxCommand(Action execute, Func<bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute() => _canExecute == null || _canExecute();

        public bool CanExecute(object parameter) => CanExecute();

        public void Execute()
        {
            if (CanExecute())
            {
                _execute();
            }
        }

        public void Execute(object parameter) => Execute();
    }

    public class MvxCommand<T> : MvxCommandBase, IMvxCommand<T>
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;

        public MvxCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(T parameter) => _canExecute == null || _canExecute(parameter);

        public bool CanExecute(object parameter) => CanExecute(ConvertParameter<T>(parameter));

        public bool CanExecute() => CanExecute(default(T));

        public void Execute(T parameter)
        {
            if (CanExecute(parameter))
            {
                _execute(parameter);
            }
        }

        public void Execute(object parameter) => Execute(ConvertParameter<T>(parameter));

        public void Execute() => Execute(default(T));
    }
}
