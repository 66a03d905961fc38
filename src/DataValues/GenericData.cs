using System.ComponentModel;

namespace PP54LayoutEditor.DataValues
{
    /// <summary>
    /// Base of every *Data class: raises PropertyChanged with the name it is given.
    /// </summary>
    public class GenericData : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
