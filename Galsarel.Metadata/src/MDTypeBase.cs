using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Interop;
using Galsarel.Hermes;
using System.ComponentModel;
using System.Windows;
using Galsarel.General;
using Galsarel.General.Interfaces;
using Galsarel.General.Messenger;
using Galsarel.Diagnostics.Client;
using Galsarel.Metadata.Interfaces;
using Galsarel.Metadata.UI;
using Enums = Galsarel.General.Interfaces.Enums;

namespace Galsarel.Metadata
{
    /// <summary>
    /// A type to house information about a field.
    /// Includes basic functionality and properties for field building/editing.
    /// </summary>
    public abstract class MDTypeBase : IMetadataType, INotifyPropertyChanged
    {
        #region private vars

        protected object m_Value;        
        protected string m_DisplayValue;
        protected object m_DefaultValue;
        protected bool m_IsInvalid;
        protected bool m_IsRequired;
        protected string m_ValidEntryToolTip;
        protected string m_InvalidEntryError;
        protected Visibility m_IsInvalidVisibility;
        protected bool m_ShouldSanitize;        
        protected bool m_IsChanged;
        protected bool m_IsSet;
        protected Visibility m_Visibility;

        private Guid m_ID = Guid.Empty;

        #endregion

        protected string m_Name = "TypeBaseClass(DO NOT USE)";  // Unique name identifier. Internal use only - NEVER USER FACING.
        protected string m_Prompt = "TypeBaseClass(DO NOT USE)";

        protected bool m_IsEnabled = true;
        protected GridLength m_titleWidth = new GridLength(100);
        
        /// <summary>
        /// Value and IsEnabled are virtual, so a derived override runs here before the derived
        /// constructor body has run.
        /// </summary>
        protected MDTypeBase()
        {
            // m_Value is already null, so this leaves IsSet false, sets IsChanged false and raises
            // no Value notification.
            Value = null;
            IsEnabled = true;
            TitleWidth = new GridLength(100);
            IsInvalid = false;
            ValidEntryToolTip = null;
            InvalidEntryError = "If you see this - something's wrong.";
        }

        #region Custom Interface

        #region Basic Properties

        /// <summary>
        /// The unique, permenant id for this field. Internal use only.
        /// </summary>
        public virtual Guid ID { get { return Guid.Empty; } }

        /// <summary>
        /// The unique name for this type. Internal use only.
        /// </summary>
        public virtual string Name
        {
            get
            {
                return m_Name;
            }
        }

        /// <summary>
        /// What the user sees as the requirement of the field, as it should appear to the user.
        /// </summary>
        public virtual string Prompt
        {
            get
            {
                return m_Prompt;
            }
        }
               
        /// <summary>
        /// The default value for this field.
        /// </summary>
        public virtual object DefaultValue
        {
            get
            {
                return m_DefaultValue;
            }
        }
        
        /// <summary>
        /// The associated field object.
        /// </summary>
        public virtual TFieldBase Field { get; set;}

        /// <summary>
        /// The actual stored value. Only type checks should be performed here.
        /// Any additional checks or casts should be performed in a child class.
        /// </summary>
        public virtual object Value
        {
            get
            {
                return m_Value;
            }

            set
            {
                // The != here compares object references, so two boxed copies of the same number
                // count as different. IsChanged reflects only the latest assignment: assigning the
                // stored instance again resets it to false.
                IsChanged = m_Value != value;

                if (m_Value != value)
                {
                    // Nothing in this setter clears IsSet, so after one differing assignment it
                    // stays true.
                    IsSet = true;
                    m_Value = value;                    
                    // Raising "Value" also runs CheckValidity first, so IsInvalid is current
                    // before listeners hear of the new value.
                    OnPropertyChanged("Value");
                }                
            }
        }

        /// <summary>
        /// Values are typically invalid when empty so a value can only be declared
        /// set if it is explicetly set by the user.
        /// This value also determines which fields are written to metadata for TermSetGroups.
        /// </summary>
        public virtual bool IsSet
        {
            get
            {
                return m_IsSet;
            }
            set
            {
                    if (m_IsSet != value)
                    {
                        m_IsSet = value;
                        OnPropertyChanged("IsSet");
                    }
               
            }
        }

        /// <summary>
        /// Determines if the field has been changed from what it was initalized as.
        /// </summary>
        public virtual bool IsChanged
        {
            get
            {
                return m_IsChanged;
            }

            set
            {
                if (m_IsChanged != value)
                {
                    m_IsChanged = value;
                    OnPropertyChanged("IsChanged");
                }
            }
        }

        /// <summary>
        /// The main UI can enable and disable fields as needed.
        /// This property is to control that.
        /// </summary>
        public virtual bool IsEnabled
        {
            get
            {
                return m_IsEnabled;
            }

            set
            {
                if (m_IsEnabled != value)
                {
                    m_IsEnabled = value;                    
                    OnPropertyChanged("IsEnabled");
                }
            }
        }

        public Visibility Visibility
        {
            get
            {
                return m_Visibility;
            }

            set
            {
                if (m_Visibility != value)
                {
                    m_Visibility = value;                    
                    OnPropertyChanged("Visibility");
                }
            }
        }
        #endregion

        public bool IsRequired
        {
            get
            {
                return m_IsRequired;
            }

            set
            {
                if (m_IsRequired != value)
                {
                    m_IsRequired = value;
                    OnPropertyChanged("IsRequired");
                }
            }
        }

        public GridLength TitleWidth
        {
            get
            {
                return m_titleWidth;
            }

            set
            {
                if (m_titleWidth != value)
                {
                    m_titleWidth = value;
                    OnPropertyChanged("TitleWidth");
                }
            }
        }


        public bool IsInvalid
        {
            get
            {
                return m_IsInvalid;
            }

            set
            {
                if (m_IsInvalid != value)
                {
                    m_IsInvalid = value;                    
                    OnPropertyChanged("IsInvalid");
                }
            }
        }

        public string ValidEntryToolTip
        {
            get
            {
                return m_ValidEntryToolTip;
            }

            set
            {
                if (m_ValidEntryToolTip != value)
                {
                    m_ValidEntryToolTip = value;
                    OnPropertyChanged("ValidEntryToolTip");
                }
            }
        }

        public string InvalidEntryError
        {
            get
            {
                return m_InvalidEntryError;
            }

            set
            {
                if (m_InvalidEntryError != value)
                {
                    m_InvalidEntryError = value;                    
                    OnPropertyChanged("InvalidEntryError");
                }
            }
        }

        public bool ShouldSanitize
        {
            get
            {
                return m_ShouldSanitize;
            }

            set
            {
                // This property raises no PropertyChanged, so bindings do not see a change to it.
                if (m_ShouldSanitize != value)
                {
                    m_ShouldSanitize = value;
                }
            }
        }

        #region Data Handling
        /// <summary>
        /// Returns the string for the "value" it holds - it would not allow for decimals to be 999999.9999, for example, it would round it.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public virtual string ToDisplayValue(object data, string format = "")
        {
            // Derived types must override this; the base always throws.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Encode a value to string for easy storage.
        /// </summary>
        /// <param name="data">The object to encode in string form.</param>
        /// <returns>The data encoded into string form.</returns>
        public virtual string Serialize(object data)
        {
            // Derived types must override this; the base always throws.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Decode a value from string to its object type.
        /// </summary>
        /// <param name="data">The string that was previously encoded for storage.</param>
        /// <returns>The object(not decoded) instance.</returns>
        public virtual object Deserialize(string data)
        {
            // Derived types must override this; the base always throws.
            throw new NotImplementedException();
        }
        #endregion

        #endregion

        #region INotifyPropertyChanged implementaion

        protected void OnPropertyChanged(string propName)
        {
            // Validation runs before subscribers are told. Any "IsInvalid" notification it raises
            // therefore reaches them ahead of the "Value" or "DisplayValue" one.
            if (propName == "DisplayValue" || propName == "Value")
            {
                CheckValidity();
            }
            // With no subscribers there is nothing to raise, but CheckValidity above still ran.
            if(PropertyChanged!= null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        /// <summary>
        /// Tells if another type has the same value.
        /// </summary>
        /// <param name="obj">The type to check.</param>
        /// <returns>True if they hold the same value, false if not.</returns>
        public virtual bool IsEqual(IMetadataType obj)
        {
            // Value comparison on object: boxed values match when they hold equal values.
            // A null obj throws.
            return object.Equals(Value, obj.Value);
        }

        /// <summary>
        /// Clears the value of this type.
        /// </summary>
        public virtual void ClearValue()
        {

        }


        /// <summary>
        /// The base type treats every value as valid. Overrides set IsInvalid themselves.
        /// </summary>
        public virtual void CheckValidity()
        {
            IsInvalid = false;
        }

        /// <summary>
        /// The base type accepts no data.
        /// </summary>
        public virtual bool CanHandle(object data)
        {
            return false;
        }

        public virtual void LoadData(object data)
        {
        }

        public virtual void SaveData(object data)
        {
        }

        public virtual UserControl PreferredUI { get { return null; } }
    }


    public class MetadataTypes
    {
        private MetadataTypesGuid m_byGuid = new MetadataTypesGuid();
        private MetadataTypesName m_byName = new MetadataTypesName();

        /// <summary>
        /// Both operators change and return the same instance. The left operand is therefore
        /// modified even when the result is not assigned.
        /// </summary>
        public static MetadataTypes operator +(MetadataTypes types, IMetadataType type)
        {
            types.Add(type);
            return types;
        }

        public static MetadataTypes operator -(MetadataTypes types, IMetadataType type)
        {
            types.Remove(type);
            return types;
        }

        public void Add(IMetadataType type)
        {
            // Each index keeps the first type stored under a key and ignores later ones. Types
            // that keep the base ID of Guid.Empty share one Guid slot, so the two indexes can hold
            // different sets.
            if (!m_byGuid.ContainsKey(type.ID))
                m_byGuid.Add(type.ID, type);
            if (!m_byName.ContainsKey(type.Name))
                m_byName.Add(type.Name, type);
        }
        /// <summary>
        /// Removes whatever is stored under this type's ID and Name, even if that entry is a
        /// different instance.
        /// </summary>
        public void Remove(IMetadataType type)
        {
            if (m_byGuid.ContainsKey(type.ID))
                m_byGuid.Remove(type.ID);
            if (m_byName.ContainsKey(type.Name))
                m_byName.Remove(type.Name);
        }

        /// <summary>
        /// Both indexers throw KeyNotFoundException for an unknown key, so check Contains first.
        /// </summary>
        public object this[Guid key]
        {
            get { return m_byGuid[key]; }
        }
        public object this[string key]
        {
            get { return m_byName[key]; }
        }

        /// <summary>
        /// Built from the name index alone, as a new array on each read. A type kept only in the
        /// Guid index is not listed.
        /// </summary>
        public IMetadataType[] MetadataTypeList 
        { 
            get 
            {
                return m_byName.Values.ToArray(); 
            }
        }

        #region Sub-types

        private class MetadataTypesGuid : Dictionary<Guid, IMetadataType> {}
        public class MetadataTypesName : Dictionary<string, IMetadataType> {   }

        #endregion

        public bool Contains(Guid key)
        {
            return m_byGuid.ContainsKey(key);
        }
        public bool Contains(string key)
        {
            return m_byName.ContainsKey(key);
        }
    }

    public class MetadataEditor
    {      
        public static bool? EditMetadata(IContentItem item, bool editable = true, bool newObject = false)
        {
            bool? retValue = null;
            // A dialog opens only when the item has an SPList entry with at least one content
            // type. Otherwise null is returned and nothing is shown.
            Application.Current.Dispatcher.Invoke((Action)(() => {
                //only edit metadata if content type is selected before metadata in mserived as it is 
                //required to recognize the fields requirend for editing metadata.
                if (item.Contains(Enums.StorageTypes.SPList) && (item[Enums.StorageTypes.SPList] as Hermes.Content.SyncEngineItem).ContentTypes.Count > 0)
                {
                    retValue = OpenWindow( new MetadataEditorPanel() { DataContext = new MetadataEditorPanelVM(item, newObject) { IsEditable = editable } });
                }             
            
            }));
            return retValue;


        }

        public static bool? DontEditMetadata(IEnumerable<IContentItem> items, bool editable = true, bool newObject = false, bool showRequiredFieldsOnly = false)
        {
            // Always passes editable false and newObject true, so the items are saved directly as
            // new objects without a dialog.
            return EditMetadata(items, false, true, false);
        }


        /// <summary>
        /// Edit metadata of a collection of IContent Items
        /// </summary>
        /// <param name="items"></param>
        /// <param name="editable"></param>
        /// <param name="newObject"></param>
        public static bool? EditMetadata(IEnumerable<IContentItem> items, bool editable = true, bool newObject = false, bool showRequiredFieldsOnly = false)
        {
            bool? retValue = null;

            LocalLogger.Instance.Debug("Opening metadata editor");

            Application.Current.Dispatcher.Invoke((Action)(() => {

                // A null or empty collection does nothing and returns null, so no broadcast
                // follows.
                if (items != null && items.Any())
                {
                    
                    if (editable)
                    {
                        retValue = OpenWindow(new MetadataEditorPanel() { DataContext = new MetadataEditorPanelVM(items, newObject) { IsEditable = editable, ShowRequiredOnly = showRequiredFieldsOnly } });
                    }
                    else
                    {
                        retValue = SaveMetadata(items, newObject);
                    }
                }
            }));

            // Mirror folders are told only after a confirmed dialog or a successful direct save.
            // Cancel, null or a failed save sends nothing. This runs off the dispatcher call and
            // enumerates items a second time.
            if (retValue != null && retValue == true)
            {
                //Broadcast recovery value save to mirror folders
                foreach (IContentItem item in items)
                {
                    // Items without a RecoveryId are skipped. BroadcastAndWait blocks for each
                    // remaining item in turn.
                    if (!string.IsNullOrWhiteSpace(item.RecoveryId))
                    {
                        ViewMessenger.BroadcastAndWait(ViewMessage.ItemSaveOfflineComplete, item.RecoveryId, ViewTarget.MirrorFolder);
                    }
                }
            }
            return retValue;
        }

        private static bool? OpenWindow(MetadataEditorPanel editor)
        {
            Window win = new Window() { Content = editor, MinWidth = 740, MinHeight = 540, WindowStartupLocation = WindowStartupLocation.CenterOwner, WindowStyle = WindowStyle.None };
            
            WindowInteropHelper wih = new WindowInteropHelper(win);

            bool? result;

            wih.Owner = HermesManager.Instance.ParentWindowHandle;
            // This replaces the CenterOwner set above, so the window opens centred on the screen.
            win.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            result = win.ShowDialog();
            // The owner handle is cleared once the modal session ends.
            wih.Owner = IntPtr.Zero;
            return result;
        }


        private static bool SaveMetadata(IEnumerable<IContentItem> items, bool newObject)
        {
            // Any exception is logged and reported as false. It never reaches the caller, and no
            // broadcast is sent for that save.
            try
            {
                MetadataEditorPanelVM vm = new MetadataEditorPanelVM(items, newObject);
                vm.TrimAndSaveAll();
                return true;
            }
            catch(Exception ex)
            {
                LoggingManager.Instance.Error(ex, "Could not save metadata");
                return false;
            }
        }
    }
}
