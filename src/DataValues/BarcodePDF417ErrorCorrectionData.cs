/*
 * Holds the PDF417 error correction enum choice; its setter skips equal values and otherwise
 * stores the new one and calls NotifyPropertyChanged with the property name.
 */
using System.Windows;
using System.Windows.Controls;
using PP54LayoutEditor.DataType;

namespace PP54LayoutEditor.DataValues
{
    public class BarcodePDF417ErrorCorrectionData : GenericData
    {
        /// <summary>
        /// Defaults to the enum's zero value before the first assignment.
        /// </summary>
        private BarcodePDF417ErrorCorrectionEnum barcodePDF417ErrorCorrection;
        public BarcodePDF417ErrorCorrectionEnum BarcodePDF417ErrorCorrection
        {
            get
            {
                return barcodePDF417ErrorCorrection;
            }
            set
            {
                if (barcodePDF417ErrorCorrection != value)
                {
                    barcodePDF417ErrorCorrection = value;
                    NotifyPropertyChanged("BarcodePDF417ErrorCorrection");
                }
            }
        }
    }
}
