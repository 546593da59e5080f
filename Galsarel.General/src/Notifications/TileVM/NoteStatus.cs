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

        public ImageSource Icon { get { return m_icon; } set { Set(ref m_icon, value); } }

        public Visibility Button1Visible { get { return m_button1Visible; } set { Set(ref m_button1Visible, value); } }

        public Visibility ProgressBarVisible { get { return m_progressBarVisible; } set { Set(ref m_progressBarVisible, value); } }

        public double Minimum { get { return m_minimum; } set { Set(ref m_minimum, value); } }

        public double Maximum { get { return m_maximum; } set { Set(ref m_maximum, value); } }

        public double Value { get { return m_value; } set { Set(ref m_value, value); } }

        public string ProgressText { get { return m_progressText; } set { Set(ref m_progressText, value); } }
    }
}
