/*
 * Wraps one FontSizeEnum value: assigning a different size stores it and notifies, and assigning
 * an equal one does nothing.
 */
using System.Windows;
using System.Windows.Controls;
using PP54LayoutEditor.DataType;

namespace PP54LayoutEditor.DataValues
{
    public class FontSizeData : GenericData
    {
        /// <summary>
        /// Reads as the enum's zero value until set.
        /// </summary>
        private FontSizeEnum fontSize;
        public FontSizeEnum FontSize
        {
            get
            {
                return fontSize;
            }
            set
            {
                if (fontSize != value)
                {
                    fontSize = value;
                    NotifyPropertyChanged("FontSize");
                }
            }
        }
    }
}
