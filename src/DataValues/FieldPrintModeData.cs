/*
 * Wraps one FieldPrintModeEnum value; the setter stores and notifies only for a value other than
 * the current one.
 */
using System.Windows;
using System.Windows.Controls;
using PP54LayoutEditor.DataType;

namespace PP54LayoutEditor.DataValues
{
    public class FieldPrintModeData : GenericData
    {
        private FieldPrintModeEnum fieldPrintMode;
        public FieldPrintModeEnum FieldPrintMode
        {
            get
            {
                return fieldPrintMode;
            }
            set
            {
                if (fieldPrintMode != value)
                {
                    fieldPrintMode = value;
                    // The name string has to match the property exactly, as it is not derived from
                    // it.
                    NotifyPropertyChanged("FieldPrintMode");
                }
            }
        }
    }
}
