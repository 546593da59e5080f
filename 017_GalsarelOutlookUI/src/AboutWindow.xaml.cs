using System.Windows;

namespace Galsarel.Outlook.UI
{
    /// <summary>
    /// The About box: the company, the versions, who is signed in and the server or licence line,
    /// each given as display text by the ribbon.
    /// </summary>
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            InitializeComponent();
        }

        public string CompanyName
        {
            get { return txtCompanyName.Text; }
            set { txtCompanyName.Text = value; }
        }

        public string Description
        {
            get { return txtDescription.Text; }
            set { txtDescription.Text = value; }
        }

        public string UserEmail
        {
            get { return txtUserEmail.Text; }
            set { txtUserEmail.Text = value; }
        }

        public string ConsoleUrl
        {
            get { return txtConsoleUrl.Text; }
            set { txtConsoleUrl.Text = value; }
        }
    }
}
