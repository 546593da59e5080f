/*
 * Wraps a ZenvoLin IView together with a default flag and copies of the view's name and id. It
 * also defines three small holders that describe a view's properties, its grouping and its sort.
 * ItemView exposes only getters, so its values are fixed once it is built. The three holder
 * classes have public setters and check nothing.
 */
using ZenvoLin;

namespace Galsarel.Hermes.DataViews
{
    /// <summary>
    /// Binds a view to whether it is the default one.
    /// </summary>
    public class ItemView
    {
        int _id;
        string _name;
        bool _isDefault;
        IView _hermesView;

        public string Name
        {
            get
            {
                return _name;
            }
        }

        public int Id
        {
            get
            {
                return _id;
            }
        }

        public bool IsDefault
        {
            get
            {
                return _isDefault;
            }
        }

        public IView View
        {
            get
            {
                return _hermesView;
            }
        }
        
        /// <summary>
        /// Name and Id are read once here, so later changes to the view are not reflected. A null view
        /// throws on getName.
        /// </summary>
        public ItemView(IView view, bool isDefault)
        {
            _hermesView = view;
            _isDefault = isDefault;
            _name = view.getName().std_str();
            _id = view.getId();
        }
    }

    /// <summary>
    /// Pairs a property name with the name of its type, both kept as plain strings.
    /// </summary>
    public class ViewProperty
    {
        public ViewProperty(string name, string typeName)
        {
            PropertyName = name;
            PropertyTypeName = typeName;
        }

        public string PropertyName { get; set; }
        public string PropertyTypeName { get; set; }
    }

    /// <summary>
    /// The constructor takes collapsed before ascending, and both are bools, so swapped arguments
    /// compile without complaint.
    /// </summary>
    public class ViewPropertyGroupBy
    {
        public ViewPropertyGroupBy(string name, bool collapsed, bool ascending)
        {
            PropertyName = name;
            Collapsed = collapsed;
            Ascending = ascending;
        }

        public string PropertyName { get; set; }
        public bool Ascending { get; set; }
        public bool Collapsed { get; set; }
    }

    /// <summary>
    /// SortType is free text; no values are checked here.
    /// </summary>
    public class ViewPropertySort
    {
        public ViewPropertySort(string name, string sortType)
        {
            PropertyName = name;
            SortType = sortType;
        }

        public string PropertyName { get; set; }
        public string SortType { get; set; }
    }
}
