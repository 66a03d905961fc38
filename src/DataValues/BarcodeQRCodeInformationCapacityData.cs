/*
 * Stores the QR Code information capacity as free text and notifies through NotifyPropertyChanged
 * when it changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using PP54LayoutEditor.DataType;

namespace PP54LayoutEditor.DataValues
{
    public class BarcodeQRCodeInformationCapacityData : GenericData
    {
        private String barcodeQRCodeInformationCapacity;

        public String BarcodeQRCodeInformationCapacity
        {
            get
            {
                return barcodeQRCodeInformationCapacity;
            }
            set
            {
                // Equality here is by string contents, and a change from null to non-null or back
                // counts as a change and notifies.
                if (barcodeQRCodeInformationCapacity != value)
                {
                    barcodeQRCodeInformationCapacity = value;
                    NotifyPropertyChanged("BarcodeQRCodeInformationCapacity");
                }
            }
        }
    }
}
