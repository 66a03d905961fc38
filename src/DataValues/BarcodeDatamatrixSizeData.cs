/*
 * Holds one BarcodeDatamatrixSizeEnum value; its setter writes and notifies only on an actual
 * change, so assigning the same size again raises nothing.
 */
using System.Windows;
using System.Windows.Controls;
using PP54LayoutEditor.DataType;

namespace PP54LayoutEditor.DataValues
{
    public class BarcodeDatamatrixSizeData : GenericData
    {
        /// <summary>
        /// Unassigned, this reads as the enum's zero value.
        /// </summary>
        private BarcodeDatamatrixSizeEnum barcodeDatamatrixSize;
        public BarcodeDatamatrixSizeEnum BarcodeDatamatrixSize
        {
            get
            {
                return barcodeDatamatrixSize;
            }
            set
            {
                if (barcodeDatamatrixSize != value)
                {
                    barcodeDatamatrixSize = value;
                    NotifyPropertyChanged("BarcodeDatamatrixSize");
                }
            }
        }
    }
}
