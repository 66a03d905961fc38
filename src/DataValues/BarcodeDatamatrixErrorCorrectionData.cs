/*
 * Holds the Data Matrix error correction enum setting and notifies through the inherited
 * NotifyPropertyChanged only when a different value is assigned.
 */
using System.Windows;
using System.Windows.Controls;
using PP54LayoutEditor.DataType;

namespace PP54LayoutEditor.DataValues
{
    public class BarcodeDatamatrixErrorCorrectionData : GenericData
    {
        private BarcodeDatamatrixErrorCorrectionEnum barcodeDataMatrixErrorCorrection;
        public BarcodeDatamatrixErrorCorrectionEnum BarcodeDataMatrixErrorCorrection
        {
            get
            {
                return barcodeDataMatrixErrorCorrection;
            }
            set
            {
                if (barcodeDataMatrixErrorCorrection != value)
                {
                    barcodeDataMatrixErrorCorrection = value;
                    // The literal follows the property's spelling
                    // BarcodeDataMatrixErrorCorrection, not the class's Datamatrix spelling.
                    NotifyPropertyChanged("BarcodeDataMatrixErrorCorrection");
                }
            }
        }
    }
}
