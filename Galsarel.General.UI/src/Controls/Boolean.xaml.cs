/*
 * A two-state on/off switch control that uses itself as its own binding source. Setting Value
 * picks the column index and label for the switch and raises PropertyChanged for both. A mouse
 * click flips Value first and then raises the state events, StateChanged before Checked or
 * Unchecked.
 */
#region Using

using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

#endregion


namespace Galsarel.General.UI.Controls
{
public partial class Boolean : UserControl, INotifyPropertyChanged
{
    #region Public Fields

    /// <summary>
    /// These are plain auto-properties with no change notification of their own; only SwitchCol and
    /// Text are announced, and only from the Value setter.
    /// </summary>
    public Visibility TextVisibility { get; set; }
    public String Text { get; set; }
    public int SwitchCol { get; set; }

    #endregion

    //=================================================================================================================
    #region Private Data Members

    private bool m_value = false;

    #endregion Private Data Members

    //=================================================================================================================
    #region Public Properties

    public bool Value
    {
        get => m_value;
        set 
        {
            // True maps to column 1 with the label On, and false maps to column 0 with Off, so
            // bindings on SwitchCol move the switch.
            if (true == value)
            {
                SwitchCol = 1;
                Text = "On";
            }
            else
            {
                SwitchCol = 0;
                Text = "Off";
            }
            m_value = value;
            // The notifications name SwitchCol and Text but not Value, so a binding to Value
            // itself is not refreshed by this setter.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SwitchCol)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Text)));
        }
    }

    #endregion Public Properties
    //=================================================================================================================

    #region Events    

    private event EventHandler<bool> StateChanged;
    private event EventHandler Checked;
    private event EventHandler Unchecked;
    public event PropertyChangedEventHandler PropertyChanged;

    #endregion Events

    //=================================================================================================================
    #region Constructors

    public Boolean()
    {
        InitializeComponent();
        // Using the control as its own DataContext lets bindings in its XAML resolve against Text,
        // SwitchCol and TextVisibility.
        this.DataContext = this;
    }

    #endregion Constructors

    //=================================================================================================================
    #region Events

    private void buttonClick(object sender, MouseButtonEventArgs e)
    {
        // Toggling before raising anything means StateChanged, Checked and Unchecked all see the
        // new value.
        Value = !Value;

        if (null != StateChanged)
        {
            StateChanged(this, Value);
        }

        if (true == Value)
        {
            if (null != Checked)
            {
                Checked(this, new EventArgs());
            }
        }
        else
        {
            if (null != Unchecked)
            {
                Unchecked(this, new EventArgs());
            }
        }
    }

    #endregion Events
}
}
