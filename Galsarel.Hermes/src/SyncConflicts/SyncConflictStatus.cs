/*
 * Carries only the property-change event and a helper that raises it when someone is subscribed;
 * it declares no properties.
 */
using System.ComponentModel;

namespace Galsarel.Hermes.SyncConflicts
{
    public class SyncConflictStatus : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string property)
        {
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
    }
}
