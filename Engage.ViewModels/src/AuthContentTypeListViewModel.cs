using System.Collections.ObjectModel;
using System.Collections.Generic;
using ZenvoLin;
using Engage.ViewModels.Fields;

namespace Engage.ViewModels
{
    /// <summary>View model for IAuthContentTypes.</summary>
    public class AuthContentTypeViewModel : IListViewModel<FieldViewModel>
    {
        /// <summary>The underlying content type.</summary>
        public IAuthContentType ContentType { get; private set; }

        private ObservableCollection<FieldViewModel> m_fieldVms;

        /// <summary>A list of FieldViewModels that correspond to the ContentType's fields.</summary>
        public ObservableCollection<FieldViewModel> ListViewModels
        {
            get
            {
                return m_fieldVms;
            }
        }

        public string DisplayName
        {
            get
            {
                return ContentType.getName().std_str();
            }
        }

        public AuthContentTypeViewModel(IAuthContentType contentType)
        {
            ContentType = contentType;

            m_fieldVms = new ObservableCollection<FieldViewModel>();
            // The visitor keeps the same collection object, so every view model it adds lands in
            // m_fieldVms in the order visitFields reports the fields.
            ContentType.visitFields(new FieldVisitor(ref m_fieldVms));
        }


        /// <summary>Visitor used to catch the specific types of each field and create their FieldViewModels.</summary>
        private class FieldVisitor : IAuthFieldVisitor
        {
            /// <summary>
            /// Only bool, number, string and web fields produce view models. The other visit
            /// methods return without adding, so those fields do not appear in the list.
            /// </summary>
            private ObservableCollection<FieldViewModel> m_vms;
            public FieldVisitor(ref ObservableCollection<FieldViewModel> viewModels)
            {
                m_vms = viewModels;
            }

            override public void visitBoolField(IBoolField field)
            {
                m_vms.Add(new BooleanFieldViewModel(field));
            }

            override public void visitIntField(IIntField field)
            {
                return;
            }

            override public void visitChoiceField(IChoiceField field)
            {
                return;
            }

            override public void visitDateTimeField(IDateTimeField field)
            {
                return;
            }

            override public void visitMetaLinkField(IMetaLinkField field)
            {
                return;
            }

            override public void visitNumberField(INumberField field)
            {
                m_vms.Add(new NumberFieldViewModel(field));
            }

            override public void visitStringField(IStringField field)
            {
                m_vms.Add(new StringFieldViewModel(field));
            }

            override public void visitVersionField(IVersionField field)
            {
                return;
            }

            override public void visitWebField(IWebField field)
            {
                m_vms.Add(new WebFieldViewModel(field));
            }

            override public void visitWebViewField(IWebViewField field)
            {
                return;
            }


        }
    }


    /// <summary>View model for a collection of IAuthContentTypes.</summary>
    public class AuthContentTypeListViewModel : IListViewModel<AuthContentTypeViewModel>
    {
        /// <summary> The AuthContentTypeViewModels created after visiting each IAuthContentType.</summary>
        public ObservableCollection<AuthContentTypeViewModel> ListViewModels { get; set; }

        /// <summary>
        /// Instantiates a list of view models corresponding to the IAuthContentType collection.
        /// </summary>
        /// <param name="contentTypes">The content types from the ".aspx" styled web service result IAuthAccess.</param>
        public AuthContentTypeListViewModel(IEnumerable<IAuthContentType> contentTypes)
        {
            ListViewModels = new ObservableCollection<AuthContentTypeViewModel>();

            // contentTypes must be non-null. One view model is created per content type, in
            // enumeration order.
            foreach (var contentType in contentTypes)
            {
                ListViewModels.Add(new AuthContentTypeViewModel(contentType));
            }
        }
    }
}
