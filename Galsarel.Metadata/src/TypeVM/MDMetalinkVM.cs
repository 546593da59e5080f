/*
 * Edits a link metadata field whose URL is kept in Value. LoadData takes the URL, display name and
 * required flag from a TMetaLinkField. CheckValidity and SaveData both normalise the URL by adding
 * an http scheme when none is present. SaveData then writes the URL through setUrl and Description
 * through setDisplayName. ViewInBrowser opens the current URL with the system's default handler.
 */
using System;
using System.Windows.Controls;
using System.Diagnostics;
using Galsarel.General.Commands;
using Galsarel.Hermes;
using Galsarel.Metadata.Interfaces;
using Galsarel.Metadata.UI.TypeUI;

using CL_Res = Galsarel.General.Resources;

namespace Galsarel.Metadata.TypeVM
{
    public class MDMetalinkVM : MDTypeBase
    {
        #region Constructors
        private Guid m_id = Guid.NewGuid();
        public override Guid ID { get { return m_id; } }

        public MDMetalinkVM() { }
        public MDMetalinkVM(TMetaLinkField data) : this() { LoadData(data); }
        #endregion

        /// <summary>
        /// Sent back as the link's display name on save. LoadData never fills it, so it stays null
        /// until something assigns it.
        /// </summary>
        private string m_Description;
        public string Description
        {
            get { return m_Description; }
            set
            {
                if (m_Description != value)
                {
                    m_Description = value;
                    OnPropertyChanged("Description");
                }
            }
        }

        public override void CheckValidity()
        {
            IsInvalid = false;
            InvalidEntryError = "";

            // 1. IsRequired
            if (IsRequired)
            {
                ensureEntry();
                if (IsInvalid) return;
            }

            // 2. If there is a value, let's sanitize it a little before we save it (d/n do this in validity).
            if (Value != null)
                SanitizeURL();
        }

        private void SanitizeURL()
        {
            string str = Value as string;
            if (string.IsNullOrEmpty(str))
                return;
            if (!str.StartsWith("http://") && !str.StartsWith("https://"))
                Value = "http://" + str;
        }

        public override bool CanHandle(object data)
        {
            return (data is TMetaLinkRWField) || (data is TMetaLinkField);
        }

        public override void LoadData(object data)
        {
            if (data is TMetaLinkField)
            {
                TMetaLinkField metaLinkField = data as TMetaLinkField;
                // A missing value or Url leaves Value as it was, so a new instance keeps null.
                if(metaLinkField.Value != null && metaLinkField.Value.Url!=null )
                {
                   
                    Value = metaLinkField.Value.Url;
                }
                
                m_Prompt = metaLinkField.DisplayName;
                m_Name = metaLinkField.DisplayName;

                if (data is TMetaLinkRWField)
                {
                    TMetaLinkRWField metaLinkRWField = data as TMetaLinkRWField;
                    if (metaLinkRWField != null  && metaLinkRWField.Constraints != null)
                        IsRequired = metaLinkRWField.Constraints.IsRequired;
                }
            }
        }

        public override void SaveData(object data)
        {
            if (data is TMetaLinkField)
            {
                TMetaLinkField metaLinkField = data as TMetaLinkField;
                // The URL is normalised again here, so a value saved without a prior CheckValidity
                // still gets a scheme.
                SanitizeURL();
                metaLinkField.setUrl(Value as string);
                metaLinkField.setDisplayName(Description);
            }
        }

        private UserControl _preferredUI;
        public override UserControl PreferredUI
        {
            get
            {
                if (_preferredUI == null)
                    _preferredUI = new MDMetalink();
                return _preferredUI;
            }
        }

        /// <summary>
        /// Unlike the numeric view models, a whitespace-only string passes here; only a null, empty
        /// or non-string Value fails.
        /// </summary>
        public void ensureEntry()
        {
            // Preemptive check for Metalink values; since the string will actually be initialized to be non-empty.
            if (string.IsNullOrEmpty(Value as string))
            {
                IsInvalid = true;
                InvalidEntryError = CL_Res.Strings.Constraint_Required;
            }
        }

        #region operator
        /// <summary>
        /// Returns true only when obj is another MDMetalinkVM whose string Value matches this Value
        /// exactly (ordinal, case-sensitive). Description is not compared.
        /// </summary>
        public override bool IsEqual(IMetadataType obj)
        {
            if ((obj.Value is string) && (obj is MDMetalinkVM))
            {
                // The description won't have been set yet, since we use url to store metalink info.
                return string.Equals(this.Value as string, obj.Value as string);
            }
            return false;
        }
        #endregion

        #region Commands
        /// <summary>
        /// Each read builds a new command. The command starts a process only for a non-empty string
        /// that parses as an absolute URI with an http or https scheme, so a relative URL or
        /// another scheme does nothing.
        /// </summary>
        public System.Windows.Input.ICommand ViewInBrowser
        {
            get{
                return new SimpleCommand(o =>
                   {
                       string s = Value as string;
                       Uri uri;
                       if (!string.IsNullOrEmpty(s)
                           && Uri.TryCreate(s, UriKind.Absolute, out uri)
                           && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                       {
                           Process.Start(s);
                       }
                   });
            }
        }
        #endregion

    }
}
