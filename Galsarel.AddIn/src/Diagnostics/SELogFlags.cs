/*
 * Builds and drives the debug-tag filter editor for two loggers, LocalLogger and LoggingManager.
 * SELogFlags splits every DebugTags value except None into single-bit choices and multi-bit
 * groups, each wrapped in an SEEventChoice. When a choice's command runs, it ORs its tag into a
 * logger's DebugFilter or masks the tag out, writes the result to LocalSettings and raises
 * FlagsChanged. SELogFlags answers that event by re-reading both filters into every single-bit
 * choice's check states. This keeps the check boxes in line with the filters when a group changes
 * several bits at once.
 */
using Galsarel.Diagnostics.Client;
using Galsarel.General;
using Galsarel.General.Commands;
using Galsarel.General.Configuration;
using Galsarel.General.Interfaces;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;

namespace Galsarel.AddIn.Diagnostics
{
    /// <summary>
    /// One DebugTags entry, either a single flag or a group, with a check state for each logger and
    /// commands that apply its tag to a logger's filter.
    /// </summary>
    public class SEEventChoice : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised only when a command really changed a logger's DebugFilter, not when it ran with
        /// no effect.
        /// </summary>
        public event EventHandler         FlagsChanged;
               bool                       m_IsDisplayLocalLogger;
               bool                       m_IsDisplayLoggingMgr;
               string                     m_EventName;
               DebugTags                  m_TagValue;
        public bool IsDisplayLocalLogger
        {
            get { return m_IsDisplayLocalLogger; }
            set
            {
                if (m_IsDisplayLocalLogger != value)
                {
                    m_IsDisplayLocalLogger = value;
                    OnPropertyChanged("IsDisplayLocalLogger");
                }
            }
        }
        public bool IsDisplayLoggingMgr
        {
            get { return m_IsDisplayLoggingMgr; }
            set
            {
                if (m_IsDisplayLoggingMgr != value)
                {
                    m_IsDisplayLoggingMgr = value;
                    OnPropertyChanged("IsDisplayLoggingMgr");
                }
            }
        }
        public string EventName
        {
            get { return m_EventName; }
            set
            {
                if (m_EventName != value)
                {
                    m_EventName = value;
                    OnPropertyChanged("EventName");
                }
            }
        }

        public DebugTags TagValue
        {
            get { return m_TagValue; }
            set
            {
                if (m_TagValue != value)
                {
                    m_TagValue = value; OnPropertyChanged("TagValue");
                }
            }
        }
        /// <summary>
        /// Adds or removes this entry's TagValue bits from the given mask. For example, with flags
        /// 0011 and TagValue 0100, passing true gives 0111. With TagValue 0010, passing false gives
        /// 0001. Bits outside TagValue never change.
        /// </summary>
        DebugTags SetFlags(DebugTags flags, bool flag)
        {
            if (flag)
            {
                flags = flags | TagValue;
            }
            else
            {
                flags = flags & ~TagValue;
            }
            return flags;
        }
        /// <summary>
        /// The command parameter names the logger, "lcl" or "cli". The current IsDisplayLocalLogger
        /// or IsDisplayLoggingMgr value decides whether the tag is set or cleared.
        /// </summary>
        public ICommand EventCheckChangedCommand
        {
            get
            {
                // A new SimpleCommand is built on every get, so each binding holds its own
                // instance.
                return new SimpleCommand((e) =>
                {
                    if (e is string)
                    {
                        string s = e as string;
                        DebugTags currFlags = DebugTags.None;
                        DebugTags modifiedFlags = DebugTags.None;
                        // The match ignores case. Any other string leaves both masks at None, so
                        // nothing is written and no event is raised.
                        switch (s.ToLower())
                        {
                            case "lcl": //Local Logger
                                currFlags = LocalLogger.Instance.DebugFilter;
                                modifiedFlags = SetFlags(currFlags, this.IsDisplayLocalLogger);
                                LocalLogger.Instance.DebugFilter = modifiedFlags;
                                // The new filter is saved under a per-logger key right after it is
                                // applied, so the setting follows each change.
                                LocalSettings.Instance.UpdateSetting("LocalLoggerFlags", LocalLogger.Instance.DebugFilter, false, false);
                                break;
                            case "cli": //Logging Manager
                                currFlags = LoggingManager.Instance.DebugFilter;
                                modifiedFlags = SetFlags(currFlags, this.IsDisplayLoggingMgr);
                                LoggingManager.Instance.DebugFilter = modifiedFlags;
                                LocalSettings.Instance.UpdateSetting("LoggingManagerFlags", LoggingManager.Instance.DebugFilter, false, false);
                                break;
                        }
                        // Comparing old and new masks stops FlagsChanged from firing when the
                        // tag's bits were already in the wanted state.
                        if (currFlags != modifiedFlags)
                        {
                            if (this.FlagsChanged != null)
                            {
                                this.FlagsChanged(this, new EventArgs());
                            }
                        }
                    }
                });
            }
        }
        /// <summary>
        /// Always ORs this entry's bits into the chosen logger's filter, whatever the check state.
        /// Group entries use it to turn on all their flags at once.
        /// </summary>
        public ICommand SetGroupCommand
        {
            get
            {
                return new SimpleCommand((e) =>
                {
                    if (e is string)
                    {
                        string s = e as string;
                        DebugTags currFlags = DebugTags.None;
                        DebugTags modifiedFlags = DebugTags.None;
                        switch (s.ToLower())
                        {
                            case "lcl": //Local Logger
                                currFlags = LocalLogger.Instance.DebugFilter;
                                modifiedFlags = SetFlags(currFlags, true);
                                LocalLogger.Instance.DebugFilter = modifiedFlags;
                                LocalSettings.Instance.UpdateSetting("LocalLoggerFlags", LocalLogger.Instance.DebugFilter, false, false);
                                break;
                            case "cli": //Logging Manager
                                currFlags = LoggingManager.Instance.DebugFilter;
                                modifiedFlags = SetFlags(currFlags, true);
                                LoggingManager.Instance.DebugFilter = modifiedFlags;
                                LocalSettings.Instance.UpdateSetting("LoggingManagerFlags", LoggingManager.Instance.DebugFilter, false, false);
                                break;
                        }
                        if (currFlags != modifiedFlags)
                        {
                            if (this.FlagsChanged != null)
                            {
                                this.FlagsChanged(this, new EventArgs());
                            }
                        }
                    }
                });
            }
        }
        /// <summary>
        /// Always masks this entry's bits out of the chosen logger's filter. It is the reverse of
        /// SetGroupCommand.
        /// </summary>
        public ICommand ClrGroupCommand
        {
            get
            {
                return new SimpleCommand((e) =>
                {
                    if (e is string)
                    {
                        string s = e as string;
                        DebugTags currFlags = DebugTags.None;
                        DebugTags modifiedFlags = DebugTags.None;
                        switch (s.ToLower())
                        {
                            case "lcl": //Local Logger
                                currFlags = LocalLogger.Instance.DebugFilter;
                                modifiedFlags = SetFlags(currFlags, false);
                                LocalLogger.Instance.DebugFilter = modifiedFlags;
                                LocalSettings.Instance.UpdateSetting("LocalLoggerFlags", LocalLogger.Instance.DebugFilter, false, false);
                                break;
                            case "cli": //Logging Manager
                                currFlags = LoggingManager.Instance.DebugFilter;
                                modifiedFlags = SetFlags(currFlags, false);
                                LoggingManager.Instance.DebugFilter = modifiedFlags;
                                LocalSettings.Instance.UpdateSetting("LoggingManagerFlags", LoggingManager.Instance.DebugFilter, false, false);
                                break;
                        }
                        if (currFlags != modifiedFlags)
                        {
                            if (this.FlagsChanged != null)
                            {
                                this.FlagsChanged(this, new EventArgs());
                            }
                        }
                    }
                });
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        void OnPropertyChanged(String property)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
    }
    /// <summary>
    /// View model that holds the single-flag choices and the flag groups, and keeps the choices'
    /// check states matched to the live logger filters.
    /// </summary>
    public class SELogFlags : INotifyPropertyChanged
    {
        ObservableCollection<SEEventChoice> m_EventChoices = new ObservableCollection<SEEventChoice>();
        ObservableCollection<SEEventChoice> m_EventGroups = new ObservableCollection<SEEventChoice>();
        /// <summary>
        /// Must be called once before the lists are shown. Each call appends entries again and
        /// subscribes to them again.
        /// </summary>
        public void Initialize()
        {
            string[] names= Enum.GetNames(typeof(DebugTags));
            DebugTags evValue;
            foreach (string n in names)
            {
                // None is skipped, so the zero value gets no entry. Any other name whose value is
                // zero would count 0 bits and end up in EventGroups.
                if (n == "None")
                {
                    continue;
                }
                evValue = (DebugTags)Enum.Parse(typeof(DebugTags), n);
                int cnt = 0;
                // Counts the set bits by shifting right until the value is zero. For example, a
                // value of 6 (binary 110) gives cnt 2, so it is treated as a group. A value of 4
                // gives 1, so it is a single choice.
                for (ulong i = (ulong)evValue; i != 0; i >>= 1)
                {
                    if ((i & 1) > 0)
                    {
                        cnt++;
                    }
                }
                SEEventChoice ec = new SEEventChoice() {EventName=n, TagValue=evValue};
                // Every entry is subscribed, including groups. A group command can change several
                // single flags, and this handler refreshes them.
                ec.FlagsChanged += ec_FlagsChanged;
                if (cnt == 1)
                {
                    this.EventChoices.Add(ec);
                }
                else
                {
                    this.EventGroups.Add(ec);
                }
                // Runs inside the loop, so the choices added so far are re-synced after each name.
                // By the end, every choice reflects the current filters.
                UpdateFlags();
            }
        }
        public ObservableCollection<SEEventChoice> EventChoices
        {
            get { return m_EventChoices; }
            set 
            {
                if (m_EventChoices != value)
                {
                    m_EventChoices = value;
                    OnPropertyChanged("EventChoices");
                }
            }
        }
        public ObservableCollection<SEEventChoice> EventGroups
        {
            get { return m_EventGroups; }
            set
            {
                if (m_EventGroups != value)
                {
                    m_EventGroups = value;
                    OnPropertyChanged("EventGroups");
                }
            }
        }

        /// <summary>
        /// Any entry's change triggers a full refresh, because one group change can flip several
        /// single-flag check boxes.
        /// </summary>
        void ec_FlagsChanged(object sender, EventArgs e)
        {
            UpdateFlags();
        }

        /// <summary>
        /// Re-derives each single-flag choice's check states from the current filters. Group
        /// entries are not updated here.
        /// </summary>
        void UpdateFlags()
        {
            foreach (SEEventChoice ec in this.EventChoices)
            {
                // A choice is checked when any of its bits is present in the filter. Setting the
                // property raises PropertyChanged only if the value differs.
                ec.IsDisplayLocalLogger = (LocalLogger.Instance.DebugFilter & ec.TagValue) != DebugTags.None;
                ec.IsDisplayLoggingMgr = (LoggingManager.Instance.DebugFilter & ec.TagValue) != DebugTags.None;
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        void OnPropertyChanged(String property)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
    }
}
