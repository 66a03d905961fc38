/*
 * Defines the font encoding, style and size codes for text, each member holding a fixed integer
 * value.
 */
namespace PP54LayoutEditor.DataType
{
    public enum FontTypeEnum
    {
        TrueTypeASCII = 0,
        TrueTypeUTF8 = 1,
        TrueTypeUTF16 = 2
    }

    /// <summary>
    /// None is 0 and the rest count up implicitly, so EmphasizedItalic is its own value 4, not a
    /// combination of Emphasized (2) and Italic (3).
    /// </summary>
    public enum FontStyleEnum
    {
        None = 0,
        Normal,
        Emphasized,
        Italic,        
        EmphasizedItalic
    }

    /// <summary>
    /// Text height: s1 = 1 up to s72 = 72, so the value is the height itself.
    /// </summary>
    public enum FontSizeEnum
    {
        /// <summary>
        /// Only s1 carries an explicit value and the rest rely on declaration order, so inserting
        /// or removing any member would shift every later value.
        /// </summary>
        s1 = 1,
        s2,
        s3,
        s4,
        s5,
        s6,
        s7,
        s8,
        s9,
        s10,
        s11,
        s12,
        s13,
        s14,
        s15,
        s16,
        s17,
        s18,
        s19,
        s20,
        s21,
        s22,
        s23,
        s24,
        s25,
        s26,
        s27,
        s28,
        s29,
        s30,
        s31,
        s32,
        s33,
        s34,
        s35,
        s36,
        s37,
        s38,
        s39,
        s40,
        s41,
        s42,
        s43,
        s44,
        s45,
        s46,
        s47,
        s48,
        s49,
        s50,
        s51,
        s52,
        s53,
        s54,
        s55,
        s56,
        s57,
        s58,
        s59,
        s60,
        s61,
        s62,
        s63,
        s64,
        s65,
        s66,
        s67,
        s68,
        s69,
        s70,
        s71,
        s72
    }
}
