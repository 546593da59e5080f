/*
 * Queued task with execute, complete and cancel callbacks, and started, finished and cancelled
 * state.
 */
using System;

namespace Engage.ViewModels
{
    public interface ITask
    {
        Action OnExecute { get; set; }
        Action OnComplete { get; set; }
        Action OnCancel { get; set; }
        bool Started { get; }
        bool Finished { get; }
        bool Cancelled { get; }
        void Cancel();
    }
}
