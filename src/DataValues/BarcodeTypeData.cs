using System.Windows;
using System.Windows.Controls;
using PP54LayoutEditor.DataType;

namespace PP54LayoutEditor.DataValues
{
    /// <summary>
    /// Holds the selected barcode type; the property name is plural while the value is a single
    /// enum.
    /// </summary>
    public class BarcodeTypeData : GenericData
    {
        private BarcodeTypeEnum barcodeTypes;
        public BarcodeTypeEnum BarcodeTypes
        {
            get
            {
                return barcodeTypes;
            }
            set
            {
                if (barcodeTypes != value)
                {
                    barcodeTypes = value;
                    // The notified name must match the plural property name for bindings to
                    // update.
                    NotifyPropertyChanged("BarcodeTypes");
                }
            }
        }
    }
}
