/*
 * Shows a WPF window as a dialog, returning its nullable result.
 */
using System;

namespace Galsarel.General.Interfaces
{
    public interface IShowViewProvider
    {
        Nullable<bool> ShowDialog(System.Windows.Window window);
    }
}
