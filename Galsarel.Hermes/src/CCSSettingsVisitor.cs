/*
 * Walks the fields of an account settings form and sets two of them by display name. It turns on
 * the boolean named "transform configuration" and fills the string named "content server url" from
 * the EngageUrl local setting. Names are lowercased before comparing, so "Content Server URL"
 * matches too. Every other field type is only logged at debug level.
 */
using System;
using ZenvoLin;
using Galsarel.General.Utilities;
using Galsarel.Diagnostics.Client;
using Galsarel.General.Configuration;

namespace Galsarel.Hermes
{
    public class CCSSettingsVisitor : IFieldVisitor
    {
        public CCSSettingsVisitor()
        {
        }


        public override void visitBoolField(IBoolField field)
        {
            try
            {
                // Lowercasing makes the match case-insensitive, but the text must otherwise match
                // exactly, including spaces.
                string name = field.getDisplayName().std_str().ToLower();
                LoggingManager.Instance.Debug("Account Settings [bool] {0}", name);

                if (name == "transform configuration")
                {
                    field.getRWField().setValue(true);
                }
            }
            catch (System.Exception ex)
            {
                // Errors from reading or writing the field are logged at Info level and swallowed,
                // so one failing field does not stop the visit.
                LoggingManager.Instance.Info("CCSSettingsVisitor-1::visitBoolField", "Message:" + ex.Message + "\n",
                   "Source:" + ex.Source + "\n",
                   "StackTrace:" + ex.StackTrace + "\n");
            }
        }

        /// <summary>
        /// This and the visitors below only log and have no try block, so an exception from
        /// getDisplayName propagates to the caller.
        /// </summary>
        public override void visitIntField(IIntField field)
        {
            string name = field.getDisplayName().std_str().ToLower();

            LoggingManager.Instance.Debug("Account Settings [int] {0}", name);
        }

        public override void visitStringField(IStringField field)
        {
            try
            {
                string name = field.getDisplayName().std_str().ToLower();
                // String fields are logged at Info level, unlike the other field types, which log
                // at Debug level.
                LoggingManager.Instance.Info("Account Settings [string] {0}", name);
                if (name == "content server url")
                {
                    // The value is copied as is from local settings; nothing here checks for an
                    // empty or null URL before writing it.
                    var websiteURL = LocalSettings.Value(LocalSettingID.EngageUrl);
                    LoggingManager.Instance.Info("CCSSettingsVisitor-1::LocalSettings.Value(LocalSettingID.EngageUrl) {0}", LocalSettings.Value(LocalSettingID.EngageUrl));
                    field.getRWField().setValue(new SyncString(websiteURL));
                }
            }
            catch (System.Exception ex)
            {
                LoggingManager.Instance.Info("CCSSettingsVisitor-1::visitStringField", "Message:" + ex.Message + "\n",
                  "Source:" + ex.Source + "\n",
                  "StackTrace:" + ex.StackTrace + "\n");
            }
        }

        public override void visitVersionField(IVersionField field)
        {
            string name = field.getDisplayName().std_str().ToLower();

            LoggingManager.Instance.Debug("Account Settings [version] {0}", name);
        }

        public override void visitChoiceField(IChoiceField field)
        {
            string name = field.getDisplayName().std_str().ToLower();

            LoggingManager.Instance.Debug("Account Settings [choice] {0}", name);
        }

        public override void visitDateTimeField(IDateTimeField field)
        {
            string name = field.getDisplayName().std_str().ToLower();

            LoggingManager.Instance.Debug("Account Settings [datetime] {0}", name);
        }

        public override void visitMetaLinkField(IMetaLinkField field)
        {
            string name = field.getDisplayName().std_str().ToLower();

            LoggingManager.Instance.Debug("Account Settings [metalink] {0}", name);
        }

        public override void visitNumberField(INumberField field)
        {
            string name = field.getDisplayName().std_str().ToLower();

            LoggingManager.Instance.Debug("Account Settings [number] {0}", name);
        }
    }
}
