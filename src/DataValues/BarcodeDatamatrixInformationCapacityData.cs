/*
 * Stores the Data Matrix information capacity as text and calls NotifyPropertyChanged when it
 * changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using PP54LayoutEditor.DataType;

namespace PP54LayoutEditor.DataValues
{
    public class BarcodeDatamatrixInformationCapacityData : GenericData
    {
        private String barcodeDatamatrixInformationCapacity;

        public String BarcodeDatamatrixInformationCapacity
        {
            get
            {
                return barcodeDatamatrixInformationCapacity;
            }
            set
            {
                // String != compares contents, so assigning an equal string raises no
                // notification, while null and an empty string count as different.
                if (barcodeDatamatrixInformationCapacity != value)
                {
                    barcodeDatamatrixInformationCapacity = value;
                    NotifyPropertyChanged("BarcodeDatamatrixInformationCapacity");
                }
            }
        }
    }
}
