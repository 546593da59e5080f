/*
 * Runs a given action on the UI thread of the host platform.
 */
using System;

namespace Engage.Contracts.ViewManagement
{
    public interface IUiThreadRunner
    {
        void RunOnUiThread(Action action);
    }
}
