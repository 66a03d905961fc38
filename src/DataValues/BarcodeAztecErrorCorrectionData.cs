/*
 * Holds a single Aztec error correction enum value behind a property whose setter stores a changed
 * value and then calls the inherited NotifyPropertyChanged.
 */
using System.Windows;
using System.Windows.Controls;
using PP54LayoutEditor.DataType;

namespace PP54LayoutEditor.DataValues
{
    public class BarcodeAztecErrorCorrectionData : GenericData
    {
        /// <summary>
        /// Begins as the enum's zero value until first assigned.
        /// </summary>
        private BarcodeAztecErrorCorrectionEnum barcodeAztecErrorCorrection;
        public BarcodeAztecErrorCorrectionEnum BarcodeAztecErrorCorrection
        {
            get
            {
                return barcodeAztecErrorCorrection;
            }
            set
            {
                if (barcodeAztecErrorCorrection != value)
                {
                    barcodeAztecErrorCorrection = value;
                    NotifyPropertyChanged("BarcodeAztecErrorCorrection");
                }
            }
        }
    }
}
