/*
 * Converts an item's fields into tags for a view. The constructor reads the view's sort entries
 * once into a list of lower-cased display names. Each visit then appends one Tag to the caller's
 * collection, named by the field's display name with spaces removed. Date-time fields are
 * reformatted and trimmed according to whether they are sort keys, and int and number fields are
 * skipped when their display text is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galsarel.General.Interfaces;
using ZenvoLin;
using Galsarel.General.Utilities;

namespace Galsarel.Hermes.ConcreteFieldVisitors
{
    public class ViewItemTagSetterVisitor: IFieldVisitor
    {
        private TagCollection _tags = null;

        /// <summary>
        /// Returns the constructor's collection, so callers see every tag the visits added.
        /// </summary>
        public TagCollection Tags
        {
            get
            {
                return _tags;
            }
        }

        private IView _view = null;
        /// <summary>
        /// Empty when the view, its query or its sort is null; in that case no date field counts as
        /// a sort key.
        /// </summary>
        private List<string> _sortFields = null;

        public ViewItemTagSetterVisitor(TagCollection tags,IView view)
        {
            _tags = tags;
            _view = view;
            _sortFields = new List<string>();
            if(_view != null)
            {
                IItemQuery query = _view.getQuery();
                if(query != null)
                {
                    IItemQuerySort sort = query.getSort();
                    if(sort != null)
                    {
                        foreach(var e in sort.getOrderedSortEntries())
                        {
                            _sortFields.Add(e.property.getDisplayName().std_str().ToLowerInvariant());
                        }
                    }
                }
            }
        }


        public override void visitBoolField(IBoolField field)
        {
            // "Due Date" becomes the tag name "DueDate", and the data is the display text.
            _tags.Add(new Tag() { Name = field.getDisplayName().std_str().Replace(" ", ""), Data = field.getDisplayValue().std_str() });
        }

        public override void visitChoiceField(IChoiceField field)
        {
            _tags.Add(new Tag() { Name = field.getDisplayName().std_str().Replace(" ", ""), Data = field.getDisplayValue().std_str() });
        }

        public override void visitDateTimeField(IDateTimeField field)
        {
            string strValue = field.getDisplayValue().std_str();
            if (!string.IsNullOrEmpty(strValue))
            {
                try
                {
                    DateTime parsedDate = DateTime.Parse(strValue, System.Globalization.CultureInfo.InvariantCulture);
                    // ToLocalTime treats a parsed value of unspecified kind as UTC and shifts it
                    // to local time.
                    parsedDate = parsedDate.ToLocalTime();
                    // The "u" pattern ends in "ssZ", so trimming Z leaves the seconds as the last
                    // three characters.
                    strValue = parsedDate.ToString("u").TrimEnd(new char[] { 'Z' });
                    // A non-sort field with non-zero seconds keeps only the date; otherwise the
                    // seconds are cut, so 14:30:15 on a sort field becomes 14:30 after the date.
                    if (!_sortFields.Contains(field.getDisplayName().std_str().ToLowerInvariant()) && !strValue.EndsWith(":00"))
                    {
                        if (strValue.Contains(" "))
                            strValue = strValue.Substring(0, strValue.IndexOf(' '));
                    }
                    else
                    {
                        strValue = strValue.Substring(0, strValue.Length - 3);
                    }
                }
                catch (Exception) { }
            }
            // Unparseable text is kept as shown, and empty text still produces a tag.
            _tags.Add(new Tag() { Name = field.getDisplayName().std_str().Replace(" ", ""), Data = strValue });
        }

        public override void visitIntField(IIntField field)
        {
            if (!String.IsNullOrEmpty(field.getDisplayValue().std_str()))
            {
                // The data is the raw value, not the display text.
                _tags.Add(new Tag() { Name = field.getDisplayName().std_str().Replace(" ", ""), Data = field.getValue() });
            }
        }

        public override void visitMetaLinkField(IMetaLinkField field)
        {
            _tags.Add(new Tag() { Name = field.getDisplayName().std_str().Replace(" ", ""), Data = field.getDisplayValue().std_str() });
        }

        public override void visitNumberField(INumberField field)
        {
            if (!String.IsNullOrEmpty(field.getDisplayValue().std_str()))
            {
                _tags.Add(new Tag() { Name = field.getDisplayName().std_str().Replace(" ", ""), Data = field.getValue() });
            }
        }

        public override void visitStringField(IStringField field)
        {
            _tags.Add(new Tag() { Name = field.getDisplayName().std_str().Replace(" ", ""), Data = field.getDisplayValue().std_str()});
        }

        public override void visitVersionField(IVersionField field)
        {
            _tags.Add(new Tag() { Name = field.getDisplayName().std_str().Replace(" ", ""), Data = field.getDisplayValue().std_str() });
        }

    }
}
