/*
 * Wraps one BarcodeQRCodeSizeEnum value: a different assignment is stored and announced with
 * NotifyPropertyChanged, and an equal one is ignored.
 */
using System.Windows;
using System.Windows.Controls;
using PP54LayoutEditor.DataType;

namespace PP54LayoutEditor.DataValues
{
    public class BarcodeQRCodeSizeData : GenericData
    {
        /// <summary>
        /// Reads as the enum's zero value until set.
        /// </summary>
        private BarcodeQRCodeSizeEnum barcodeQRCodeSize;
        public BarcodeQRCodeSizeEnum BarcodeQRCodeSize
        {
            get
            {
                return barcodeQRCodeSize;
            }
            set
            {
                if (barcodeQRCodeSize != value)
                {
                    barcodeQRCodeSize = value;
                    NotifyPropertyChanged("BarcodeQRCodeSize");
                }
            }
        }
    }
}
