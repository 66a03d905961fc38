/*
 * Keeps layout number, version and measure unit as static process-wide state, shared without any
 * instance.
 */
using System.Windows.Controls;
using System.Windows;
using PP54LayoutEditor.DataType;

namespace PP54LayoutEditor
{
    // Contains the data of setting window
    static class LayoutProperties
    {
        public static int LayoutNumber { get; set; }
        public static int LayoutVersion { get; set; }
        public static SeparatorTypeEnum LayoutMeasureUnit { get; set; }

    }
}
