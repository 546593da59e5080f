/*
 * A compact date-and-time picker control that forwards its dependency properties to a
 * DateTimePickerSmallVM and shows that model through the root part's DataContext. Values reach the
 * model both from the CLR setters and from the property-changed callbacks. The callbacks also
 * cover changes made through bindings or styles, which bypass the setters. When the model reports
 * a new Value, it is written back to the Value property, and the model's ValueChanged event is
 * raised again from this control. Mouse handlers open and close the calendar popup, and a picked
 * date is handed to the model as SelectedDate.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Galsarel.General.Controls;


namespace Galsarel.General.UI.Controls
{
public partial class DateTimePickerSmall
{
    #region Public Properties

    /// <summary>
    /// Defaults to false. Unlike the other properties, this setter only calls SetValue and leaves
    /// forwarding to the view model to the callback.
    /// </summary>
    public static readonly DependencyProperty Use24HourClockProperty =
        DependencyProperty.Register("Use24HourClock", typeof(bool), typeof(DateTimePickerSmall),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, Use24HourChangedCallback));
    [Bindable(true), Category("Content")]
    public bool Use24HourClock
    {
        set { SetValue(Use24HourClockProperty, value); }
        get { return (bool)GetValue(Use24HourClockProperty); }
    }
        
    /// <summary>
    /// ShowDate and ShowTime both default to true.
    /// </summary>
    public static readonly DependencyProperty ShowDateProperty =
        DependencyProperty.Register("ShowDate", typeof(bool), typeof(DateTimePickerSmall),
            new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, ShowDateChangedCallback));
    [Bindable(true), Category("Content")]
    public bool ShowDate
    {
        set
        {
            SetValue(ShowDateProperty, value);
            m_vm.ShowDate = value;
        }
        get { return (bool)GetValue(ShowDateProperty); }
    }

    public static readonly DependencyProperty ShowTimeProperty =
        DependencyProperty.Register("ShowTime", typeof(bool), typeof(DateTimePickerSmall),
            new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, ShowTimeChangedCallback));
    [Bindable(true), Category("Content")]
    public bool ShowTime
    {
        set
        {
            SetValue(ShowTimeProperty, value);
            m_vm.ShowTime = value;
        }
        get { return (bool)GetValue(ShowTimeProperty); }
    }

    public static readonly DependencyProperty ValueProperty =
        DependencyProperty.Register("Value", typeof(DateTime?), typeof(DateTimePickerSmall),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, ValueChangedCallback));
    [Bindable(true), Category("Content")]
    public DateTime? Value
    {
        set
        {
            // Assigning the view model here as well as in ValueChangedCallback keeps it set even
            // when SetValue sees no change and the callback does not fire.
            SetValue(ValueProperty, value);
            m_vm.Value = value;
        }
        get { return (DateTime?)GetValue(ValueProperty); }
    }

    /// <summary>
    /// Defaults to an empty string.
    /// </summary>
    public static readonly DependencyProperty DateFormatStringProperty =
        DependencyProperty.Register("DateFormatString", typeof(String), typeof(DateTimePickerSmall),
            new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, DateFormatStringChangedCallback));
    [Bindable(true), Category("Content")]
    public string DateFormatString
    {
        set
        {
            SetValue(DateFormatStringProperty, value);
            m_vm.DateFormatString = value;
        }
        get { return (string)GetValue(DateFormatStringProperty); }
    }

    #endregion

    //-------------------------------------------------------------------------
    #region local variables
    DateTimePickerSmallVM m_vm = new DateTimePickerSmallVM();
    
    public event EventHandler<DateTime?> ValueChanged;
    #endregion

    #region Constructor

    public DateTimePickerSmall()
    {
        InitializeComponent();
        // ValueChanged is relayed outward, and PropertyChanged is watched so the view model's
        // Value reaches the dependency property.
        m_vm.ValueChanged += m_vm_ValueChanged;
        m_vm.PropertyChanged += m_vm_PropertyChanged;
        rootPart.DataContext = m_vm;
    }

    #endregion Constructor

    //-------------------------------------------------------------------------
    #region Callbacks

    static void Use24HourChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        DateTimePickerSmall p = d as DateTimePickerSmall;
        p.m_vm.Use24HourClock = p.Use24HourClock;
    }

    static void ShowDateChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        DateTimePickerSmall p = d as DateTimePickerSmall;
        p.m_vm.ShowDate = p.ShowDate;
    }

    static void ShowTimeChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        DateTimePickerSmall p = d as DateTimePickerSmall;
        p.m_vm.ShowTime = p.ShowTime;
    }

    static void ValueChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        DateTimePickerSmall p = d as DateTimePickerSmall;
        p.m_vm.Value = p.Value;
    }

    static void DateFormatStringChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        DateTimePickerSmall p = d as DateTimePickerSmall;
        p.m_vm.DateFormatString = p.DateFormatString;
    }

    #endregion

    #region ViewModel callbacks

    private void m_vm_ValueChanged(object sender, DateTime? e)
    {
        if (null != ValueChanged)
        {
            ValueChanged(this, e);
        }
    }

    private void m_vm_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        string s = e.PropertyName;

        // Copies the view model's Value back through the Value setter, which updates the
        // dependency property and any two-way binding, and assigns the value to the view model
        // again.
        if ("Value" == s)
        {
            Value = m_vm.Value;
        }
    }

    #endregion ViewModel callbacks

    #region Callbacks

    private void ShowCalendar_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
        // Toggles the popup and keeps it open against outside clicks until a date is picked or the
        // popup loses focus.
        popCalendar.IsOpen = !popCalendar.IsOpen;
        popCalendar.StaysOpen = true;
    }

    private void Calendar_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
    {
        // Only the first added date is used. An event that adds nothing, such as a deselection,
        // leaves both the value and the popup unchanged.
        if (e.AddedItems.Count > 0)
        {
            m_vm.SelectedDate = (DateTime?)e.AddedItems[0];
            popCalendar.IsOpen = false;
            popCalendar.StaysOpen = false;
        }
    }

    private void Clear_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
        m_vm.Clear();
    }

    private void Calendar_LostFocus(object sender, RoutedEventArgs e)
    {
        // Marking the routed LostFocus event handled stops it from bubbling to handlers further up
        // the tree.
        e.Handled = true;
    }

    private void popCalendar_LostFocus(object sender, RoutedEventArgs e)
    {
        // Once focus leaves the popup, it is allowed to close on the next outside click.
        popCalendar.StaysOpen = false;
    }

    private void HideCalendar_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
        popCalendar.IsOpen = false;
    }

    #endregion Callbacks

}
}
