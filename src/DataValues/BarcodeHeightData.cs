/*
 * Keeps the barcode height as an unparsed string and notifies through NotifyPropertyChanged when
 * it changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using PP54LayoutEditor.DataType;

namespace PP54LayoutEditor.DataValues
{
    public class BarcodeHeightData : GenericData
    {
        /// <summary>
        /// Null until set, and no numeric check is made here.
        /// </summary>
        private String barcodeHeight;

        public String BarcodeHeight
        {
            get
            {
                return barcodeHeight;
            }
            set
            {
                if (barcodeHeight != value)
                {
                    barcodeHeight = value;
                    NotifyPropertyChanged("BarcodeHeight");
                }
            }
        }
    }
}
