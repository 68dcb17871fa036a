/*
 * Base for bindable types. Subclasses pass a property name to NotifyPropertyChanged to raise
 * PropertyChanged, which does nothing when no handler is subscribed.
 */
using System;
using System.ComponentModel;
namespace GeneralAlgorithmPlatform.DesignPattern.MVVM
{
    public class BindableClass : INotifyPropertyChanged
    {
        protected void NotifyPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
