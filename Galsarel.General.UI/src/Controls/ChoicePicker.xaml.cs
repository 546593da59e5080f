/*
 * A WPF picker control that wraps a ChoicePickerVM view model and copies each of its dependency
 * properties into that model from a property-changed callback. The constructor gives the tag list,
 * tree and search box their own parts of the model as DataContext. It also subscribes to the
 * model's focus, popup-close and property-change events. Selection flows both ways: a model
 * Selection change is written back to the dependency property while m_noSync is set, so the
 * callback does not push it straight back. Dispose detaches those handlers and disposes the model,
 * and the finalizer calls Dispose as well.
 */
#region Using

using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

using Galsarel.General.Controls;

#endregion


namespace Galsarel.General.UI.Controls
{
public partial class ChoicePicker : IDisposable
{

    #region Public Properties

    /// <summary>
    /// Changing Choices replaces the view model's choice list through ChoicesChangedCallback; the
    /// default is null.
    /// </summary>
    public static readonly DependencyProperty ChoicesProperty = DependencyProperty.Register(
        "Choices", typeof(ChoiceNodeList), typeof(ChoicePicker), new FrameworkPropertyMetadata(null, ChoicesChangedCallback));

    [Bindable(true), Category("Content")]
    public ChoiceNodeList Choices
    {
        set
        {
            SetValue(ChoicesProperty, value);
        }
        get
        {
            return (ChoiceNodeList)GetValue(ChoicesProperty);
        }
    }

    /// <summary>
    /// Selection is kept in step with the view model in both directions; see
    /// SelectionChangedCallback and vm_PropertyChanged.
    /// </summary>
    public static readonly DependencyProperty SelectionProperty = DependencyProperty.Register(
        "Selection", typeof(ChoiceNodeList), typeof(ChoicePicker), new FrameworkPropertyMetadata(null, SelectionChangedCallback));

    [Bindable(true), Category("Content")]
    public ChoiceNodeList Selection
    {
        set
        {
            SetValue(SelectionProperty, value);
        }
        get
        {
            return (ChoiceNodeList)GetValue(SelectionProperty);
        }
    }

    /// <summary>
    /// Registered two-way by default, like SearchText, MultiSelect and RepeatSelect, whereas
    /// Choices and Selection use the default binding mode.
    /// </summary>
    public static readonly DependencyProperty SelectColorProperty = DependencyProperty.Register(
        "SelectColor", typeof(SolidColorBrush), typeof(ChoicePicker), 
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, SelectColorChangedCallback));

    [Bindable(true), Category("Content"), DefaultValue(null)]
    public SolidColorBrush SelectColor
    {
        set
        {
            SetValue(SelectColorProperty, value);
        }
        get
        {
            return (SolidColorBrush)GetValue(SelectColorProperty);
        }
    }

    public static readonly DependencyProperty SearchTextProperty = DependencyProperty.Register(
        "SearchText", typeof(String), typeof(ChoicePicker),
        new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, SearchTextChangedCallback));

    [Bindable(true), Category("Content"), DefaultValue("")]
    public String SearchText
    {
        set
        {
            SetValue(SearchTextProperty, value);
        }
        get
        {
            return (String)GetValue(SearchTextProperty);
        }
    }

    public static readonly DependencyProperty MultiSelectProperty = DependencyProperty.Register(
        "MultiSelect", typeof(bool), typeof(ChoicePicker),
        new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, MultiSelectChangedCallback));

    [Bindable(true), Category("Content"), DefaultValue(false)]
    public bool MultiSelect
    {
        set
        {
            SetValue(MultiSelectProperty, value);
        }
        get
        {
            return (bool)GetValue(MultiSelectProperty);
        }
    }

    public static readonly DependencyProperty RepeatSelectProperty = DependencyProperty.Register(
        "RepeatSelect", typeof(bool), typeof(ChoicePicker),
        new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, RepeatSelectChangedCallback));

    [Bindable(true), Category("Content"), DefaultValue(false)]
    public bool RepeatSelect
    {
        set
        {
            SetValue(RepeatSelectProperty, value);
        }
        get
        {
            return (bool)GetValue(RepeatSelectProperty);
        }
    }

    #endregion

    //-----------------------------------------------------------------------------------------------------------------

    #region Private data members

    private ChoicePickerVM m_vm = new ChoicePickerVM();

    /// <summary>
    /// Set to true while vm_PropertyChanged writes the view model's selection into Selection,
    /// telling SelectionChangedCallback not to copy that same value back into the view model.
    /// </summary>
    private bool m_noSync = false;

    #endregion Private data members

    //-------------------------------------------------------------------------
    #region Constructor / Destructor

    public ChoicePicker()
    {
        InitializeComponent();
        // Each part gets its own slice of the view model as DataContext, so its bindings are
        // relative to Tags, Tree or SearchTag rather than the whole model.
        ROOT_Part.DataContext                      = m_vm;
        PART_Tags.DataContext                      = m_vm.Tags;
        PART_Tree.DataContext                      = m_vm.Tree;
        PART_Search.DataContext                    = m_vm.SearchTag;

        m_vm.FocusSearch                          += vm_FocusSearch;
        m_vm.Tree.ClosePopup                      += Tree_ClosePopup;
        m_vm.PropertyChanged                      += vm_PropertyChanged;
    }

    /// <summary>
    /// The finalizer also runs Dispose, so the handlers are detached on finalization even if
    /// Dispose was not called.
    /// </summary>
    ~ChoicePicker()
    {
        Dispose();
    }

    #endregion Constructor / Destructor

    //-------------------------------------------------------------------------
    #region IDisposable

    public void Dispose()
    {
        m_vm.FocusSearch                          -= vm_FocusSearch;
        m_vm.Tree.ClosePopup                      -= Tree_ClosePopup;
        m_vm.PropertyChanged                      -= vm_PropertyChanged;

        m_vm.Dispose();
    }

    #endregion IDisposable

    //-----------------------------------------------------------------------------------------------------------------
    #region Properties changed from another source

    private static void ChoicesChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // The cast relies on these callbacks being registered only for ChoicePicker properties,
        // which the Register calls above do.
        ChoicePicker cp = d as ChoicePicker;
        cp.m_vm.Choices = cp.Choices;
    }

    private static void SelectionChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ChoicePicker cp = d as ChoicePicker;

        // Skipped when the change came from vm_PropertyChanged, because the value is then already
        // the view model's own selection.
        if (false == cp.m_noSync)
        {
            // In single-select mode the view model's current selection list is cleared with
            // Clear(false) before the new list is assigned.
            if (false == cp.MultiSelect)
            {
                ((ChoiceList<ChoiceNode>)cp.m_vm.Selection).Clear(false);
            }

            cp.m_vm.Selection = cp.Selection;
        }
    }

    private static void SelectColorChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ChoicePicker cp = d as ChoicePicker;
        cp.m_vm.SelectColor = cp.SelectColor;
    }

    private static void SearchTextChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ChoicePicker cp = d as ChoicePicker;
        cp.m_vm.SearchText = cp.SearchText;
    }

    private static void MultiSelectChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ChoicePicker cp = d as ChoicePicker;
        cp.m_vm.MultiSelect = cp.MultiSelect;
    }

    private static void RepeatSelectChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ChoicePicker cp = d as ChoicePicker;
        cp.m_vm.RepeatSelect = cp.RepeatSelect;
    }

    #endregion Properties changed from another source

    //-----------------------------------------------------------------------------------------------------------------
    #region ViewModel event handlers

    private void _vm_NodeScrollToSelection(object sender, ChoiceTreeNode e)
    {
        // Finds the tree item for the node the view model asks to show and scrolls it into view;
        // if no item is found, nothing happens. This handler is subscribed in UserControl_Loaded.
        var node = PART_Tree.FindNode(e);
        if (null != node)
        {
            node.BringIntoView();
        }
    }

    #endregion ViewUserControlModel event handlers

    //-----------------------------------------------------------------------------------------------------------------
    #region Page event handlers

    private void tagList_SizeChanged(object sender, SizeChangedEventArgs e)
    {
        // Moving the popup by one unit and back makes it recompute its position, so it stays
        // aligned after the tag list changes size.
        double d = PART_Popup.HorizontalOffset;
        PART_Popup.HorizontalOffset = d + 1;
        PART_Popup.HorizontalOffset = d;
    }

    private void UserControl_Loaded(object sender, RoutedEventArgs e)
    {
        // Name is read here rather than in the constructor because XAML assigns it only after
        // construction.
        m_vm.NodeScrollToSelection             += _vm_NodeScrollToSelection;
        m_vm.Name                               = Name;

        //-------------------------------------------------------------------------------------
        // This gets the method called correctly the next time the popup opens.
        m_vm.SearchTag.IsFocused = true;
        m_vm.SearchTag.IsFocused = false;
    }

    private void DropDownClicked(object sender, RoutedEventArgs e)
    {
        // Clicking the drop-down moves keyboard focus into the search box.
        txtSearch.Focus();
    }

    private void PART_Popup_Closed(object sender, EventArgs e)
    {
        // This avoids the issue of having the popup open animation triggering the 
        // focus set action which will prevent the watermark animation from displaying
       // upon the popup closing
        txtSearch.Focus();
    }

    #endregion Page event handlers

    //-----------------------------------------------------------------------------------------------------------------
    #region Viewmodel event handlers

    private void vm_FocusSearch(object sender, EventArgs e)
    {
        txtSearch.Focus();
    }

    private void vm_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        string s = e.PropertyName;

        // Only Selection is copied back. m_noSync is set around the assignment so
        // SelectionChangedCallback leaves the view model alone, and it is cleared again
        // afterwards.
        if ("Selection" == s)
        {
            m_noSync = true;
            Selection = m_vm.Selection;
            m_noSync = false;
        }
    }

    #endregion Viewmodel event handlers

    //-----------------------------------------------------------------------------------------------------------------
    #region Treee event handlers

    private void Tree_ClosePopup(object sender, EventArgs e)
    {
        // Handles the tree's ClosePopup request by closing the drop-down popup.
        PART_Popup.IsOpen = false;
    }

    #endregion Treee event handlers
}
}
