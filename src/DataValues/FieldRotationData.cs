/*
 * Holds a FieldRotationEnum value behind a property that calls NotifyPropertyChanged after storing
 * a changed rotation.
 */
using System.Windows;
using System.Windows.Controls;
using PP54LayoutEditor.DataType;

namespace PP54LayoutEditor.DataValues
{
    public class FieldRotationData : GenericData
    {
        /// <summary>
        /// Holds the enum's zero value before the first assignment.
        /// </summary>
        private FieldRotationEnum fieldRotation;
        public FieldRotationEnum FieldRotation
        {
            get
            {
                return fieldRotation;
            }
            set
            {
                if (fieldRotation != value)
                {
                    fieldRotation = value;
                    NotifyPropertyChanged("FieldRotation");
                }
            }
        }
    }
}
