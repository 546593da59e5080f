/*
 * Wraps an Inspector whose item has message class IPM.Note by handing it to the base wrapper;
 * Item_Write and Item_Open leave Cancel unchanged.
 */
using Microsoft.Office.Interop.Outlook;

namespace Galsarel.Outlook.SendPlusFile
{
    class MailItemWrapper : InspectorWrapper
    {
        public MailItemWrapper(Inspector inspector) : base(inspector)
        {
        }

        public MailItem Item { get; private set; }

        private void Item_Write(ref bool Cancel)
        {
        }

        private void Item_Open(ref bool Cancel)
        {
        }
    }
}
