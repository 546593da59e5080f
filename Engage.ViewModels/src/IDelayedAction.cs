/*
 * Delayed action with OnAction and OnCancel callbacks, a float-delay Execute, Cancel and Active.
 */
using System;

namespace Engage.ViewModels
{
    public interface IDelayedAction
    {
        Action OnAction { get; set; }
        Action<object> OnCancel { get; set; }
        bool Active { get; }
        void Execute(float delay);
        void Cancel();
    }
}
