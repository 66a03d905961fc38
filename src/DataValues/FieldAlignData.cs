/*
 * Holds one FieldAlignEnum value and calls NotifyPropertyChanged only when a different alignment
 * is assigned.
 */
using System.Windows;
using System.Windows.Controls;
using PP54LayoutEditor.DataType;

namespace PP54LayoutEditor.DataValues
{
    public class FieldAlignData : GenericData
    {
        /// <summary>
        /// Starts at the enum's zero value.
        /// </summary>
        private FieldAlignEnum fieldAlign;
        public FieldAlignEnum FieldAlign
        {
            get
            {
                return fieldAlign;
            }
            set
            {
                if (fieldAlign != value)
                {
                    fieldAlign = value;
                    NotifyPropertyChanged("FieldAlign");
                }
            }
        }
    }
}
