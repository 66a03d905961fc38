/*
 * Stores a font index as a string and calls NotifyPropertyChanged when the text changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using PP54LayoutEditor.DataType;

namespace PP54LayoutEditor.DataValues
{
    public class FontIndexData : GenericData
    {
        private String fontIndex;

        public String FontIndex
        {
            get
            {
                return fontIndex;
            }
            set
            {
                // Strings are compared by content, so null versus an empty string counts as a
                // change.
                if (fontIndex != value)
                {
                    fontIndex = value;
                    NotifyPropertyChanged("FontIndex");
                }
            }
        }
    }
}
