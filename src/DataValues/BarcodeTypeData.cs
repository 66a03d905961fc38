/*
 * Wraps the BarcodeTypeEnum value in a property that stores and notifies only when the value
 * changes.
 */
using System.Windows;
using System.Windows.Controls;
using PP54LayoutEditor.DataType;

namespace PP54LayoutEditor.DataValues
{
    /// <summary>
    /// Holds the selected barcode type.
    /// </summary>
    public class BarcodeTypeData : GenericData
    {
        private BarcodeTypeEnum barcodeType;
        public BarcodeTypeEnum BarcodeType
        {
            get
            {
                return barcodeType;
            }
            set
            {
                if (barcodeType != value)
                {
                    barcodeType = value;
                    // This is called after the assignment, so a handler reading BarcodeType gets
                    // the new value.
                    NotifyPropertyChanged("BarcodeType");
                }
            }
        }
    }
}
