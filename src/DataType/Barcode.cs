/*
 * Defines the integer codes for barcode settings: symbology, point size, magnification, bar ratio,
 * and size, capacity and error correction choices for each 2D symbology. Some members set their
 * values explicitly and others count up from the previous member, so inserting or reordering a
 * member shifts every later value in that enum.
 */
namespace PP54LayoutEditor.DataType
{
    /// <summary>
    /// Has no explicit values, so members count from 0 in declaration order, matching the index
    /// noted beside each one; Aztec2D is 8.
    /// </summary>
    public enum BarcodeTypeEnum
    {
        CodeInterleaved2of5IncludingCheckDigit,     // 0 Code Interleaved 2 of 5 (Including check digit)
        CodeInterleaved2of5,                        // 1 Code Interleaved 2 of 5
        Code39,                                     // 2 Code 39
        DataMatrix2D,                               // 3 Data Matrix
        QRcode2D,                                   // 4 QR code2D
        PDF4172D,                                   // 5 PDF 417 2D
        Code128IncludingCheckDigit,                 // 6 Code128 (Including check digit) 
        Code39IncludingCheckDigit,                  // 7 Code39 (Including check digit)
        Aztec2D                                     // 8 Aztec(Ver2.2.25)
    }

    /// <summary>
    /// Starts at 1 and the values follow the names in quarter-millimetre steps: mm025 is 1, mm100
    /// is 4 and mm200 is 8.
    /// </summary>
    public enum BarcodePointSizeEnum
    {
        mm025 = 1,
        mm050,
        mm075,
        mm100,
        mm125,
        mm150,
        mm175,
        mm200
    }

    /// <summary>
    /// Each value equals the multiplier in its name, from multipliedBy1 = 1 to multipliedBy9 = 9.
    /// </summary>
    public enum BarcodeMagnificationEnum
    {
        multipliedBy1 = 1,
        multipliedBy2,
        multipliedBy3,
        multipliedBy4,
        multipliedBy5,
        multipliedBy6,
        multipliedBy7,
        multipliedBy8,
        multipliedBy9
    }

    /// <summary>
    /// Three ratios numbered 1 to 3, with no member at 0.
    /// </summary>
    public enum BarcodeBarsRatioEnum
    {
        r2to1 = 1,
        r3to1,
        r5to2
    }

    /// <summary>
    /// Auto is 0 and the sizes count up from 1, each step adding 4 modules per side, so QR33x33 is
    /// 4 and QR65x65 is 12.
    /// </summary>
    public enum BarcodeQRCodeSizeEnum
    {
        Auto = 0,
        QR21x21,        //, 1  : 21x21
        QR25x25,        //, 2  : 25x25
        QR29x29,        //, 3  : 29x29
        QR33x33,        //, 4  : 33x33
        QR37x37,        //, 5  : 37x37
        QR41x41,        //, 6  : 41x41
        QR45x45,        //, 7  : 45x45
        QR49x49,        //, 8  : 49x49
        QR53x53,        //, 9  : 53x53
        QR57x57,        //, 10 : 57x57
        QR61x61,        //, 11 : 61x61
        QR65x65         //, 12 : 65x65
    }

    /// <summary>
    /// Starts at 0 with no Auto member, so its numbering is offset by one from the size enum:
    /// c7to17 is 0 while QR21x21 is 1.
    /// </summary>
    public enum BarcodeQRCodeInformazionCapacityEnum
    {
        c7to17,     //0 : 7-17
        c14to32,    //1 : 14-32
        c24to33,    //2 : 24-33
        c34to78,    //3 : 34-78
        c44to106,   //4 : 44-106
        c58to134,   //5 : 58-134
        c64to154,   //6 : 64-154
        c84to192,   //7 : 84-192
        c98to230,   //8 : 98-230
        c119to271,  //9 : 119-271
        c137to321,  //10: 137-321
        c155to367   //11: 155-367
    }

    public enum BarcodeQRCodeErrorCorrectionEnum
    {
        Auto = 0,
        L20percent = 1,     //, 1 : 20% 
        M37percent = 2,     //, 2 : 37%
        Q55percent = 3,     //, 3 : 55%
        H65percent = 4      //, 4 : 65%
    }

    /// <summary>
    /// Auto is 0 and val4 is 1; the later members count up implicitly while the named number
    /// doubles at each step, so val512 is 8.
    /// </summary>
    public enum BarcodePDF417ErrorCorrectionEnum
    {
        Auto = 0,   //, 0  : Auto
        val4 = 1,   //, 1  : 4
        val8,       //, 2  : 8
        val16,      //, 3  : 16
        val32,      //, 4  : 32
        val64,      //, 5  : 64
        val128,     //, 6  : 128
        val256,     //, 7  : 256
        val512      //, 8  : 512
    }

    public enum BarcodeDatamatrixSizeEnum
    {
        Auto = 0,
        DM10x10 = 1,    //, 1  : 10x10
        DM12x12 = 2,    //, 2  : 12x12
        DM14x14 = 3,    //, 3  : 14x14
        DM16x16 = 4,    //, 4  : 16x16
        DM18x18 = 5,    //, 5  : 18x18
        DM20x20 = 6,    //, 6  : 20x20
        DM22x22 = 7,    //, 7  : 22x22
        DM24x24 = 8,    //, 8  : 24x24
        DM26x26 = 9,    //, 9  : 26x26
        DM32x32 = 10,   //, 10 : 32x32
        DM36x36 = 11,   //, 11 : 36x36
        DM40x40 = 12,   //, 12 : 40x40
        DM44x44 = 13,   //, 13 : 44x44
        DM48x48 = 14,   //, 14 : 48x48
        DM52x52 = 15,   //, 15 : 52x52
        DM64x64 = 16,   //, 16 : 64x64
    }

    /// <summary>
    /// Sixteen members counted from 0, so c3 is 0 and c280 is 15, whereas the Data Matrix size enum
    /// starts its sizes at 1.
    /// </summary>
    public enum BarcodeDatamatrixInformazionCapacityEnum
    {
        c3 = 0,     //, 3  : 3
        c5,         //5
        c8,         //8
        c12,        //12
        c18,        //18
        c22,        //22
        c30,        //30
        c36,        //36
        c44,        //44
        c62,        //62
        c86,        //86
        c114,       //114
        c144,       //144
        c174,       //174
        c204,       //204
        c280        //280
    }

    /// <summary>
    /// Holds only Auto = 0, so no other correction level can be expressed through this type.
    /// </summary>
    public enum BarcodeDatamatrixErrorCorrectionEnum
    {
        Auto = 0
    }

    /// <summary>
    /// Auto is 0; the four names ending in c take 1 to 4 and are separate members from the same
    /// sizes without it, so C19x19c is 2 while C19x19 is 5.
    /// </summary>
    public enum BarcodeAztecSizeEnum
    {
        Auto = 0,
        C15x15c,    //1
        C19x19c,    //2
        C23x23c,    //3
        C27x27c,    //4
        C19x19,     //5
        C23x23,     //6
        C27x27,     //7
        C31x31,     //8
        C37x37,     //9
        C41x41,     //10
        C45x45,     //11
        C49x49,     //12
        C53x53,     //13
        C57x57,     //14
        C61x61      //15
    }

    /// <summary>
    /// Auto is 0, followed by four levels numbered 1 to 4 implicitly.
    /// </summary>
    public enum BarcodeAztecErrorCorrectionEnum
    {
        Auto = 0,
        val10percent,   //1
        val23percent,   //2
        val36percent,   //3
        val50percent    //4
    }

}
