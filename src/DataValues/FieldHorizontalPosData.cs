/*
 * Keeps a horizontal position as unparsed text and notifies through NotifyPropertyChanged whenever
 * the stored string changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using PP54LayoutEditor.DataType;

namespace PP54LayoutEditor.DataValues
{
    public class FieldHorizontalPosData : GenericData
    {
        private String fieldHorizontalPos;

        public String FieldHorizontalPos
        {
            get
            {
                return fieldHorizontalPos;
            }
            set
            {
                // Strings are compared by contents, so setting equal text again raises nothing,
                // and no number check is done here.
                if (fieldHorizontalPos != value)
                {
                    fieldHorizontalPos = value;
                    NotifyPropertyChanged("FieldHorizontalPos");
                }
            }
        }
    }
}
