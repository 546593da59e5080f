using System.Windows;
using System.Windows.Media;

namespace Galsarel.Notifications.TileVM
{
    /// <summary>
    /// A sync pane tile that shows a stream's progress: an icon, a bar from Minimum to Maximum at
    /// Value, and a progress line. The add-in updates it from the engine's sync messages.
    /// </summary>
    public class NoteStatus : NotificationTileBase
    {
        ImageSource m_icon;
        Visibility m_button1Visible = Visibility.Visible;
        Visibility m_progressBarVisible = Visibility.Visible;
        double m_minimum;
        double m_maximum = 100;
        double m_value;
        string m_progressText;

        public ImageSource Icon
        {
            get { return m_icon; }
            set { m_icon = value; OnPropertyChanged("Icon"); }
        }

        public Visibility Button1Visible
        {
            get { return m_button1Visible; }
            set { m_button1Visible = value; OnPropertyChanged("Button1Visible"); }
        }

        public Visibility ProgressBarVisible
        {
            get { return m_progressBarVisible; }
            set { m_progressBarVisible = value; OnPropertyChanged("ProgressBarVisible"); }
        }

        public double Minimum
        {
            get { return m_minimum; }
            set { m_minimum = value; OnPropertyChanged("Minimum"); }
        }

        public double Maximum
        {
            get { return m_maximum; }
            set { m_maximum = value; OnPropertyChanged("Maximum"); }
        }

        public double Value
        {
            get { return m_value; }
            set { m_value = value; OnPropertyChanged("Value"); }
        }

        public string ProgressText
        {
            get { return m_progressText; }
            set { m_progressText = value; OnPropertyChanged("ProgressText"); }
        }
    }
}
