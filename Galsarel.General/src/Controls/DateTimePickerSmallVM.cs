/*
 * View model for a compact date and time picker. It keeps the parts the user picks (SelectedDate,
 * Hours, Minutes, AmPm) and one nullable Value in step in both directions. All cross-updates run
 * in the private OnPropertyChanged: a change to a part fills the other missing parts with
 * defaults, refreshes DisplayDate and rebuilds Value through ConstructValue. A change to Value
 * splits it back into the parts and raises ValueChanged. A part holds -1 when unset, and Value is
 * null until the date and all three time parts are set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;

namespace Galsarel.General.Controls
{
    public class DateTimePickerSmallVM : INotifyPropertyChanged
    {
        #region Classes 

        /// <summary>
        /// Pairs the display text of a time choice with the number that choice stands for, as used
        /// in the hour, minute and AM/PM lists.
        /// </summary>
        public class ItemValue
        {
            public string Name { get; set; }
            public int    Value { get; set; }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Standard .NET format specifiers: "D" for the long date pattern and "d" for the short
        /// one. DisplayDate is produced with ToShortDateString and does not read DateFormatString.
        /// </summary>
        public const string     LongDateFormat  = "D";
        public const string     ShortDateFormat = "d";

        private DateTime?       m_Value;
        private DateTime?       m_SelectedDate;
        private string          m_DisplayDate;
        private string          m_DateFormatString;
        private bool            m_Use24HourClock;
        private bool            m_ShowDate;
        private bool            m_ShowTime;
        /// <summary>
        /// Hours, Minutes and AmPm use -1 for "not chosen", and ConstructValue treats any negative
        /// part as missing.
        /// </summary>
        private int             m_Hours;
        private int             m_Minutes;
        private int             m_AmPm;
        private string          m_TimeSeparator;
        private ObservableCollection<ItemValue> m_DisplayHours    = new ObservableCollection<ItemValue>();
        private ObservableCollection<ItemValue> m_DisplayMinutes  = new ObservableCollection<ItemValue>();
        private ObservableCollection<ItemValue> m_DisplayAmPm     = new ObservableCollection<ItemValue>();

        #endregion

        #region Constructors

        public DateTimePickerSmallVM()
        {
            // The lists are built while Use24HourClock still has its default of false. The
            // assignment below therefore changes nothing and triggers no rebuild.
            this.CreateDisplayLists();
            DateFormatString = ShortDateFormat;                     
            Use24HourClock   = false;                                    
            ShowDate         = true;                                    
            ShowTime         = true;                         
            // Value is already null, so this raises no notification.
            Value            = null;

            // The fields start at 0, so Clear is what puts the time parts into their unset -1
            // state. With every part unset, its notifications fill nothing and Value stays null.
            this.Clear();
        }

        #endregion

        #region Members

        /// <summary>
        /// List of available hours to display
        /// </summary>
        public ObservableCollection<ItemValue> DisplayHours
        {
            get
            {
                return this.m_DisplayHours;
            }
            set
            {
                if (this.m_DisplayHours != value)
                {
                    this.m_DisplayHours = value;
                    OnPropertyChanged("DisplayHours");
                }
            }
        }

        /// <summary>
        /// List of available minutes to display.
        /// </summary>
        public ObservableCollection<ItemValue> DisplayMinutes
        {
            get
            {
                return this.m_DisplayMinutes;
            }
            set
            {
                if (this.m_DisplayMinutes != value)
                {
                    this.m_DisplayMinutes = value;
                    OnPropertyChanged("DisplayMinutes");
                }
            }
        }

        /// <summary>
        /// List of available AM/PM to display
        /// </summary>
        public ObservableCollection<ItemValue> DisplayAmPm
        {
            get
            {
                return this.m_DisplayAmPm;
            }
            set
            {
                if (this.m_DisplayAmPm != value)
                {
                    this.m_DisplayAmPm = value;
                    OnPropertyChanged("DisplayAmPm");
                }
            }
        }

        /// <summary>
        /// If true the date time picker will use 24 hour clock
        /// in the time section
        /// </summary>
        public bool Use24HourClock 
        {
            get 
            {
                return this.m_Use24HourClock;
            }
            set
            {
                if(this.m_Use24HourClock != value)
                {
                    this.m_Use24HourClock = value;
                    OnPropertyChanged("Use24HourClock");

                    // The hour and AM/PM lists are rebuilt, and a chosen Value is split again
                    // for the new mode: 15:xx is Hours 3 with AmPm 1 in 12-hour mode and Hours
                    // 15 in 24-hour mode.
                    this.CreateDisplayLists();
                    // Raising "Value" runs the Value branch, which resplits the value for the new
                    // mode. It also raises ValueChanged, even though Value itself is unchanged.
                    if (m_Value != null)
                        OnPropertyChanged("Value");
                }
            }
        }

        /// <summary>
        /// If true the datetime picker will show the date section.
        /// </summary>
        public bool ShowDate 
        {
            get 
            {
                return this.m_ShowDate;
            }
            set
            {
                if(this.m_ShowDate != value)
                {
                    this.m_ShowDate = value;
                    OnPropertyChanged("ShowDate");
                }
            }
        }

        /// <summary>
        /// If true the datetime picker will show the time section.
        /// </summary>
        public bool ShowTime 
        {
            get
            {
                return this.m_ShowTime;
            }
            set
            {
                if(this.m_ShowTime != value)
                {
                    this.m_ShowTime = value;
                    OnPropertyChanged("ShowTime");
                }
            }
        }

        /// <summary>
        /// the display date, updated when the user selects a date from
        /// calendar.
        /// </summary>
        public string DisplayDate 
        {
		    get
            {
                return m_DisplayDate;
            }
            // Anything assigned here is overwritten the next time a part or Value changes.
            set
            {
                if (this.m_DisplayDate != value)
                {
                    m_DisplayDate   = value;
                    OnPropertyChanged("DisplayDate");
                }
            }
        }

        /// <summary>
        /// Specifies the string format for the date form the
        /// date picker.
        /// </summary>
        public string DateFormatString
        {
            get
            {
                return m_DateFormatString;
            }
            set
            {
                if (m_DateFormatString != value)
                {
                    m_DateFormatString = value;
                    OnPropertyChanged("DateFormatString");
                }
            }
        }

        /// <summary>
        /// Specifies the string time separator for the time section
        /// </summary>
        public string TimeSeparator 
        {
            get
            {
                return this.m_TimeSeparator;
            }
            set
            {
                if (this.m_TimeSeparator != value)
                {
                    this.m_TimeSeparator = value;
                    OnPropertyChanged("TimeSeparator");
                }
            }
        }

        /// <summary>
        /// Represents the select hours from the time section
        /// </summary>
        public int Hours
        {
            get
            {
                return m_Hours;
            }
            // Setting any part through its property runs the cross-update in OnPropertyChanged.
            // Clear and the Value branch write the fields directly, so they don't trigger that
            // update once per field.
            set
            {
                if (m_Hours != value)
                {
                    m_Hours = value;
                    OnPropertyChanged("Hours");
                }
            }
        }

        /// <summary>
        /// Represents the selected minutes from the time section.
        /// </summary>
        public int Minutes
        {
            get
            {
                return m_Minutes;
            }
            set
            {
                if (m_Minutes != value)
                {
                    m_Minutes = value;
                    OnPropertyChanged("Minutes");
                }
            }
        }

        /// <summary>
        /// Represents the selected AM/PM.
        /// </summary>
        public int AmPm
        {
            // 0 means AM and 1 means PM, matching the DisplayAmPm values. In 24-hour mode it is
            // not added to the hour, but it still has to be non-negative for Value to be built,
            // which the fill logic guarantees.
            get
            {
                return m_AmPm;
            }
            set
            {
                if (m_AmPm != value)
                {
                    m_AmPm = value;
                    OnPropertyChanged("AmPm");
                }
            }
        }

        /// <summary>
        /// Represents the selected date value.
        /// </summary>
        public DateTime? SelectedDate
        {
            get
            {
                return m_SelectedDate;
            }
            set
            {
                if (m_SelectedDate != value)
                {
                    m_SelectedDate = value;
                    OnPropertyChanged("SelectedDate");
                }
            }
        }

        /// <summary>
        /// Gets or Sets the final datetime value.
        /// </summary>
        public DateTime? Value 
        {
            get
            {                
                return m_Value;
            }
            set
            {
                if (m_Value != value)
                {
                    // Setting Value from outside runs the Value branch, which overwrites every
                    // part from the new value.
                    m_Value = value;
                    OnPropertyChanged("Value");
                }
            }
        }

        /// <summary>
        /// Clears all user selections.
        /// </summary>
        public void Clear()
        {
            // If Value was set, the first notification finds every part unset, rebuilds Value as
            // null and so raises ValueChanged with null.
            m_SelectedDate = null;
            m_Hours        = -1;
            m_Minutes      = -1;
            m_AmPm         = -1;

            OnPropertyChanged("SelectedDate");
            OnPropertyChanged("Hours");
            OnPropertyChanged("Minutes");
            OnPropertyChanged("AmPm");
        }

        #endregion

        #region PropertyChanged

        /// <summary>
        /// Changes value update to other propertiess, and visa-versa
        /// </summary>
        /// <param name="property"></param>
        private void OnPropertyChanged(string property)
        {
            // Example: with nothing set, choosing Minutes 30 takes the Minutes branch.
            // SelectedDate becomes DateTime.Now and Hours and AmPm become 0, each change is
            // notified, DisplayDate shows today, and Value becomes today at 00:30 in 12-hour mode.
            switch (property)
            {
                case "Hours":
                case "Minutes":
                case "AmPm":
                case "SelectedDate":
                    {
                        // Intialize change holders.
                        DateTime? previousSelectedDate = m_SelectedDate;
                        int previousHours   = m_Hours;
                        int previousMinutes = m_Minutes;
                        int previousAmPm    = m_AmPm;

                        // The branches are tried in order. If the date is present, missing time
                        // parts become 0. Otherwise the first part already set, among Hours,
                        // Minutes and AmPm, causes the date to default to now and the other parts
                        // to 0. Either way, once any part is set, all four are.
                        if (m_SelectedDate != null)
                        {
                            // Minutes hour, and am/pm values should not be -1
                            if (m_Hours < 0)
                            {
                                m_Hours = 0;
                            }

                            if (m_Minutes < 0)
                            {
                                m_Minutes = 0;
                            }

                            if (m_AmPm < 0)
                            {
                                m_AmPm = 0;
                            }
                        }
                        else if (m_Hours >= 0)
                        {
                            if (m_SelectedDate == null)
                            {
                                // DateTime.Now keeps the current time of day in SelectedDate, but
                                // ConstructValue reads only its year, month and day.
                                m_SelectedDate = DateTime.Now;
                            }

                            if (m_Minutes < 0)
                            {
                                m_Minutes = 0;
                            }

                            if (m_AmPm < 0)
                            {
                                m_AmPm = 0;
                            }
                        }
                        else if (m_Minutes >= 0)
                        {
                            if (m_SelectedDate == null)
                            {
                                m_SelectedDate = DateTime.Now;
                            }

                            if (m_Hours < 0)
                            {
                                m_Hours = 0;
                            }

                            if (m_AmPm < 0)
                            {
                                m_AmPm = 0;
                            }
                        }
                        else if (m_AmPm >= 0)
                        {
                            if (m_SelectedDate == null)
                            {
                                m_SelectedDate = DateTime.Now;
                            }

                            if (m_Hours < 0)
                            {
                                m_Hours = 0;
                            }

                            if (m_Minutes < 0)
                            {
                                m_Minutes = 0;
                            }
                        }

                        // Determine updated values.
                        if (previousSelectedDate != m_SelectedDate)
                        {
                            // These nested calls re-enter this method. With every part now set
                            // they fill nothing more, and because Value is compared before it is
                            // assigned, it is only rebuilt when it actually differs.
                            OnPropertyChanged("SelectedDate");
                        }

                        if (previousHours != m_Hours)
                        {
                            OnPropertyChanged("Hours");
                        }

                        if (previousMinutes != m_Minutes)
                        {
                            OnPropertyChanged("Minutes");
                        }

                        if (previousAmPm != m_AmPm)
                        {
                            OnPropertyChanged("AmPm");
                        }

                        // DisplayDate uses the current culture's short date pattern, and is empty
                        // when there is no date.
                        DisplayDate = m_SelectedDate != null ? m_SelectedDate.Value.ToShortDateString() : "";

                        // Construct the datetime value
                        DateTime? constructedValue = ConstructValue();

                        // Check if Value needs to be updated.
                        if (m_Value != constructedValue)
                        {
                            // Raising "Value" by name runs the Value branch below, which splits
                            // the new value back into the parts and raises ValueChanged.
                            m_Value = constructedValue;
                            OnPropertyChanged("Value");
                        }                      
                    }
                    break;


                case "Value":
                    if (null != ValueChanged)
                    {
                        // When Value is set from outside, ValueChanged fires before the parts are
                        // rewritten, so a handler reading Hours still sees the old split.
                        ValueChanged(this, m_Value);
                    }

                    if (null != m_Value)
                    {
                        // Only the date part is kept here, at midnight; the time of day goes into
                        // the separate part fields.
                        m_SelectedDate = m_Value.Value.Date;
                        m_Hours        = m_Value.Value.Hour;
                        m_Minutes      = m_Value.Value.Minute;
                        m_AmPm         = 0;

                        // Example in 12-hour mode: 15:45 gives Hours 3 and AmPm 1, 12:00 gives
                        // Hours 0 and AmPm 1, and 00:10 gives Hours 0 and AmPm 0, shown as "12".
                        if(!this.Use24HourClock && m_Hours > 11)
                        {
                            m_Hours    = m_Hours - 12;
                            m_AmPm     = 1;
                        }

                        DisplayDate = m_SelectedDate != null ? m_SelectedDate.Value.ToShortDateString() : "";
                    }
                    else
                    {
                        // A null Value resets every part to unset and empties DisplayDate.
                        m_SelectedDate = null;
                        m_Hours        = -1;
                        m_Minutes      = -1;
                        m_AmPm         = -1;

                        DisplayDate    = "";
                    }

                    // These re-enter the part branch with every part set. For a whole-minute Value
                    // it rebuilds the same value and stops. A Value with seconds is rebuilt
                    // without them, so Value is replaced once more and ValueChanged fires again
                    // with the truncated time.
                    OnPropertyChanged("SelectedDate");
                    OnPropertyChanged("Hours");
                    OnPropertyChanged("Minutes");
                    OnPropertyChanged("AmPm");


                    break;
            }

            // PropertyChanged is raised after the internal handling for every name, so listeners
            // receive nested notifications before the outer one that caused them.
            if (null != this.PropertyChanged)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region LocalEvents

        public event EventHandler<DateTime?> ValueChanged;

        #endregion

        #region Helpers
        
        /// <summary>
        /// Construct the datetime object.
        /// </summary>
        /// <returns></returns>
        private DateTime? ConstructValue()
        {
            // Check all inputs are available.
            if (m_SelectedDate == null || m_Hours < 0 || m_Minutes < 0 || m_AmPm < 0)
            {
                // Returns null unless the date and all three parts are set. Otherwise the hour is
                // Hours plus 12 when AmPm is 1 outside 24-hour mode: Hours 3, Minutes 45, AmPm 1
                // gives 15:45:00 on the selected day, and seconds are always 0. Hours must stay
                // within the current list's range, or the DateTime constructor throws
                // ArgumentOutOfRangeException.
                return null;
            }

            // Return constructed datetime value.
            return new DateTime(m_SelectedDate.Value.Year, 
                                m_SelectedDate.Value.Month, 
                                m_SelectedDate.Value.Day, 
                                m_Hours + ((Use24HourClock || m_AmPm < 0) ? 0 : m_AmPm * 12), 
                                m_Minutes, 
                                0);
        }

        /// <summary>
        /// Create display lists for time selection.
        /// </summary>
        private void CreateDisplayLists()
        {
            // The separator and AM/PM designators are read from CultureInfo.CurrentCulture on
            // every call, so a rebuild picks up the culture in effect at that moment.
            DateTimeFormatInfo dateTimeFormat = DateTimeFormatInfo.GetInstance(CultureInfo.CurrentCulture);

            this.TimeSeparator = dateTimeFormat.TimeSeparator;

            // The same collection instances are cleared and refilled, so anything bound to them
            // sees the new items without a collection swap.
            this.DisplayHours.Clear();
            this.DisplayMinutes.Clear();
            this.DisplayAmPm.Clear();

            for (int i = 0; i < 60; i++)
            {
                // The "00" format pads to two digits: minute 5 is listed as "05" with value 5.
                this.DisplayMinutes.Add(new ItemValue { Name = i.ToString("00"), Value = i });
            }

            if (this.Use24HourClock)
            {
                // The 24-hour list runs 00 to 23, and DisplayAmPm stays empty in this mode.
                for (int i = 0; i < 24; i++)
                {
                    this.DisplayHours.Add(new ItemValue { Name = i.ToString("00"), Value = i });
                }
            }
            else
            {
                for (int i = 0; i < 12; i++)
                {
                    if (i == 0)
                    {
                        // The 12-hour list starts with "12", valued 0 (12 AM is midnight, 12 PM
                        // noon), then 01 to 11.
                        this.DisplayHours.Add(new ItemValue { Name = 12.ToString("00"), Value = 0 });
                    }
                    else
                    {
                        this.DisplayHours.Add(new ItemValue { Name = i.ToString("00"), Value = i });
                    }
                }

                // AM is 0 and PM is 1, the values ConstructValue multiplies by 12 when building
                // the hour.
                this.DisplayAmPm.Add(new ItemValue { Name = dateTimeFormat.AMDesignator, Value = 0 });
                this.DisplayAmPm.Add(new ItemValue { Name = dateTimeFormat.PMDesignator, Value = 1 });
            }
        }

        #endregion
    }
}
