using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace Engage.ViewModels
{
    /// <summary>
    /// One command for several actions: the view passes the action's name as the command parameter.
    /// </summary>
    public class ActionMapCommand : ICommand
    {
        private readonly Dictionary<string, Action> m_actions = new Dictionary<string, Action>();

        public Action this[string name]
        {
            // Assigning an existing name replaces its action. Raising CanExecuteChanged makes
            // bound controls query CanExecute again.
            set { m_actions[name] = value; CanExecuteChanged?.Invoke(this, EventArgs.Empty); }
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            // Non-string parameters and unknown names both give false. The is test also rejects a
            // null parameter before the lookup, which would throw on a null key.
            return parameter is string && m_actions.ContainsKey((string)parameter);
        }

        public void Execute(object parameter)
        {
            // A parameter with no action is ignored rather than throwing.
            if (CanExecute(parameter))
                m_actions[(string)parameter]();
        }
    }

    /// <summary>
    /// A command that runs one action.
    /// </summary>
    public class ActionCommand : ICommand
    {
        private readonly Action m_action;

        public ActionCommand(Action action)
        {
            m_action = action;
        }

        /// <summary>
        /// CanExecute is always true, so there is never a change to report; handlers are dropped.
        /// </summary>
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            m_action();
        }
    }
}
