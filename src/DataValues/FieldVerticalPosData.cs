/*
 * Keeps a vertical position as text and stores and notifies through NotifyPropertyChanged only
 * when the new string differs in content.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using PP54LayoutEditor.DataType;

namespace PP54LayoutEditor.DataValues
{
    public class FieldVerticalPosData : GenericData
    {
        /// <summary>
        /// Null at first, and no parsing or range check happens here.
        /// </summary>
        private String fieldVerticalPos;

        public String FieldVerticalPos
        {
            get
            {
                return fieldVerticalPos;
            }
            set
            {
                if (fieldVerticalPos != value)
                {
                    fieldVerticalPos = value;
                    NotifyPropertyChanged("FieldVerticalPos");
                }
            }
        }
    }
}
