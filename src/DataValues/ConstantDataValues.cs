/*
 * Three bindable string holders derived from GenericData, for a layout's measure unit, version and
 * number. Each setter stores the value and calls NotifyPropertyChanged with its property's name
 * only when the value changes. Strings compare by content, so assigning equal text, or null over
 * null, raises nothing.
 */
namespace PP54LayoutEditor.DataValues
{
    public class LayoutMeasureUnitData : GenericData
    {
        private string layoutMeasureUnit;

        public string LayoutMeasureUnit
        {
            get
            {
                return layoutMeasureUnit;
            }
            set
            {
                if (layoutMeasureUnit != value)
                {
                    layoutMeasureUnit = value;

                    // The name passed must match the property name, so a rename must change this
                    // string too.
                    NotifyPropertyChanged("LayoutMeasureUnit");
                }
            }
        }
    }

    public class LayoutVersionData : GenericData
    {
        private string layoutVersion;

        public string LayoutVersion
        {
            get
            {
                return layoutVersion;
            }
            set
            {
                if (layoutVersion != value)
                {
                    layoutVersion = value;

                    // Same pattern: the literal must stay equal to the property name.
                    NotifyPropertyChanged("LayoutVersion");
                }
            }
        }
    }

    public class LayoutNumberData : GenericData
    {
        private string layoutNumber;

        public string LayoutNumber
        {
            get
            {
                return layoutNumber;
            }
            set
            {
                if (layoutNumber != value)
                {
                    layoutNumber = value;

                    NotifyPropertyChanged("LayoutNumber");
                }
            }
        }
    }
}
