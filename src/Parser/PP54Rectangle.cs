/*
 * Converts one editor layout rectangle (a text, logo or barcode control) into a fixed-width field
 * record of string segments, and parses such a record back. The control-based constructor picks
 * one of three fill methods by the control's runtime type. Each fill method sets every segment
 * from the control's settings. The string-based constructor slices a record at fixed offsets
 * instead. ToString joins the segments back in order. The separator type changes the record in two
 * ways: the horizontal position is two digits for Hash and three for At, which shifts every later
 * offset by one, and it picks the closing separator character.
 */
using System;

namespace PP54LayoutEditor.Parser
{
    /// <summary>
    /// Holds one field record as twelve string segments. The properties have private setters, so
    /// only the two constructors and their fill methods assign them.
    /// </summary>
    public class PP54Rectangle
    {
        /// <summary>
        /// Written as uppercase hex with at least two digits, for example field 26 becomes "1A".
        /// The parsing constructor always reads exactly two characters here.
        /// </summary>
        public string Number { get; private set; }
        /// <summary>
        /// One letter for the field kind: "C" for text, "L" for logo, "B" for barcode, or "?" when
        /// the control's FieldType does not match its class.
        /// </summary>
        public string Type { get; private set; }
        /// <summary>
        /// For text, a letter for the TrueType encoding. For barcodes, the symbology code. For
        /// logos, always "0".
        /// </summary>
        public string Choice { get; private set; }
        public string Option_A { get; private set; }
        public string Option_B { get; private set; }
        /// <summary>
        /// One character that combines alignment, rotation and print mode, taken from the same
        /// table for all three field kinds.
        /// </summary>
        public string Orientation { get; private set; }
        public string VerticalPosition { get; private set; }
        public string HorizontalPosition { get; private set; }
        /// <summary>
        /// Text font size, barcode height or 2D symbol size as two digits. Logos always use "00".
        /// </summary>
        public string Height { get; private set; }
        /// <summary>
        /// Two characters. Text and logos always use "00". Barcodes join two single-digit settings.
        /// </summary>
        public string Width { get; private set; }
        /// <summary>
        /// Variable-length payload. Because its length is not fixed, it sits after every
        /// fixed-width segment and before only the separator.
        /// </summary>
        public string CommonData { get; private set; }
        /// <summary>
        /// "#" or "@", matching the separator type, written as the last character of the record.
        /// </summary>
        public string Separator { get; private set; }

        /// <summary>
        /// Fills every segment from a text control. Choice is set only for the three TrueType
        /// encodings, and Orientation only for the listed align, rotation and print-mode
        /// combinations. Any other value leaves that property null, and ToString then writes it as
        /// empty.
        /// </summary>
        private void FillTextFieldData(CustomControls.TextRectangle textRectangle, DataType.SeparatorTypeEnum separatorType)
        {
            Number = textRectangle.FieldNumber.ToString("X2");
            switch (textRectangle.FieldType)
            {
                case DataType.FieldTypeEnum.Text    : Type = "C"; break;
                default                             : Type = "?"; break;
            }
            switch (textRectangle.FontType)
            {
                case DataType.FontTypeEnum.TrueTypeASCII: Choice = "A"; break;
                case DataType.FontTypeEnum.TrueTypeUTF8: Choice = "B"; break;
                case DataType.FontTypeEnum.TrueTypeUTF16: Choice = "C"; break;
            }
            // The FontStyle enum value is written without padding, so the record layout expects a
            // single digit here.
            Option_A = ((int)textRectangle.FontStyle).ToString();
            // Two digits, so font index 3 becomes "03".
            Option_B = textRectangle.FontIndex.ToString("00");
            // Left alignment uses "1" to "8", Center uses "A" to "H" and Right uses "I" to "P".
            // Inside each group, the rotations Normal, 90, 180 and 270 take two characters each,
            // and Negative print mode is the character after Normal. For example, Center at 180
            // degrees in Negative mode gives "F".
            switch (textRectangle.FieldAlign)
            {
                case DataType.FieldAlignEnum.Left:
                    switch (textRectangle.FieldRotation)
                    {
                        case DataType.FieldRotationEnum.Normal   :
                            switch (textRectangle.PrintMode)
                            {
                                case DataType.FieldPrintModeEnum.Normal    : Orientation = "1"; break;
                                case DataType.FieldPrintModeEnum.Negative  : Orientation = "2"; break;
                            }
                            break;
                        case DataType.FieldRotationEnum.Deg_90   :
                            switch (textRectangle.PrintMode)
                            {
                                case DataType.FieldPrintModeEnum.Normal    : Orientation = "3"; break;
                                case DataType.FieldPrintModeEnum.Negative  : Orientation = "4"; break;
                            }
                            break;
                        case DataType.FieldRotationEnum.Deg_180  :
                            switch (textRectangle.PrintMode)
                            {
                                case DataType.FieldPrintModeEnum.Normal    : Orientation = "5"; break;
                                case DataType.FieldPrintModeEnum.Negative  : Orientation = "6"; break;
                            }
                            break;
                        case DataType.FieldRotationEnum.Deg_270  :
                            switch (textRectangle.PrintMode)
                            {
                                case DataType.FieldPrintModeEnum.Normal    : Orientation = "7"; break;
                                case DataType.FieldPrintModeEnum.Negative  : Orientation = "8"; break;
                            }
                            break;
                    }
                    break;
                case DataType.FieldAlignEnum.Center:
                    switch (textRectangle.FieldRotation)
                    {
                        case DataType.FieldRotationEnum.Normal:
                            switch (textRectangle.PrintMode)
                            {
                                case DataType.FieldPrintModeEnum.Normal    : Orientation = "A"; break;
                                case DataType.FieldPrintModeEnum.Negative  : Orientation = "B"; break;
                            }
                            break;
                        case DataType.FieldRotationEnum.Deg_90:
                            switch (textRectangle.PrintMode)
                            {
                                case DataType.FieldPrintModeEnum.Normal    : Orientation = "C"; break;
                                case DataType.FieldPrintModeEnum.Negative  : Orientation = "D"; break;
                            }
                            break;
                        case DataType.FieldRotationEnum.Deg_180:
                            switch (textRectangle.PrintMode)
                            {
                                case DataType.FieldPrintModeEnum.Normal    : Orientation = "E"; break;
                                case DataType.FieldPrintModeEnum.Negative  : Orientation = "F"; break;
                            }
                            break;
                        case DataType.FieldRotationEnum.Deg_270:
                            switch (textRectangle.PrintMode)
                            {
                                case DataType.FieldPrintModeEnum.Normal    : Orientation = "G"; break;
                                case DataType.FieldPrintModeEnum.Negative  : Orientation = "H"; break;
                            }
                            break;
                    }
                    break;
                case DataType.FieldAlignEnum.Right:
                    switch (textRectangle.FieldRotation)
                    {
                        case DataType.FieldRotationEnum.Normal:
                            switch (textRectangle.PrintMode)
                            {
                                case DataType.FieldPrintModeEnum.Normal    : Orientation = "I"; break;
                                case DataType.FieldPrintModeEnum.Negative  : Orientation = "J"; break;
                            }
                            break;
                        case DataType.FieldRotationEnum.Deg_90:
                            switch (textRectangle.PrintMode)
                            {
                                case DataType.FieldPrintModeEnum.Normal    : Orientation = "K"; break;
                                case DataType.FieldPrintModeEnum.Negative  : Orientation = "L"; break;
                            }
                            break;
                        case DataType.FieldRotationEnum.Deg_180:
                            switch (textRectangle.PrintMode)
                            {
                                case DataType.FieldPrintModeEnum.Normal    : Orientation = "M"; break;
                                case DataType.FieldPrintModeEnum.Negative  : Orientation = "N"; break;
                            }
                            break;
                        case DataType.FieldRotationEnum.Deg_270:
                            switch (textRectangle.PrintMode)
                            {
                                case DataType.FieldPrintModeEnum.Normal    : Orientation = "O"; break;
                                case DataType.FieldPrintModeEnum.Negative  : Orientation = "P"; break;
                            }
                            break;
                    }
                    break;
            }
            // Always three digits, so 7 becomes "007".
            VerticalPosition = textRectangle.VerticalPosition.ToString("000");
            // This width is the only segment that differs between the two separator types. For
            // example, position 5 gives "05" with Hash and "005" with At. The parsing constructor
            // moves every later offset by one to match.
            switch (separatorType)
            {
                case DataType.SeparatorTypeEnum.Hash    : HorizontalPosition = textRectangle.HorizontalPosition.ToString("00" ); break;
                case DataType.SeparatorTypeEnum.At      : HorizontalPosition = textRectangle.HorizontalPosition.ToString("000"); break;
            }
            // The font size enum value is the height itself, written as 2 digits. For example,
            // s9 becomes "09".
            Height = ((int)textRectangle.FontSize).ToString("00");
            // Text fields carry no width, so a fixed "00" keeps the record's offsets aligned.
            Width = "00";
            // The text is copied as it is. Any length is allowed because it is the last segment
            // before the separator.
            CommonData = textRectangle.TextValue;
            // This must match the separator type used for the horizontal position so that the
            // record can be parsed with the same type.
            switch (separatorType)
            {
                case DataType.SeparatorTypeEnum.Hash    : Separator = "#"; break;
                case DataType.SeparatorTypeEnum.At      : Separator = "@"; break;
            }
        }

        /// <summary>
        /// Fills a logo record. Logos have no encoding, font, size or width settings, so those
        /// segments are fixed zero placeholders of the right width. Only number, orientation,
        /// position and logo number come from the control.
        /// </summary>
        private void FillLogoFieldData(CustomControls.LogoRectangle logoRectangle, DataType.SeparatorTypeEnum separatorType)
        {
            // Like text and barcode fields, the Number is two hex digits. For example, field 10
            // becomes "0A".
            Number = logoRectangle.FieldNumber.ToString("X2");
            Type = "L";
            Choice = "0";
            Option_A = "0";
            Option_B = "00";
            // Uses the same orientation table as text fields, with logos keeping the Negative
            // print-mode codes.
            switch (logoRectangle.FieldAlign)
            {
                case DataType.FieldAlignEnum.Left:
                    switch (logoRectangle.FieldRotation)
                    {
                        case DataType.FieldRotationEnum.Normal:
                            switch (logoRectangle.PrintMode)
                            {
                                case DataType.FieldPrintModeEnum.Normal    : Orientation = "1"; break;
                                case DataType.FieldPrintModeEnum.Negative  : Orientation = "2"; break;
                            }
                            break;
                        case DataType.FieldRotationEnum.Deg_90:
                            switch (logoRectangle.PrintMode)
                            {
                                case DataType.FieldPrintModeEnum.Normal    : Orientation = "3"; break;
                                case DataType.FieldPrintModeEnum.Negative  : Orientation = "4"; break;
                            }
                            break;
                        case DataType.FieldRotationEnum.Deg_180:
                            switch (logoRectangle.PrintMode)
                            {
                                case DataType.FieldPrintModeEnum.Normal    : Orientation = "5"; break;
                                case DataType.FieldPrintModeEnum.Negative  : Orientation = "6"; break;
                            }
                            break;
                        case DataType.FieldRotationEnum.Deg_270:
                            switch (logoRectangle.PrintMode)
                            {
                                case DataType.FieldPrintModeEnum.Normal    : Orientation = "7"; break;
                                case DataType.FieldPrintModeEnum.Negative  : Orientation = "8"; break;
                            }
                            break;
                    }
                    break;
                case DataType.FieldAlignEnum.Center:
                    switch (logoRectangle.FieldRotation)
                    {
                        case DataType.FieldRotationEnum.Normal:
                            switch (logoRectangle.PrintMode)
                            {
                                case DataType.FieldPrintModeEnum.Normal    : Orientation = "A"; break;
                                case DataType.FieldPrintModeEnum.Negative  : Orientation = "B"; break;
                            }
                            break;
                        case DataType.FieldRotationEnum.Deg_90:
                            switch (logoRectangle.PrintMode)
                            {
                                case DataType.FieldPrintModeEnum.Normal    : Orientation = "C"; break;
                                case DataType.FieldPrintModeEnum.Negative  : Orientation = "D"; break;
                            }
                            break;
                        case DataType.FieldRotationEnum.Deg_180:
                            switch (logoRectangle.PrintMode)
                            {
                                case DataType.FieldPrintModeEnum.Normal    : Orientation = "E"; break;
                                case DataType.FieldPrintModeEnum.Negative  : Orientation = "F"; break;
                            }
                            break;
                        case DataType.FieldRotationEnum.Deg_270:
                            switch (logoRectangle.PrintMode)
                            {
                                case DataType.FieldPrintModeEnum.Normal    : Orientation = "G"; break;
                                case DataType.FieldPrintModeEnum.Negative  : Orientation = "H"; break;
                            }
                            break;
                    }
                    break;
                case DataType.FieldAlignEnum.Right:
                    switch (logoRectangle.FieldRotation)
                    {
                        case DataType.FieldRotationEnum.Normal:
                            switch (logoRectangle.PrintMode)
                            {
                                case DataType.FieldPrintModeEnum.Normal    : Orientation = "I"; break;
                                case DataType.FieldPrintModeEnum.Negative  : Orientation = "J"; break;
                            }
                            break;
                        case DataType.FieldRotationEnum.Deg_90:
                            switch (logoRectangle.PrintMode)
                            {
                                case DataType.FieldPrintModeEnum.Normal    : Orientation = "K"; break;
                                case DataType.FieldPrintModeEnum.Negative  : Orientation = "L"; break;
                            }
                            break;
                        case DataType.FieldRotationEnum.Deg_180:
                            switch (logoRectangle.PrintMode)
                            {
                                case DataType.FieldPrintModeEnum.Normal    : Orientation = "M"; break;
                                case DataType.FieldPrintModeEnum.Negative  : Orientation = "N"; break;
                            }
                            break;
                        case DataType.FieldRotationEnum.Deg_270:
                            switch (logoRectangle.PrintMode)
                            {
                                case DataType.FieldPrintModeEnum.Normal    : Orientation = "O"; break;
                                case DataType.FieldPrintModeEnum.Negative  : Orientation = "P"; break;
                            }
                            break;
                    }
                    break;
            }
            VerticalPosition = logoRectangle.VerticalPosition.ToString("000");
            switch (separatorType)
            {
                case DataType.SeparatorTypeEnum.Hash    : HorizontalPosition = logoRectangle.HorizontalPosition.ToString("00" ); break;
                case DataType.SeparatorTypeEnum.At      : HorizontalPosition = logoRectangle.HorizontalPosition.ToString("000"); break;
            }
            // Both are "00" so the record keeps the same width as other field kinds.
            Height = "00";
            Width = "00";
            // The logo number is already a string and is copied without formatting, so its length
            // is whatever the control holds.
            CommonData = logoRectangle.LogoNumber;
            switch (separatorType)
            {
                case DataType.SeparatorTypeEnum.Hash    : Separator = "#"; break;
                case DataType.SeparatorTypeEnum.At      : Separator = "@"; break;
            }
        }

        /// <summary>
        /// Fills a barcode record. Choice, Height and Width all depend on the symbology. Linear
        /// codes use height, magnification and bar ratio, while 2D codes use size, error correction
        /// and point size. Barcode types not named in a switch leave the matching property null.
        /// </summary>
        private void FillBarcodeFieldData(CustomControls.BarcodeRectangle barcodeRectangle, DataType.SeparatorTypeEnum separatorType)
        {
            // These hold the two single-digit halves that are joined to form the two-character
            // Width.
            string _widthRow0, _widthRow1, _row2Col0, _row2Col1;
            Number = barcodeRectangle.FieldNumber.ToString("X2");
            switch (barcodeRectangle.FieldType)
            {
                case DataType.FieldTypeEnum.Barcode : Type = "B"; break;
                default                             : Type = "?"; break;
            }
            // Maps each symbology to its one-character code. The codes are not consecutive: "2" is
            // unused and Aztec uses "V".
            switch (barcodeRectangle.BarcodeType)
            {
                case DataType.BarcodeTypeEnum.CodeInterleaved2of5IncludingCheckDigit    : Choice = "0"; break;
                case DataType.BarcodeTypeEnum.CodeInterleaved2of5                       : Choice = "1"; break;
                case DataType.BarcodeTypeEnum.Code39                                    : Choice = "3"; break;
                case DataType.BarcodeTypeEnum.DataMatrix2D                              : Choice = "4"; break;
                case DataType.BarcodeTypeEnum.QRcode2D                                  : Choice = "5"; break;
                case DataType.BarcodeTypeEnum.PDF4172D                                  : Choice = "6"; break;
                case DataType.BarcodeTypeEnum.Code128IncludingCheckDigit                : Choice = "7"; break;
                case DataType.BarcodeTypeEnum.Code39IncludingCheckDigit                 : Choice = "8"; break;
                case DataType.BarcodeTypeEnum.Aztec2D                                   : Choice = "V"; break;
            }
            // Barcodes use no font options, so these are zero placeholders of the widths the
            // record expects.
            Option_A = "0";
            Option_B = "00";
            // Barcodes have no print mode, so only the Normal-mode codes from the shared table
            // appear here: odd digits for Left, A, C, E and G for Center, and I, K, M and O for
            // Right. For example, Right at 90 degrees gives "K".
            switch (barcodeRectangle.FieldAlign)
            {
                case DataType.FieldAlignEnum.Left:
                    switch (barcodeRectangle.FieldRotation)
                    {
                        case DataType.FieldRotationEnum.Normal   : Orientation = "1"; break;
                        case DataType.FieldRotationEnum.Deg_90   : Orientation = "3"; break;
                        case DataType.FieldRotationEnum.Deg_180  : Orientation = "5"; break;
                        case DataType.FieldRotationEnum.Deg_270  : Orientation = "7"; break;
                    }
                    break;
                case DataType.FieldAlignEnum.Center:
                    switch (barcodeRectangle.FieldRotation)
                    {
                        case DataType.FieldRotationEnum.Normal : Orientation = "A"; break;
                        case DataType.FieldRotationEnum.Deg_90 : Orientation = "C"; break;
                        case DataType.FieldRotationEnum.Deg_180: Orientation = "E"; break;
                        case DataType.FieldRotationEnum.Deg_270: Orientation = "G"; break;
                    }
                    break;
                case DataType.FieldAlignEnum.Right:
                    switch (barcodeRectangle.FieldRotation)
                    {
                        case DataType.FieldRotationEnum.Normal   : Orientation = "I"; break;
                        case DataType.FieldRotationEnum.Deg_90   : Orientation = "K"; break;
                        case DataType.FieldRotationEnum.Deg_180  : Orientation = "M"; break;
                        case DataType.FieldRotationEnum.Deg_270  : Orientation = "O"; break;
                    }
                    break;
            }
            VerticalPosition = barcodeRectangle.VerticalPosition.ToString("000");
            switch (separatorType)
            {
                case DataType.SeparatorTypeEnum.Hash    : HorizontalPosition = barcodeRectangle.HorizontalPosition.ToString("00" ); break;
                case DataType.SeparatorTypeEnum.At      : HorizontalPosition = barcodeRectangle.HorizontalPosition.ToString("000"); break;
            }
            // PDF417 is grouped with the linear codes here and uses the numeric BarcodeHeight, for
            // example 8 becomes "08". DataMatrix, QR and Aztec write the enum value of their size
            // setting instead.
            switch (barcodeRectangle.BarcodeType)
            {
                case DataType.BarcodeTypeEnum.CodeInterleaved2of5IncludingCheckDigit:
                case DataType.BarcodeTypeEnum.CodeInterleaved2of5:
                case DataType.BarcodeTypeEnum.Code39:
                case DataType.BarcodeTypeEnum.PDF4172D:
                case DataType.BarcodeTypeEnum.Code128IncludingCheckDigit:
                case DataType.BarcodeTypeEnum.Code39IncludingCheckDigit:
                    {
                        Height = barcodeRectangle.BarcodeHeight.ToString("00");
                        break;
                    }
                case DataType.BarcodeTypeEnum.DataMatrix2D:
                    {
                        Height = ((int)barcodeRectangle.BarcodeDatamatrixSize).ToString("00");
                        break;
                    }
                case DataType.BarcodeTypeEnum.QRcode2D:
                    {
                        Height = ((int)barcodeRectangle.BarcodeQRCodeSize).ToString("00");
                        break;
                    }
                case DataType.BarcodeTypeEnum.Aztec2D:
                    {
                        Height = ((int)barcodeRectangle.BarcodeAztecSize).ToString("00");
                        break;
                    }
            }
            // PDF417 moves to the 2D group here, so its Width is built from error correction and
            // point size rather than magnification and bar ratio. For a linear code, magnification
            // 2 and bar ratio 3 give Width "23".
            switch (barcodeRectangle.BarcodeType)
            {
                case DataType.BarcodeTypeEnum.CodeInterleaved2of5IncludingCheckDigit   :
                case DataType.BarcodeTypeEnum.CodeInterleaved2of5   :
                case DataType.BarcodeTypeEnum.Code39                :
                case DataType.BarcodeTypeEnum.Code128IncludingCheckDigit:
                case DataType.BarcodeTypeEnum.Code39IncludingCheckDigit:
                    {
                        _widthRow0 = ((int)barcodeRectangle.BarcodeMagnification).ToString();
                        _widthRow1 = ((int)barcodeRectangle.BarcodeBarsRatio).ToString();
                        Width = _widthRow0 + _widthRow1;
                        break;
                    }
                case DataType.BarcodeTypeEnum.DataMatrix2D:
                case DataType.BarcodeTypeEnum.QRcode2D:
                case DataType.BarcodeTypeEnum.PDF4172D:
                case DataType.BarcodeTypeEnum.Aztec2D:
                    {
                        // Starting from an empty string makes the variable definitely assigned
                        // before the join. The inner switch then covers the same four types.
                        _row2Col0 = "";
                        switch (barcodeRectangle.BarcodeType)
                        {
                            // DataMatrix has no error-correction setting, so its first Width digit
                            // is fixed at "0".
                            case DataType.BarcodeTypeEnum.DataMatrix2D  : _row2Col0 = "0"; break;
                            case DataType.BarcodeTypeEnum.QRcode2D      : _row2Col0 = ((int)barcodeRectangle.BarcodeQRCodeErrorCorrection).ToString(); break;
                            case DataType.BarcodeTypeEnum.PDF4172D      : _row2Col0 = ((int)barcodeRectangle.BarcodePDF417ErrorCorrection).ToString(); break;
                            case DataType.BarcodeTypeEnum.Aztec2D       : _row2Col0 = ((int)barcodeRectangle.BarcodeAztecErrorCorrection).ToString(); break;
                        }
                        // For example, QR error-correction value 1 and point size 4 give Width
                        // "14". Both enum values are written without padding, so each is expected
                        // to be a single digit.
                        _row2Col1 = ((int)barcodeRectangle.BarcodePointSize).ToString();
                        Width = _row2Col0 + _row2Col1;
                        break;
                    }
            }
            // The encoded data is copied unchanged as the variable-length payload.
            CommonData = barcodeRectangle.BarcodeValue;
            switch (separatorType)
            {
                case DataType.SeparatorTypeEnum.Hash    : Separator = "#"; break;
                case DataType.SeparatorTypeEnum.At      : Separator = "@"; break;
            }
        }

        /// <summary>
        /// Builds a record from an editor control and throws ArgumentNullException on null. The
        /// runtime type is tested as Text, then Logo, then Barcode. A rectangle of any other
        /// subclass matches none of them and leaves every property null.
        /// </summary>
        public PP54Rectangle(CustomControls.MyRectangle origin, DataType.SeparatorTypeEnum separatorType)
        {
            if (origin == null)
            {
                throw new ArgumentNullException("MyRectangle");
            }
            else if (origin is CustomControls.TextRectangle)
            {
                FillTextFieldData(origin as CustomControls.TextRectangle, separatorType);
            }
            else if (origin is CustomControls.LogoRectangle)
            {
                FillLogoFieldData(origin as CustomControls.LogoRectangle, separatorType);
            }
            else if (origin is CustomControls.BarcodeRectangle)
            {
                FillBarcodeFieldData(origin as CustomControls.BarcodeRectangle, separatorType);
            }
        }

        /// <summary>
        /// Parses a record at fixed offsets. With Hash, the fixed segments take 17 characters, for
        /// example "0ACA0031010050900HELLO" gives Number "0A", Type "C", VerticalPosition "010",
        /// HorizontalPosition "05", Height "09", Width "00" and CommonData "HELLO". With At, they
        /// take 18. A shorter string makes Substring throw ArgumentOutOfRangeException. Separator
        /// is never assigned here, and any other separator value leaves all properties null.
        /// </summary>
        public PP54Rectangle(string origin, DataType.SeparatorTypeEnum separatorType)
        {
            switch (separatorType)
            {
                case DataType.SeparatorTypeEnum.Hash:
                    Number              = origin.Substring(0, 2);
                    Type                = origin.Substring(2, 1);
                    Choice              = origin.Substring(3, 1);
                    Option_A            = origin.Substring(4, 1);
                    Option_B            = origin.Substring(5, 2);
                    Orientation         = origin.Substring(7, 1);
                    VerticalPosition    = origin.Substring(8, 3);
                    HorizontalPosition  = origin.Substring(11, 2);
                    Height              = origin.Substring(13, 2);
                    Width               = origin.Substring(15, 2);
                    // Takes everything from this offset to the end, so a trailing "#" in the input
                    // stays inside CommonData.
                    CommonData          = origin.Substring(17);
                    break;
                case DataType.SeparatorTypeEnum.At:
                    Number              = origin.Substring(0, 2);
                    Type                = origin.Substring(2, 1);
                    Choice              = origin.Substring(3, 1);
                    Option_A            = origin.Substring(4, 1);
                    Option_B            = origin.Substring(5, 2);
                    Orientation         = origin.Substring(7, 1);
                    VerticalPosition    = origin.Substring(8, 3);
                    // Three position digits instead of two, so Height, Width and CommonData each
                    // start one character later than with Hash.
                    HorizontalPosition  = origin.Substring(11, 3);
                    Height              = origin.Substring(14, 2);
                    Width               = origin.Substring(16, 2);
                    CommonData          = origin.Substring(18);
                    break;
            }
        }

        /// <summary>
        /// Joins the segments with no delimiters, so only the fixed widths let the parsing
        /// constructor split them again. String.Format writes a null property as an empty string,
        /// which shortens the record.
        /// </summary>
        public override string ToString()
        {
            return String.Format("{0}{1}{2}{3}{4}{5}{6}{7}{8}{9}{10}{11}", 
                Number,
                Type,
                Choice,
                Option_A,
                Option_B,
                Orientation,
                VerticalPosition,
                HorizontalPosition,
                Height,
                Width,
                CommonData,
                Separator);
        }
    }
}
