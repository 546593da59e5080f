using Galsarel.General.Resources;
using System.ComponentModel;
using System.Windows;

namespace Galsarel.Outlook.Upload
{
    #region Classes
    /// <summary>
    /// Builds the upload notice window and fills in its text once, at construction.
    /// </summary>
    public class ToastWindowVM : INotifyPropertyChanged
    {
        #region Constructor

        public ToastWindowVM(int itemCount, string locationName)
        {
            // Every instance creates its own window; showing it is left to the caller.
            this.Host = new Galsarel.Outlook.UI.Upload.ToastWindow();
            this.ItemCount = itemCount;
            this.LocationName = locationName;

            //set the message depending on whether there is one item or more than one item
            if (this.ItemCount == 1)
            {
                this.Message = string.Format(Strings.Toast_Window_Message1, this.LocationName);
            }
            else
            {
                this.Message = string.Format(Strings.Toast_Window_Message2, this.ItemCount, this.LocationName);
            }

            //set the data context of the host to this model
            this.Host.DataContext = this;
        }
        #endregion

        #region PropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        //number of items successfully uploaded
        public int ItemCount { get; set; }
        //destination for the uploaded items
        public string LocationName { get; set; }
        //message returned to the user in the window
        public string Message { get; set; }

        //the Ui window
        public Galsarel.Outlook.UI.Upload.ToastWindow Host { get; set; }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Raise property changed event
        /// </summary>
        /// <param name="propName"></param>
        protected void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }
        #endregion
    }
    #endregion
}
