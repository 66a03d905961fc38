/*
 * Lists the three field kinds, numbered 0 to 2 in declaration order.
 */
namespace PP54LayoutEditor.DataType
{
    public enum FieldTypeEnum
    {
        Text,       //0
        Logo,       //1
        Barcode     //2
    }
}
