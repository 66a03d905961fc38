/*
 * Stores a field number as a string and notifies via NotifyPropertyChanged when it changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using PP54LayoutEditor.DataType;

namespace PP54LayoutEditor.DataValues
{
    public class FieldNumberData : GenericData
    {
        /// <summary>
        /// Null until first set; since it is text, any string is accepted, numeric or not.
        /// </summary>
        private String fieldNumber;

        public String FieldNumber
        {
            get
            {
                return fieldNumber;
            }
            set
            {
                if (fieldNumber != value)
                {
                    fieldNumber = value;
                    NotifyPropertyChanged("FieldNumber");
                }
            }
        }
    }
}
