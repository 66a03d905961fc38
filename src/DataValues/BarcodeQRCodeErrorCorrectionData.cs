/*
 * Holds the QR Code error correction enum setting; a new value is stored and announced via the
 * inherited NotifyPropertyChanged only if it differs.
 */
using System.Windows;
using System.Windows.Controls;
using PP54LayoutEditor.DataType;

namespace PP54LayoutEditor.DataValues
{
    public class BarcodeQRCodeErrorCorrectionData : GenericData
    {
        private BarcodeQRCodeErrorCorrectionEnum barcodeQRCodeErrorCorrection;
        public BarcodeQRCodeErrorCorrectionEnum BarcodeQRCodeErrorCorrection
        {
            get
            {
                return barcodeQRCodeErrorCorrection;
            }
            set
            {
                if (barcodeQRCodeErrorCorrection != value)
                {
                    // The field is written before the notification, so a handler that reads the
                    // property sees the new value.
                    barcodeQRCodeErrorCorrection = value;
                    NotifyPropertyChanged("BarcodeQRCodeErrorCorrection");
                }
            }
        }
    }
}
