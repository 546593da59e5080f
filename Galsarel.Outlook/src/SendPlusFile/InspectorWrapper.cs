/*
 * Base for wrappers around an Outlook Inspector window: GetWrapperFor reads the message class of
 * the inspector's current item and builds a MailItemWrapper for plain mail, returning null for
 * every other class. The Id and Inspector properties can only be set inside the class. Subclasses
 * override the empty virtual hooks, named after inspector window events such as Activate, Close
 * and BeforeSize. The Closed event passes the wrapper itself as sender.
 */
using System;
using Microsoft.Office.Interop.Outlook;
using Microsoft.CSharp.RuntimeBinder;
using System.Reflection;

// See http://msdn.microsoft.com/en-us/library/vstudio/dn787874.aspx.
namespace Galsarel.Outlook.SendPlusFile
{
    internal delegate void InspectorWrapperClosedEventHandler(InspectorWrapper sender);

    internal abstract partial class InspectorWrapper
    {
        public Guid Id { get; private set; }
        public Inspector Inspector { get; private set; }

        public event InspectorWrapperClosedEventHandler Closed;

        protected virtual void Initialize() { }
        protected virtual void PageChange(ref string ActivePageName) { }
        protected virtual void BeforeSize(ref bool Cancel) { }
        protected virtual void BeforeMove(ref bool Cancel) { }
        protected virtual void BeforeMinimize(ref bool Cancel) { }
        protected virtual void BeforeMaximize(ref bool Cancel) { }
        protected virtual void Deactivate() { }
        protected virtual void Activate() { }
        protected virtual void Close() { }

        public static InspectorWrapper GetWrapperFor(Inspector inspector)
        {
            // CurrentItem is typed as object, so MessageClass is read by reflection rather than
            // through a specific item interface.
            string messageClass = (string)inspector.CurrentItem.GetType().InvokeMember("MessageClass", BindingFlags.GetProperty, null, inspector.CurrentItem, null);

            // The comparison is exact and case-sensitive, so derived classes such as
            // IPM.Note.SMIME also get null.
            if (messageClass == "IPM.Note")
            {
                return new MailItemWrapper(inspector);
            }
            return null;

        }
    }
}
