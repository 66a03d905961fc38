/*
 * Holds a barcode string for binding; its setter calls NotifyPropertyChanged only when the new
 * value differs from the stored one.
 */
namespace PP54LayoutEditor.DataValues
{
    public class BarcodeValueData : GenericData
    {
        private string barcodeValue;

        public string BarcodeValue
        {
            get
            {
                return barcodeValue;
            }
            set
            {
                if (barcodeValue != value)
                {
                    barcodeValue = value;

                    NotifyPropertyChanged("BarcodeValue");
                }
            }
        }
    }
}
