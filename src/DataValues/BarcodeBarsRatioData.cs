/*
 * Keeps one BarcodeBarsRatioEnum value behind a property that notifies when it changes.
 */
using System.Windows;
using System.Windows.Controls;
using PP54LayoutEditor.DataType;

namespace PP54LayoutEditor.DataValues
{
    public class BarcodeBarsRatioData : GenericData
    {
        private BarcodeBarsRatioEnum barcodeBarsRatio;
        public BarcodeBarsRatioEnum BarcodeBarsRatio
        {
            get
            {
                return barcodeBarsRatio;
            }
            set
            {
                if (barcodeBarsRatio != value)
                {
                    barcodeBarsRatio = value;
                    // The literal is passed as-is and nothing checks it, so it has to stay
                    // identical to the property name.
                    NotifyPropertyChanged("BarcodeBarsRatio");
                }
            }
        }
    }
}
