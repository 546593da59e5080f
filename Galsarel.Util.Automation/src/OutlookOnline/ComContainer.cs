using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace OutlookOnline
{
    /// <summary>
    /// Holds the COM objects taken from Outlook and releases them, last added first, when disposed.
    /// </summary>
    public sealed class ComContainer : IDisposable
    {
        private readonly List<object> _objects = new List<object>();

        public void Add(object comObject)
        {
            if (comObject != null)
                _objects.Add(comObject);
        }

        public void Dispose()
        {
            for (int i = _objects.Count - 1; i >= 0; i--)
            {
                if (Marshal.IsComObject(_objects[i]))
                    Marshal.ReleaseComObject(_objects[i]);
            }
            _objects.Clear();
        }
    }
}
