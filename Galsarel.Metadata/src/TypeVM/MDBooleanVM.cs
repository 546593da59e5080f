namespace Galsarel.Metadata.TypeVM
{
    using Galsarel.Hermes;
    using Galsarel.Metadata.Interfaces;
    using Galsarel.Metadata.UI.TypeUI;
    using Galsarel.General.Resources;
    using System;
    using System.Windows.Controls;
    using Galsarel.Metadata.UI;

    /// <summary>
    /// The VM for the MDBoolean UI
    /// </summary>
    public class MDBooleanVM : MDTypeBase
    {
        /// <summary>
        /// The internal UserControl used to edit the data
        /// </summary>
        private UserControl _preferredUI;

        /// <summary>
        /// The model field for this VM - e.g. the metadata field
        /// </summary>
        private TBoolField _field;

        /// <summary>
        /// The id of this class
        /// </summary>
        private Guid m_id = Guid.NewGuid();


        /// <summary>
        /// Initializes a new instance of the <see cref="MDBooleanVM" /> class.
        /// </summary>
        public MDBooleanVM()
        {
        }

        

        /// <summary>
        /// Creates a new MDBooleanVM and loads the data from the specified model
        /// </summary>
        /// <param name="data">The TBooleanField field that represents this field</param>
        public MDBooleanVM(TBoolField data)
            : this()
        {
            LoadData(data);
        }

       

        /// <summary>
        /// Gets the unique identifier for this type of field.
        /// </summary>
        public override Guid ID
        {
            get { return m_id; }
        }

        /// <summary>
        /// Gets or sets the metadata field that represents this field
        /// </summary>
        public TBoolField Field
        {
            get { return _field; }
            set { LoadData(value); }
        }

        /// <summary>
        /// Checks the validity of the enclosed metadata model.
        /// </summary>
        public override void CheckValidity()
        {
            // State is reset first so errors from an earlier check do not stay.
            IsInvalid = false;
            InvalidEntryError = "";
            if (IsRequired)
            {
                // This is the only check: a required field must have a value.
                ensureEntry();

                if (IsInvalid)
                    return;
            }

            //no else checking available for booleans
        }

        /// <summary>
        /// Specifies whether this class can handle the data that is being passed in.
        /// </summary>
        /// <param name="data">The object that needs to be verified.</param>
        /// <returns>true if this VM can represent the object; false otherwise</returns>
        public override bool CanHandle(object data)
        {
           return 
                data is TBoolRWField || 
                data is TBoolField;
        }

        

        /// <summary>
        /// Loads the data from the metadata model and stores it internally.
        /// </summary>
        /// <param name="data">metadata model to load data from.</param>
        public override void LoadData(object data)
        {
            // Data of any other type is ignored and the VM keeps its previous state.
            if (data is TBoolField)
            {
                _field = data as TBoolField;
                this.Value = _field.Value;
                this.m_Prompt = _field.DisplayName;
                this.m_Name = _field.DisplayName;

                // IsRequired is taken only from a read-write field with constraints; otherwise it
                // keeps its previous value.
                if (_field is TBoolRWField)
                {
                    TBoolRWField rw = _field as TBoolRWField;

                    if (rw != null && rw.Constraints != null)
                    {
                        IsRequired = rw.Constraints.IsRequired;
                    }
                }
            }
        }

        /// <summary>
        /// Saves the data from the VM to the metadata model to later be included with a document.
        /// </summary>
        /// <param name="data">The metadata model that will hold the data to be saved.</param>
        public override void SaveData(object data)
        {
            if (data is TBoolField)             
            {
                (data as TBoolField).Parse(Value);
            }
        }

        /// <summary>
        /// Gets the internal UI element that the VM provides as an edit UI
        /// </summary>
        public override UserControl PreferredUI
        {
            get {
                // Created on first use and then reused.
                if (_preferredUI == null)
                {
                    _preferredUI = new MDBoolean();
                }
                return _preferredUI;
            }
        }

        /// <summary>
        /// Required check for MDBooleanVM
        /// </summary>
        public void ensureEntry()
        {
              // Only a missing value fails; false is a valid entry.
              if(this.Value == null)
              {
                  this.IsInvalid = true;
                      this.InvalidEntryError = Strings.Constraint_Required;
              }
        }

        /// <summary>
        /// Determines whether the given field holds the same boolean value as this one.
        /// </summary>
        /// <param name="obj">The field to compare with.</param>
        /// <returns>true if both values are equal booleans; false otherwise</returns>
        public override bool IsEqual(IMetadataType obj)
        {
            // Any non-bool value, including null, compares unequal, so two unset fields count as
            // different.
            if (!(obj.Value is bool) || !(this.Value is bool))
                return false;
            return ((bool)obj.Value == (bool)this.Value);
        }
    }
}
