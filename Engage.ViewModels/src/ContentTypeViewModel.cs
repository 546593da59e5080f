namespace Engage.ViewModels
{
    using ZenvoLin;
    using ZenvoLin.Client.Extensions;
    using Engage.ViewModels.Fields;
    using System;
    using System.Collections.ObjectModel;

    /// <summary>
    /// ViewModel which represents a content type and list of field view models.
    /// </summary>
    public class ContentTypeViewModel : IListViewModel<FieldViewModel>
    {
        /// <summary>
        /// Filled once in the constructor, in the order the content type visits its fields.
        /// CompareFields pairs fields by this order.
        /// </summary>
        private ObservableCollection<FieldViewModel> m_fieldVms;

        /// <summary>
        /// Gets the list of field view models.
        /// </summary>
        public ObservableCollection<FieldViewModel> ListViewModels { get { return m_fieldVms; } }

        /// <summary>
        /// Gets or sets whether the display name should be highlighted.
        /// </summary>
        public bool ShouldHighlightDisplayName { get; set; }

        /// <summary>
        /// Gets the content type.
        /// </summary>
        public IContentType ContentType { get; private set; }

        /// <summary>
        /// Gets the content type name.
        /// </summary>
        public string DisplayName
        {
            get
            {
                return ContentType.getName().std_str();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContentTypeViewModel" /> class.
        /// </summary>
        /// <param name="contentType">The content type.</param>
        public ContentTypeViewModel(IContentType contentType)
        {
            this.ContentType = contentType;
            this.m_fieldVms = new ObservableCollection<FieldViewModel>();
            // The visitor adds into this same collection instance. Int and version fields produce
            // no entry, so indices follow only the supported field types.
            this.ContentType.visitFields(new FieldVisitor(ref m_fieldVms));
        }

        /// <summary>
        /// Compares the list of content fields against another one.
        /// </summary>
        /// <param name="other">The other ContentViewModel.</param>
        public void CompareFields(ContentTypeViewModel other)
        {
            // Ordinal, case-sensitive comparison of the content type names.
            var name1 = ContentType.getName().std_str();
            var name2 = other.ContentType.getName().std_str();
            if (name1.Equals(name2))
            {
                // Pairs by index. other must have at least as many fields, or indexing it throws
                // ArgumentOutOfRangeException. Extra fields in other are never compared.
                for (int i = 0; i < m_fieldVms.Count; i++)
                {
                    var f1 = m_fieldVms[i];
                    var f2 = other.m_fieldVms[i];

                    var areEquivalent = CompareField(f1, f2);
                    // Both sides are flagged so that each pane highlights the same rows.
                    f1.ShouldHighlightValue = f2.ShouldHighlightValue = !areEquivalent;
                }
            }
            else
            {
                // On a name mismatch no field is compared, and field highlight flags keep whatever
                // values they had.
                ShouldHighlightDisplayName = other.ShouldHighlightDisplayName = true;
            }
        }

        /// <summary>
        /// Compares the fields of the same type.
        /// </summary>
        /// <param name="f1">The f1.</param>
        /// <param name="f2">The f2.</param>
        /// <returns></returns>
        public bool CompareField(FieldViewModel f1, FieldViewModel f2)
        {
            // Fields of different types always count as different.
            if (f1.Type != f2.Type)
            {
                return false;
            }

            
            switch (f1.Type)
            {
                case FieldType.Boolean:
                    // The as casts rely on Type matching the concrete class. A mismatch yields
                    // null, and the Equals call then throws.
                    var b1 = f1 as BooleanFieldViewModel;
                    var b2 = f2 as BooleanFieldViewModel;
                    return b1.Value.Equals(b2.Value);
                case FieldType.Number:
                    var num1 = f1 as NumberFieldViewModel;
                    var num2 = f2 as NumberFieldViewModel;
                    return num1.Value.Equals(num2.Value);
                case FieldType.Choice:
                    var c1 = f1 as ChoiceFieldViewModel;
                    var c2 = f2 as ChoiceFieldViewModel;
                    // Set before the equality check and regardless of its result, so each side
                    // always holds the other's value.
                    c1.Difference = c2.Value;
                    c2.Difference = c1.Value;
                    return Equals(c1.Value, c2.Value);
                case FieldType.DateTime:
                    var dt1 = f1 as DateTimeFieldViewModel;
                    var dt2 = f2 as DateTimeFieldViewModel;
                    return dt1.Value.Equals(dt2.Value);
                case FieldType.MetaLink:
                    var ml1 = f1 as MetaLinkFieldViewModel;
                    var ml2 = f2 as MetaLinkFieldViewModel;
                    // A missing caption or URL on either side counts as different, even when both
                    // sides lack it.
                    if (ml1.Caption == null || ml1.Url == null || ml2.Caption == null || ml2.Url == null)
                    {
                        return false;
                    }
                    return ml1.Caption.Equals(ml2.Caption) && ml1.Url.Equals(ml2.Url);
                case FieldType.String:
                    var s1 = f1 as StringFieldViewModel;
                    var s2 = f2 as StringFieldViewModel;
                    return s1.Value.Equals(s2.Value);
                default:
                    // Any other type counts as equal and is never highlighted.
                    return true;
            }
        }

        /// <summary>
        /// FieldType visitor which populates internally held FieldViewModels
        /// </summary>
        private class FieldVisitor : IFieldVisitor
        {
            /// <summary>
            /// Shares the owning ContentTypeViewModel's collection; it is not a copy.
            /// </summary>
            private ObservableCollection<FieldViewModel> m_vms;

            /// <summary>
            /// Initializes a new instance of the <see cref="FieldVisitor" /> class.
            /// </summary>
            /// <param name="viewModels">The view models.</param>
            public FieldVisitor(ref ObservableCollection<FieldViewModel> viewModels)
            {
                m_vms = viewModels;
            }

            /// <summary>
            /// Visits the IBoolField.
            /// </summary>
            /// <param name="field">The field.</param>
            public override void visitBoolField(IBoolField field)
            {
                this.m_vms.Add(new BooleanFieldViewModel(field));
            }

            /// <summary>
            /// Visits the INumberField.
            /// </summary>
            /// <param name="field">The field.</param>
            public override void visitNumberField(INumberField field)
            {
                this.m_vms.Add(new NumberFieldViewModel(field));
            }

            /// <summary>
            /// Visits the IChoiceField.
            /// </summary>
            /// <param name="field">The field.</param>
            public override void visitChoiceField(IChoiceField field)
            {
                this.m_vms.Add(new ChoiceFieldViewModel(field));
            }

            /// <summary>
            /// Visits the IDateTimeField.
            /// </summary>
            /// <param name="field">The field.</param>
            public override void visitDateTimeField(IDateTimeField field)
            {
                this.m_vms.Add(new DateTimeFieldViewModel(field));
            }

            /// <summary>
            /// Visits the IMetaLinkField.
            /// </summary>
            /// <param name="field">The field.</param>
            public override void visitMetaLinkField(IMetaLinkField field)
            {
                this.m_vms.Add(new MetaLinkFieldViewModel(field));
            }

            /// <summary>
            /// Visits the IIntField.
            /// </summary>
            /// <param name="field">The field.</param>
            public override void visitIntField(IIntField field)
            {
            }

            /// <summary>
            /// Visits the IStringField.
            /// </summary>
            /// <param name="field">The field.</param>
            public override void visitStringField(IStringField field)
            {
                this.m_vms.Add(new StringFieldViewModel(field));
            }

            /// <summary>
            /// Visits the IVersionField.
            /// </summary>
            /// <param name="field">The field.</param>
            public override void visitVersionField(IVersionField field)
            {
            }
        }
    }
}
