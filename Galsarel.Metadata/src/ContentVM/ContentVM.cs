/*
 * Finds metadata handler types by reflection when an instance is built, then turns each
 * content-type field into a bound UI control through the first handler that accepts it.
 * ScanForHandlers fills m_handlers once in the constructor. GetHandler tries those types against a
 * field, and AddMDToField puts the chosen handler's PreferredUI into Fields, which is the
 * collection the views display. Derived classes supply LoadContentType and SaveValues, and
 * property changes are raised through OnPropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Galsarel.Hermes.Interfaces;
using Galsarel.Hermes;
using Galsarel.Metadata.Interfaces;
using System.ComponentModel;
using Galsarel.Diagnostics.Client;

namespace Galsarel.Metadata.ContentVM
{
    public abstract class ContentVM : INotifyPropertyChanged
    {
        private ObservableCollection<UserControl> m_fields = new ObservableCollection<UserControl>();
        private List<Type> m_handlers = new List<Type>();

        public ObservableCollection<UserControl> Fields
        {
            get
            {
                return m_fields;
            }
        }

        public ContentVM()
        {
            ScanForHandlers();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Matching is by simple names only: the assembly name before the first comma must be
        /// Galsarel.Metadata, and a type qualifies if any of its interfaces is named IMetadataType.
        /// MDTypeBase is skipped by name. Clear keeps a rescan from adding types twice.
        /// </summary>
        private void ScanForHandlers()
        {
            m_handlers.Clear();

            //Scan the various assemblies that are loaded.
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                //Only the metadata assembly holds the handlers.
                if (asm.FullName.Split(',')[0] == "Galsarel.Metadata")
                {
                    //Scan the types contained in the assemblies.
                    foreach (var typ in asm.GetTypes())
                    {
                        //Scan interfaces for the type IMetadataType
                        if (typ.Name != "MDTypeBase")
                        {
                            foreach (var interf in typ.GetInterfaces())
                            {
                                if (interf.Name == "IMetadataType")
                                {
                                    m_handlers.Add(typ);
                                    // Stops after the first matching interface so each type is
                                    // added once.
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handlers are tried in scan order, with a fresh instance made for each candidate. The
        /// first one whose CanHandle accepts the field is loaded, bound and shown. MDFieldVM is
        /// never asked; it is only used when no other handler matched. If no handler types were
        /// found at all, this returns null.
        /// </summary>
        protected IMetadataType GetHandler(ITField field)
        {

            Type fallback = null;
            bool foundMatch = false;

            IMetadataType control = null;

            foreach (var item in m_handlers)
            {
                if (item.Name != "MDFieldVM")
                {
                    control = Activator.CreateInstance(item) as IMetadataType;

                    if (!control.CanHandle(field))
                    {
                        continue;
                    }


                    control.LoadData(field);
                    // The cast throws if the field is an ITField that is not a TFieldBase.
                    control.Field = (TFieldBase)field;
                    // Every successful match adds one more control to Fields.
                    AddMDToField(control);
                    foundMatch = true;
                    break;
                }
                else
                {
                    fallback = item;
                }
            }

            //Use the fallback control when no handler matched.
            if (fallback != null && !foundMatch)
            {
                control = Activator.CreateInstance(fallback) as IMetadataType;

                control.LoadData(field);
                control.Field = (TFieldBase)field;
                AddMDToField(control);
            }
            return control;
        }

        /// <summary>
        /// Adds a field type for view in Outlook
        /// </summary>
        /// <param name="md">Metadata Type</param>
        protected void AddMDToField(IMetadataType md)
        {
            // The handler's preferred control gets the handler as its DataContext, so the
            // control's bindings read and write the handler's values.
            var temp = md.PreferredUI;
            temp.DataContext = md;
            Fields.Add(temp);
        }

        public abstract void SaveValues();

        public abstract void LoadContentType(TContentType contentType);

        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
