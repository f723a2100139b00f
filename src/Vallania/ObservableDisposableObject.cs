using System.ComponentModel;

namespace Vallania
{
    /// <summary>
    /// A DisposableObject that notifies listeners of its property changes.
    /// </summary>
    public abstract class ObservableDisposableObject : DisposableObject, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the named property.
        /// </summary>
        /// <param name="propertyName">The name of the property that changed.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        protected override void DisposeResources(bool disposing)
        {
            PropertyChanged = null;
            base.DisposeResources(disposing);
        }
    }
}
