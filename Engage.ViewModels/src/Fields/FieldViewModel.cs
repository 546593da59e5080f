/*
 * Abstract base for field view models: copies the field's display name once when built, and gives
 * subclasses FirePropertyChanged, where the calling property's name is filled in automatically.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using ZenvoLin;

namespace Engage.ViewModels.Fields
{
    public abstract class FieldViewModel : INotifyPropertyChanged
    {
        public abstract FieldType Type { get; }

        public string DisplayName { get; private set; }

        public bool ShouldHighlightValue { get; set; }

        public FieldViewModel(IField field)
        {
            DisplayName = field.getDisplayName().std_str();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void FirePropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Copying the event to a local means a handler removed between the null check and the
            // call cannot cause a null reference.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) { handler(this, new PropertyChangedEventArgs(propertyName)); }
        }
    }
}
