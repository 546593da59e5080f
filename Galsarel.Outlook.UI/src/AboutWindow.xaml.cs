using System.Windows;

namespace Galsarel.Outlook.UI
{
    /// <summary>
    /// The About box: the company, the versions, who is signed in and the server or licence line,
    /// each given as display text by the ribbon before the window is shown.
    /// </summary>
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            InitializeComponent();
            // The texts are set after construction, so the window binds to itself once it shows.
            Loaded += (sender, e) => DataContext = this;
        }

        public string CompanyName { get; set; }

        public string Description { get; set; }

        public string UserEmail { get; set; }

        public string ConsoleUrl { get; set; }
    }
}
