/*
 * Defines two separator codes, with Hash as 0 and At as 1.
 */
namespace PP54LayoutEditor.DataType
{
    public enum SeparatorTypeEnum
    {
        Hash = 0,
        At = 1,
    }
}
