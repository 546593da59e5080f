/*
 * Walks the fields of an account settings collection through the visitor callbacks, logs each
 * field's display name under its type, and sets defaults for two of them. A bool field named
 * transform configuration is set to true, and a string field named admin site url is set to
 * AppSettings.SharePointAdministratorUrl; both are written through the field's read-write view.
 * Display names are lower-cased with the invariant culture before comparison, so the match ignores
 * case.
 */
namespace Galsarel.Hermes
{
    using Galsarel.Diagnostics.Client;
    using System;

    using ZenvoLin;
    using Galsarel.General;

    /// <summary>
    /// Holds no state, so one instance can serve any number of fields, and each visit method acts
    /// only on the field it is given.
    /// </summary>
    class SPASettingsVisitor : IFieldVisitor
    {
        public SPASettingsVisitor()
        {
        }

        public override void visitBoolField(IBoolField field)
        {
            try
            {
                // The match needs exact text after lowering: Transform Configuration matches, but
                // a name with extra spaces or other wording does not, and that field keeps its
                // current value.
                string displayName = field.getDisplayName().std_str().ToLowerInvariant();
                LoggingManager.Instance.Debug("Account Settings [bool] {0}", displayName);
                // Set sync account default bool settings here.
                if (displayName == "transform configuration")
                {
                    field.getRWField().setValue(true);
                }
            }
            catch (Exception ex)
            {
                // Any exception from reading the name or setting the value is logged at Info level
                // and swallowed, so it does not reach the caller driving the visit.
                LoggingManager.Instance.Info("SPASettingsVisitor::visitBoolField"
                    , "Message:" + ex.Message + "\n"
                    , "Source:" + ex.Source + "\n"
                    , "StackTrace:" + ex.StackTrace + "\n"
                    );
            }
        }

        /// <summary>
        /// This and the visit methods below only log. None of them catches exceptions, so a failure
        /// reading a display name here propagates to the caller.
        /// </summary>
        public override void visitIntField(IIntField field)
        {
            string displayName = field.getDisplayName().std_str().ToLowerInvariant();
            LoggingManager.Instance.Debug("Account Settings [int] {0}", displayName);
        }

        public override void visitStringField(IStringField field)
        {
            try
            {
                string displayName = field.getDisplayName().std_str().ToLowerInvariant();
                LoggingManager.Instance.Debug("Account Settings [string] {0}", displayName);
                // Set sync account default string settings here.
                if (displayName == "admin site url")
                {
                    String adminSiteUrl = AppSettings.SharePointAdministratorUrl;
                    LoggingManager.Instance.Info("SPASettingsVisitor::AppSettings.SharePointAdministratorUrl: {0}", AppSettings.SharePointAdministratorUrl);
                    // The value is wrapped in a SyncString because the read-write field's setter
                    // takes the library's string type, not a .NET string.
                    field.getRWField().setValue(new ZenvoLin.SyncString(adminSiteUrl));
                }
            }
            catch (Exception ex)
            {
                LoggingManager.Instance.Info("SPASettingsVisitor::visitStringField"
                    , "Message:" + ex.Message + "\n"
                    , "Source:" + ex.Source + "\n"
                    , "StackTrace:" + ex.StackTrace + "\n"
                    );
            }
        }

        public override void visitVersionField(IVersionField field)
        {
            string displayName = field.getDisplayName().std_str().ToLowerInvariant();
            LoggingManager.Instance.Debug("Account Settings [version] {0}", displayName);
        }

        public override void visitChoiceField(IChoiceField field)
        {
            string displayName = field.getDisplayName().std_str().ToLowerInvariant();
            LoggingManager.Instance.Debug("Account Settings [choice] {0}", displayName);
        }

        public override void visitDateTimeField(IDateTimeField field)
        {
            string displayName = field.getDisplayName().std_str().ToLowerInvariant();
            LoggingManager.Instance.Debug("Account Settings [datetime] {0}", displayName);
        }

        public override void visitMetaLinkField(IMetaLinkField field)
        {
            string displayName = field.getDisplayName().std_str().ToLowerInvariant();
            LoggingManager.Instance.Debug("Account Settings [metalink] {0}", displayName);
        }

        public override void visitNumberField(INumberField field)
        {
            string displayName = field.getDisplayName().std_str().ToLowerInvariant();
            LoggingManager.Instance.Debug("Account Settings [number] {0}", displayName);
        }
    }
}
