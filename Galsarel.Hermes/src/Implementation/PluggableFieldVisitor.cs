/*
 * Implements the ZenvoLin field visitor by forwarding each visit to a matching event, so callers
 * attach handlers only for the field kinds they care about. A visit with no handler attached does
 * nothing. Only the bool and string visits catch exceptions thrown by handlers; they log them at
 * Info level and return normally. Exceptions from the other seven handlers propagate to whoever
 * called the visit.
 */
using ZenvoLin;
using System;

namespace Galsarel.Hermes.Implementation
{
    // creating a pluggable field visitor, so that we don't have to inherit
    // from the actual field but can still use the visitor class
    public class PluggableFieldVisitor : IAuthFieldVisitor
    {
        /// <summary>
        /// Each delegate takes the field typed as its own interface, so a handler needs no cast.
        /// </summary>
        public delegate void VisitBoolFieldHandler(IBoolField field);
        public delegate void VisitChoiceFieldHandler(IChoiceField field);
        public delegate void VisitDateTimeFieldHandler(IDateTimeField field);
        public delegate void VisitIntFieldHandler(IIntField field);
        public delegate void VisitMetaLinkFieldHandler(IMetaLinkField field);
        public delegate void VisitNumberFieldHandler(INumberField field);
        public delegate void VisitStringFieldHandler(IStringField field);
        public delegate void VisitVersionFieldHandler(IVersionField field);
        public delegate void VisitWebViewFieldHandler(IWebViewField field);

        public event VisitBoolFieldHandler VisitBoolField;
        public event VisitIntFieldHandler VisitIntField;
        public event VisitStringFieldHandler VisitStringField;
        public event VisitVersionFieldHandler VisitVersionField;
        public event VisitWebViewFieldHandler VisitWebViewField;
        public event VisitChoiceFieldHandler VisitChoiceField;
        public event VisitDateTimeFieldHandler VisitDateTimeField;
        public event VisitMetaLinkFieldHandler VisitMetaLinkField;
        public event VisitNumberFieldHandler VisitNumberField;

        private bool m_defaultToFail = false;

        public PluggableFieldVisitor() { }
        /// <summary>
        /// Only stores the flag; none of the visit methods shown read it.
        /// </summary>
        public void SetDefaultToFail(bool defaultToFail)
        {
            this.m_defaultToFail = defaultToFail;
        }
        public override void visitBoolField(IBoolField field)
        {
            try
            {
                // Invoke calls every attached handler in subscription order. If one throws, later
                // handlers on the same event do not run.
                VisitBoolField?.Invoke(field);
            }
            catch (Exception ex)
            {
                // The exception is swallowed after its message, source and stack trace are logged,
                // so the visit returns as if the handler had succeeded.
                Galsarel.Diagnostics.Client.LoggingManager.Instance.Info("PluggableFieldVisitor::visitBoolField", "Message:" + ex.Message + "\n", "Source:" + ex.Source + "\n", "StackTrace:" + ex.StackTrace + "\n");
            }
        }
        /// <summary>
        /// There is no try/catch here, unlike the bool and string visits, so a handler's exception
        /// leaves this method.
        /// </summary>
        public override void visitIntField(IIntField field)
        {
            VisitIntField?.Invoke(field);
        }
        public override void visitStringField(IStringField field)
        {
            try
            {
                VisitStringField?.Invoke(field);
            }
            catch (Exception ex)
            {
                Galsarel.Diagnostics.Client.LoggingManager.Instance.Info("PluggableFieldVisitor::visitStringField", "Message:" + ex.Message + "\n", "Source:" + ex.Source + "\n", "StackTrace:" + ex.StackTrace + "\n");
            }
        }
        public override void visitVersionField(IVersionField field)
        {
            VisitVersionField?.Invoke(field);
        }
        public override void visitChoiceField(IChoiceField field)
        {
            VisitChoiceField?.Invoke(field);
        }
        public override void visitDateTimeField(IDateTimeField field)
        {
            VisitDateTimeField?.Invoke(field);
        }

        public override void visitMetaLinkField(IMetaLinkField field)
        {
            VisitMetaLinkField?.Invoke(field);
        }

        public override void visitNumberField(INumberField field)
        {
            VisitNumberField?.Invoke(field);
        }

        public override void visitWebViewField(IWebViewField field)
        {
            VisitWebViewField?.Invoke(field);
        }
    }
}
