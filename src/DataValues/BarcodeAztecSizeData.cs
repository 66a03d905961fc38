/*
 * Wraps one BarcodeAztecSizeEnum value: assigning a different value stores it and calls
 * NotifyPropertyChanged with the property name, while assigning the current value again does
 * nothing.
 */
using System.Windows;
using System.Windows.Controls;
using PP54LayoutEditor.DataType;

namespace PP54LayoutEditor.DataValues
{
    public class BarcodeAztecSizeData : GenericData
    {
        private BarcodeAztecSizeEnum barcodeAztecSize;
        public BarcodeAztecSizeEnum BarcodeAztecSize
        {
            get
            {
                return barcodeAztecSize;
            }
            set
            {
                if (barcodeAztecSize != value)
                {
                    barcodeAztecSize = value;
                    NotifyPropertyChanged("BarcodeAztecSize");
                }
            }
        }
    }
}
