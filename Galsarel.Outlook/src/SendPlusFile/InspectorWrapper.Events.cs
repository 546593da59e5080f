using System;
using Microsoft.Office.Interop.Outlook;

namespace Galsarel.Outlook.SendPlusFile
{
    internal abstract partial class InspectorWrapper
    {
        protected InspectorWrapper(Inspector inspector)
        {
            Id = Guid.NewGuid();
            Inspector = inspector;
            ((InspectorEvents_10_Event)Inspector).Close += Inspector_Close;
            Initialize();
        }

        /// <summary>
        /// The wrapper lets go of a closed inspector and tells its owner.
        /// </summary>
        private void Inspector_Close()
        {
            Close();
            ((InspectorEvents_10_Event)Inspector).Close -= Inspector_Close;
            Closed?.Invoke(this);
            Inspector = null;
        }
    }
}
