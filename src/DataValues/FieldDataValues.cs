/*
 * Bindable string holders derived from GenericData, for a field's text, logo number and measure
 * unit. Each setter writes its backing field and calls NotifyPropertyChanged only when the value
 * actually differs, so repeated equal assignments stay silent.
 */
namespace PP54LayoutEditor.DataValues
{
    public class TextValueData : GenericData
    {
        private string textValue;

        public string TextValue
        {
            get
            {
                return textValue;
            }
            set
            {
                if (textValue != value)
                {
                    textValue = value;

                    NotifyPropertyChanged("TextValue");
                }
            }
        }
    }

    public class LogoNumberData : GenericData
    {
        private string logoNumber;

        public string LogoNumber
        {
            get
            {
                return logoNumber;
            }
            set
            {
                if (logoNumber != value)
                {
                    logoNumber = value;

                    NotifyPropertyChanged("LogoNumber");
                }
            }
        }
    }

    public class MeasureUnitData : GenericData
    {
        private string fieldMeasureUnit;

        public string FieldMeasureUnit
        {
            get
            {
                return fieldMeasureUnit;
            }
            set
            {
                if (fieldMeasureUnit != value)
                {
                    fieldMeasureUnit = value;

                    // The notified name is the property's, FieldMeasureUnit, not the class name
                    // MeasureUnitData.
                    NotifyPropertyChanged("FieldMeasureUnit");
                }
            }
        }
    }
}
