/*
 * Wraps one BarcodePointSizeEnum value behind a property that calls NotifyPropertyChanged only
 * after storing a changed value.
 */
using System.Windows;
using System.Windows.Controls;
using PP54LayoutEditor.DataType;

namespace PP54LayoutEditor.DataValues
{
    public class BarcodePointSizeData : GenericData
    {
        private BarcodePointSizeEnum barcodePointSize;
        public BarcodePointSizeEnum BarcodePointSize
        {
            get
            {
                return barcodePointSize;
            }
            set
            {
                // Because the values are compared first, writing back the current value raises
                // nothing.
                if (barcodePointSize != value)
                {
                    barcodePointSize = value;
                    NotifyPropertyChanged("BarcodePointSize");
                }
            }
        }
    }
}
