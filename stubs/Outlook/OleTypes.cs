// Stand-in for Windows' OLE interface IOleWindow (oleidl.h), through which Outlook's explorer gives
// its window handle (only GetWindow, its first method): declared as its common managed declaration
// is, whose package is licensed for use with Visual Studio only.
using System;
using System.Runtime.InteropServices;

namespace Microsoft.VisualStudio.OLE.Interop
{
    [ComImport, Guid("00000114-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IOleWindow
    {
        void GetWindow(out IntPtr phwnd);
    }
}
