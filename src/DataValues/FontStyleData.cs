/*
 * Holds a FontStyleEnum value behind a property that notifies through NotifyPropertyChanged only
 * on an actual change.
 */
using System.Windows;
using System.Windows.Controls;
using PP54LayoutEditor.DataType;

namespace PP54LayoutEditor.DataValues
{
    public class FontStyleData : GenericData
    {
        private FontStyleEnum fontStyle;
        public FontStyleEnum FontStyle
        {
            get
            {
                return fontStyle;
            }
            set
            {
                if (fontStyle != value)
                {
                    fontStyle = value;
                    // This is called after the write, so handlers read the new style.
                    NotifyPropertyChanged("FontStyle");
                }
            }
        }
    }
}
