/*
 * Wraps the FontTypeEnum choice; the setter compares, stores and then calls NotifyPropertyChanged
 * with the property name.
 */
using System.Windows;
using System.Windows.Controls;
using PP54LayoutEditor.DataType;

namespace PP54LayoutEditor.DataValues
{
    public class FontTypeData : GenericData
    {
        private FontTypeEnum fontType;
        public FontTypeEnum FontType
        {
            get
            {
                return fontType;
            }
            set
            {
                if (fontType != value)
                {
                    fontType = value;
                    // The compiler does not tie this literal to the property, so it must be
                    // renamed along with it.
                    NotifyPropertyChanged("FontType");
                }
            }
        }
    }
}
