/*
 * Pairs a SeparatorTypeEnum value with its display text.
 */
using PP54LayoutEditor.DataType;

namespace PP54LayoutEditor.Model
{
    public class LayoutMeasureUnit
    {
        public SeparatorTypeEnum Value { get; set; }
        public string Description { get; set; }
    }
}
