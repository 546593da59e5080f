using System;
using System.Windows.Input;

namespace Galsarel.General
{
    /// <summary>
    /// A command that runs the given action while it is enabled; canExecuteCheck, where given, decides per parameter.
    /// </summary>
    public class CommandHandler : ICommand
    {
        private readonly bool _canExecute;
        private readonly Func<object, bool> _canExecuteCheck;
        private readonly Action<object> _action;

        public CommandHandler(bool canExecute, Func<object, bool> canExecuteCheck, Action<object> action)
        {
            _canExecute = canExecute;
            _canExecuteCheck = canExecuteCheck;
            _action = action;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return _canExecute && (_canExecuteCheck == null || _canExecuteCheck(parameter));
        }

        public void Execute(object parameter)
        {
            _action(parameter);
        }
    }
}
