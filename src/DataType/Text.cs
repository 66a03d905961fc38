using PP54LayoutEditor.Resource;

namespace PP54LayoutEditor.DataType
{
    public enum FontTypeEnum
    {
        TrueTypeASCII = 0,
        TrueTypeUTF8 = 1,
        TrueTypeUTF16 = 2
    }

    /// <summary>
    /// None is 0, and the real styles run 1 to 4 in declaration order.
    /// </summary>
    public enum FontStyleEnum
    {
        None = 0,
        Normal,
        Emphasized,
        Italic,        
        EmphasizedItalic
    }
}
