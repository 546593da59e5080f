using System;
using System.Windows.Input;

namespace Galsarel.General.Commands
{
    /// <summary>
    /// A command that always can run and hands its parameter to the given action.
    /// </summary>
    public class SimpleCommand : ICommand
    {
        private readonly Action<object> _action;

        public SimpleCommand(Action<object> action)
        {
            _action = action;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _action(parameter);
        }
    }
}
