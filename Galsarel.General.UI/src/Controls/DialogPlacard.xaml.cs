/*
 * Provides a title bar for a WPF window. Each dependency property's change callback copies its new
 * value into m_vm, the DialogPlacardVM that the constructor fetches from the control's resources,
 * and that view model raises PropertyChanged for anything bound to it. PlacardSize and
 * AdjustParent work differently: the first sets the control's Height, and the second wraps or
 * unwraps the hosting window's content in a named border. The mouse and button handlers look up
 * the containing Window when the event fires, then drag, minimize, maximize, restore or close it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Galsarel.General.UI.Controls
{
    public partial class DialogPlacard : UserControl
    {
        /// <summary>
        /// View model shared with the XAML through the "DialogPlacardVM" resource key. It is
        /// assigned once in the constructor, and every change callback except OnPlacardSize and
        /// OnAdjustParent writes to it, so those callbacks assume it is already set.
        /// </summary>
        private DialogPlacardVM m_vm;

        #region Dependency Properties.

        /// <summary>
        /// Defaults to Medium. WPF does not run the change callback for a default value, so this
        /// code sets Height only after PlacardSize actually changes; for example, changing Medium
        /// to Large sets Height to 65.
        /// </summary>
        public static readonly DependencyProperty PlacardSizeProperty =
            DependencyProperty.Register("PlacardSize",
                typeof(PlacardSizes),
                typeof(DialogPlacard), new PropertyMetadata(PlacardSizes.Medium,
                    new PropertyChangedCallback(OnPlacardSize)));

        /// <summary>
        /// The default "DialogTitle" differs from the view model's initial "DialogPlacard". Because
        /// the callback fires only on a change, the view model keeps "DialogPlacard" until this
        /// property is given a different value.
        /// </summary>
        public static readonly DependencyProperty DialogTitleProperty =
            DependencyProperty.Register("DialogTitle",
                typeof(string),
                typeof(DialogPlacard), new PropertyMetadata("DialogTitle",
                    new PropertyChangedCallback(OnDialogTitle)));

        /// <summary>
        /// ShowMinimize and ShowMaximize default to false, which matches the view model's initial
        /// fields, so the control and the view model agree before any change.
        /// </summary>
        public static readonly DependencyProperty ShowMinimizeProperty =
            DependencyProperty.Register("ShowMinimize",
                typeof(bool),
                typeof(DialogPlacard), new PropertyMetadata(false,
                    new PropertyChangedCallback(OnShowMinimize)));

        public static readonly DependencyProperty ShowMaximizeProperty =
            DependencyProperty.Register("ShowMaximize",
                typeof(bool),
                typeof(DialogPlacard), new PropertyMetadata(false,
                    new PropertyChangedCallback(OnShowMaximize)));

        /// <summary>
        /// ShowClose and ShowLogo default to true, as do their view model fields.
        /// </summary>
        public static readonly DependencyProperty ShowCloseProperty =
            DependencyProperty.Register("ShowClose",
                typeof(bool),
                typeof(DialogPlacard), new PropertyMetadata(true,
                    new PropertyChangedCallback(OnShowClose)));

        public static readonly DependencyProperty ShowLogoProperty =
            DependencyProperty.Register("ShowLogo",
                typeof(bool),
                typeof(DialogPlacard), new PropertyMetadata(true,
                    new PropertyChangedCallback(OnShowLogo)));

        /// <summary>
        /// This defaults to true, and the view model field starts true as well. Later changes go
        /// through OnInNormalState.
        /// </summary>
        public static readonly DependencyProperty InNormalStateProperty =
            DependencyProperty.Register("InNormalState",
                typeof(bool),
                typeof(DialogPlacard), new PropertyMetadata(true,
                    new PropertyChangedCallback(OnInNormalState)));

        /// <summary>
        /// AllowDrag is mirrored into the view model and is also read directly by Title_MouseDown
        /// to decide whether a left press starts a drag.
        /// </summary>
        public static readonly DependencyProperty AllowDragProperty =
            DependencyProperty.Register("AllowDrag",
                typeof(bool),
                typeof(DialogPlacard), new PropertyMetadata(true,
                    new PropertyChangedCallback(OnAllowDrag)));

        /// <summary>
        /// Not mirrored into the view model; its callback rearranges the hosting window's content
        /// through CheckAdjust instead.
        /// </summary>
        public static readonly DependencyProperty AdjustParentProperty =
            DependencyProperty.Register("AdjustParent",
                typeof(bool),
                typeof(DialogPlacard), new PropertyMetadata(false,
                    new PropertyChangedCallback(OnAdjustParent)));

        /// <summary>
        /// Defaults to false, which matches the view model's initial NormalActive.
        /// </summary>
        public static readonly DependencyProperty NormalActiveProperty =
            DependencyProperty.Register("NormalActive",
                typeof(bool),
                typeof(DialogPlacard), new PropertyMetadata(false,
                    new PropertyChangedCallback(OnNormalActive)));
        #endregion
        #region Public Properties.

        /// <summary>
        /// Each public property below is a CLR wrapper over GetValue and SetValue. Any SetValue
        /// that changes the value, whether from code or through a binding, runs the matching On...
        /// callback.
        /// </summary>
        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.Category("Content")]
        public string DialogTitle
        {
            get
            {
                return (string)GetValue(DialogTitleProperty);
            }
            set
            {
                SetValue(DialogTitleProperty, value);
            }
        }

        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.Category("Content")]
        public bool ShowMinimize
        {
            get
            {
                return (bool)GetValue(ShowMinimizeProperty);
            }
            set
            {
                SetValue(ShowMinimizeProperty, value);
            }
        }
        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.Category("Content")]
        public bool ShowMaximize
        {
            get
            {
                return (bool)GetValue(ShowMaximizeProperty);
            }
            set
            {
                SetValue(ShowMaximizeProperty, value);
            }
        }

        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.Category("Content")]
        public bool ShowClose
        {
            get
            {
                return (bool)GetValue(ShowCloseProperty);
            }
            set
            {
                SetValue(ShowCloseProperty, value);
            }
        }

        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.Category("Content")]
        public bool ShowLogo
        {
            get
            {
                return (bool)GetValue(ShowLogoProperty);
            }
            set
            {
                SetValue(ShowLogoProperty, value);
            }
        }

        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.Category("Content")]
        public bool InNormalState
        {
            get
            {
                return (bool)GetValue(InNormalStateProperty);
            }
            set
            {
                SetValue(InNormalStateProperty, value);
            }
        }

        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.Category("Content")]
        public bool AllowDrag
        {
            get
            {
                return (bool)GetValue(AllowDragProperty);
            }
            set
            {
                SetValue(AllowDragProperty, value);
            }
        }

        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.Category("Content")]
        public bool AdjustParent
        {
            get
            {
                return (bool)GetValue(AdjustParentProperty);
            }
            set
            {
                SetValue(AdjustParentProperty, value);
            }
        }

        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.Category("Content")]
        public bool NormalActive
        {
            get
            {
                return (bool)GetValue(NormalActiveProperty);
            }
            set
            {
                SetValue(NormalActiveProperty, value);
            }
        }

        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.Category("Content")]
        public PlacardSizes PlacardSize
        {
            get
            {
                return (PlacardSizes)GetValue(PlacardSizeProperty);
            }
            set
            {
                SetValue(PlacardSizeProperty, value);
            }
        }
        #endregion
        /// <summary>
        /// InitializeComponent must run first so that the resource exists. FindResource throws if
        /// the "DialogPlacardVM" key cannot be found, and the cast throws if the resource is of
        /// another type.
        /// </summary>
        public DialogPlacard()
        {
            InitializeComponent();
            m_vm = (DialogPlacardVM)this.FindResource("DialogPlacardVM");
        }

        #region DependencyProperties.
        /// <summary>
        /// Maps the new size to a fixed Height: Large gives 65, Medium 50 and Small 40. Any other
        /// value leaves Height unchanged. Reading card.PlacardSize here gives the same value as
        /// e.NewValue.
        /// </summary>
        private static void OnPlacardSize(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DialogPlacard card = d as DialogPlacard;
            switch (card.PlacardSize)
            {
                case PlacardSizes.Large:
                    card.Height = 65d;
                    break;
                case PlacardSizes.Medium:
                    card.Height = 50d;
                    break;
                case PlacardSizes.Small:
                    card.Height = 40d;
                    break;
            }
        }
        /// <summary>
        /// Like the callbacks after it, this copies the current dependency value into the view
        /// model. The view model setter compares values first, so an unchanged value raises no
        /// PropertyChanged.
        /// </summary>
        private static void OnDialogTitle(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DialogPlacard card = d as DialogPlacard;
            card.m_vm.DialogTitle = card.DialogTitle;
        }
        private static void OnShowMinimize(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DialogPlacard card = d as DialogPlacard;
            card.m_vm.ShowMinimize = card.ShowMinimize;
        }
        private static void OnShowMaximize(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DialogPlacard card = d as DialogPlacard;
            card.m_vm.ShowMaximize = card.ShowMaximize;
        }

        private static void OnShowClose(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DialogPlacard card = d as DialogPlacard;
            card.m_vm.ShowClose = card.ShowClose;
        }
        private static void OnShowLogo(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DialogPlacard card = d as DialogPlacard;
            card.m_vm.ShowLogo = card.ShowLogo;
        }

        /// <summary>
        /// Fullscreen_Clicked and Normal_Clicked also set InNormalState, so the button handlers
        /// reach the view model through this callback too.
        /// </summary>
        private static void OnInNormalState(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DialogPlacard card = d as DialogPlacard;
            card.m_vm.InNormalState = card.InNormalState;
        }

        private static void OnAllowDrag(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DialogPlacard card = d as DialogPlacard;
            card.m_vm.AllowDrag = card.AllowDrag;
        }
        /// <summary>
        /// Runs only when AdjustParent changes. If the placard is not yet inside a Window at that
        /// moment, CheckAdjust does nothing, and no other code in this class calls it.
        /// </summary>
        private static void OnAdjustParent(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CheckAdjust(d as DialogPlacard);
        }

        private static void OnNormalActive(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DialogPlacard card = d as DialogPlacard;
            card.m_vm.NormalActive = card.NormalActive;
        }

        /// <summary>
        /// Toggles a frame around the hosting window's content. When AdjustParent is true and the
        /// content is not already the border named "FloaterBorder", the content moves into a new
        /// 1-pixel blue Border with that name and the window loses its standard chrome. When
        /// AdjustParent is false and the content is that border, the steps run in reverse. The name
        /// check stops repeated calls from nesting a second border or unwrapping some other
        /// element.
        /// </summary>
        private static void CheckAdjust(DialogPlacard card)
        {
            //Make sure this is a window and check the AdjustParentProperty
            Window parent = Window.GetWindow(card);

            // Window.GetWindow returns null when the placard is not hosted in a Window.
            if (parent != null)
            {
                FrameworkElement parentElement = (parent.Content as FrameworkElement);
                if (card.AdjustParent)
                {
                    if ((string.IsNullOrEmpty(parentElement.Name)) ||
                        (parentElement.Name != "FloaterBorder"))
                    {
                        // Clearing Content detaches the element from the window first. A WPF
                        // element can have only one logical parent, so it could not become the
                        // Border's Child while it is still the window's content.
                        parent.Content = null;
                        // WindowStyle.None removes the title bar and system border, leaving the
                        // blue Border as the visible frame.
                        parent.WindowStyle = WindowStyle.None;
                        Border border = new Border()
                        {
                            BorderBrush = System.Windows.Media.Brushes.Blue,
                            BorderThickness = new Thickness(1),
                            Child = parentElement,
                            Name = "FloaterBorder"
                        };

                        parent.Content = border;
                    }
                }
                else
                {
                    if ((!string.IsNullOrEmpty(parentElement.Name)) &&
                        (parentElement.Name == "FloaterBorder"))
                    {
                        // Same ordering as the wrap branch: the window and the border both release
                        // the element before it is set back as the window's Content, and the style
                        // returns to SingleBorderWindow.
                        parent.Content = null;
                        parent.WindowStyle = WindowStyle.SingleBorderWindow;

                        UIElement ele = (parentElement as Border).Child;
                        (parentElement as Border).Child = null;
                        parent.Content = ele;
                    }
                }
            }
        }
        #endregion
        #region Controls.

        /// <summary>
        /// This handler is wired on the whole UserControl, so pressing the left mouse button
        /// anywhere on the placard starts a drag. Window.DragMove works only while the left mouse
        /// button is held down.
        /// </summary>
        private void Title_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only a left press starts a drag; other buttons, or AllowDrag being false, are
            // ignored here.
            if (this.AllowDrag && e.ChangedButton == MouseButton.Left)
            {
                Window parent = Window.GetWindow(sender as DependencyObject);
                if (parent != null)
                {
                    parent.DragMove();
                }
            }
        }
        /// <summary>
        /// Minimizing does not change InNormalState, so after the window is restored the flag still
        /// reflects the last maximize or normal choice.
        /// </summary>
        private void Minimize_Clicked(object sender, RoutedEventArgs e)
        {
            Window parent = Window.GetWindow(this);
            if (parent != null)
            {
                parent.WindowState = WindowState.Minimized;
            }
        }
        /// <summary>
        /// Setting InNormalState to false goes through OnInNormalState, so the view model's
        /// InNormalState reads false after a maximize from this button.
        /// </summary>
        private void Fullscreen_Clicked(object sender, RoutedEventArgs e)
        {
            Window parent = Window.GetWindow(this);
            if (parent != null)
            {
                parent.WindowState = WindowState.Maximized;
                this.InNormalState = false;
            }
        }
        /// <summary>
        /// Reverses Fullscreen_Clicked: it restores the window and sets InNormalState back to true.
        /// </summary>
        private void Normal_Clicked(object sender, RoutedEventArgs e)
        {
            Window parent = Window.GetWindow(this);
            if (parent != null)
            {
                parent.WindowState = WindowState.Normal;
                this.InNormalState = true;
            }
        }

        /// <summary>
        /// Closes the hosting window, not just the placard; if the placard has no window, nothing
        /// happens.
        /// </summary>
        private void Close_Clicked(object sender, RoutedEventArgs e)
        {
            Window parent = Window.GetWindow(this);
            if (parent != null)
            {
                parent.Close();
            }
        }
        private void m_vm_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                default:
                    break;
            }
        }
        #endregion
    }
    /// <summary>
    /// Property bag behind the placard's XAML. Every setter compares the new value with the stored
    /// one and raises PropertyChanged with the property's name only on a real change. The field
    /// initializers give the starting values.
    /// </summary>
    public class DialogPlacardVM : System.ComponentModel.INotifyPropertyChanged
    {
        #region Public Properties

        public string DialogTitle
        {
            get { return m_DialogTitle; }
            set
            {
                if (m_DialogTitle != value)
                {
                    m_DialogTitle = value;
                    OnPropertyChanged("DialogTitle");
                }
            }
        }
        public bool ShowMinimize
        {
            get { return m_ShowMinimize; }
            set
            {
                if (m_ShowMinimize != value)
                {
                    m_ShowMinimize = value;
                    OnPropertyChanged("ShowMinimize");
                }
            }
        }

        public bool ShowMaximize
        {
            get { return m_ShowMaximize; }
            set
            {
                if (m_ShowMaximize != value)
                {
                    m_ShowMaximize = value;
                    OnPropertyChanged("ShowMaximize");
                }
            }
        }

        public bool ShowClose
        {
            get { return m_ShowClose; }
            set
            {
                if (m_ShowClose != value)
                {
                    m_ShowClose = value;
                    OnPropertyChanged("ShowClose");
                }
            }
        }
        public bool ShowLogo
        {
            get { return m_ShowLogo; }
            set
            {
                if (m_ShowLogo != value)
                {
                    m_ShowLogo = value;
                    OnPropertyChanged("ShowLogo");
                }
            }
        }

        public bool InNormalState
        {
            get { return m_InNormalState; }
            set
            {
                if (m_InNormalState != value)
                {
                    m_InNormalState = value;
                    OnPropertyChanged("InNormalState");
                }
            }
        }
        public bool AllowDrag
        {
            get { return m_AllowDrag; }
            set
            {
                if (m_AllowDrag != value)
                {
                    m_AllowDrag = value;
                    OnPropertyChanged("AllowDrag");
                }
            }
        }
        public bool AdjustParent
        {
            get { return m_AdjustParent; }
            set
            {
                if (m_AdjustParent != value)
                {
                    m_AdjustParent = value;
                    OnPropertyChanged("AdjustParent");
                }
            }
        }
        public bool NormalActive
        {
            get { return m_NormalActive; }
            set
            {
                if (m_NormalActive != value)
                {
                    m_NormalActive = value;
                    OnPropertyChanged("NormalActive");
                }
            }
        }
        public PlacardSizes PlacardSize
        {
            get { return m_PlacardSize; }
            set
            {
                if (m_PlacardSize != value)
                {
                    m_PlacardSize = value;
                    OnPropertyChanged("PlacardSize");
                }
            }
        }
        #endregion Public Properties
        #region INotifyPropertyChanged
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// PropertyChanged is null while nothing has subscribed, so the check avoids a
        /// NullReferenceException when a setter runs before any binding attaches.
        /// </summary>
        private void OnPropertyChanged(string property)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(property));
            }
        }
        #endregion
        /// <summary>
        /// Fields without an initializer start false. ShowClose, ShowLogo, InNormalState and
        /// AllowDrag start true, and PlacardSize starts at Medium.
        /// </summary>
        private string m_DialogTitle = "DialogPlacard";

        private bool m_ShowMinimize;

        private bool m_ShowMaximize;

        private bool m_ShowClose = true;

        private bool m_ShowLogo = true;

        private bool m_InNormalState = true;

        private bool m_AllowDrag = true;

        private bool m_AdjustParent;

        private bool m_NormalActive;

        private PlacardSizes m_PlacardSize = PlacardSizes.Medium;
    }
}
