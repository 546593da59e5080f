/*
 * Base class for the setting editor view models. Subclass constructors fill the protected prompt,
 * value and enabled fields directly. By default ID is Guid.Empty, PreferredUI is null,
 * ValueAsString is "", and LoadData and SaveData do nothing. LSEditorContentVM sets a DataContext
 * on PreferredUI and saves ValueAsString, so editors it creates must override both.
 */
using System;
using System.Windows.Controls;
using Galsarel.General.Configuration;

namespace Galsarel.General.UI.Configuration.TypeVM
{
    public abstract class LSTypeBaseVM
    {
        private Guid m_ID = Guid.Empty;

        protected string m_Name = "TypeBaseClass(DO NOT USE)";
        protected string m_Prompt = "TypeBaseClass(DO NOT USE)";
        protected object m_Value;
        protected bool m_IsEnabled;

        public virtual Guid ID
        {
            get { return Guid.Empty; }
        }
        /// <summary>
        /// LSEditorContentVM keys editors by row.Name rather than by this property.
        /// </summary>
        public virtual string Name
        {
            get { return m_Name; }
        }

        public virtual string Prompt
        {
            get { return m_Prompt; }
        }

        public virtual object Value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }
        public virtual bool IsEnabled
        {
            get { return m_IsEnabled; }
            set
            {
                m_IsEnabled = value;
            }
        }

        public virtual void LoadData(DSLocalSettings.LocalSettingRow row)
        {
        }
        public virtual void SaveData(object data)
        {
        }

        public virtual UserControl PreferredUI
        {
            get { return null; }
        }
        public virtual string ValueAsString()
        {
            return "";
        }
    }
}
