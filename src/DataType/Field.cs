/*
 * Defines field print mode, rotation and alignment codes; each rotation value is the angle in
 * degrees, so Deg_270 is 270.
 */
namespace PP54LayoutEditor.DataType
{
    public enum FieldPrintModeEnum
    {
        Normal = 0,
        Negative = 1
    }

    public enum FieldRotationEnum
    {
        Normal = 0,
        Deg_90 = 90,
        Deg_180 = 180,
        Deg_270 = 270
    }

    public enum FieldAlignEnum
    {
        Left = 0,
        Center = 1,
        Right = 2
    }
}
