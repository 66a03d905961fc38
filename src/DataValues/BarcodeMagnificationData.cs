/*
 * Wraps the barcode magnification enum in a property that stores and notifies only when the
 * assigned value differs from the stored one.
 */
using System.Windows;
using System.Windows.Controls;
using PP54LayoutEditor.DataType;

namespace PP54LayoutEditor.DataValues
{
    public class BarcodeMagnificationData : GenericData
    {
        private BarcodeMagnificationEnum barcodeMagnification;
        public BarcodeMagnificationEnum BarcodeMagnification
        {
            get
            {
                return barcodeMagnification;
            }
            set
            {
                if (barcodeMagnification != value)
                {
                    barcodeMagnification = value;
                    // The string is passed verbatim, so renaming the property means changing this
                    // string too.
                    NotifyPropertyChanged("BarcodeMagnification");
                }
            }
        }
    }
}
