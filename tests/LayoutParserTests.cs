/*
 * These xUnit facts feed printer layout text to PP54LayoutData.ParseFromPrinterTextFile and check
 * how it is split. A four-digit header holds the number and version. The character after it
 * selects the separator type, and each separated record becomes one PP54Rectangle in Data. Field
 * widths differ by record type, and horizontal position differs by header type.
 */
using PP54LayoutEditor.DataType;
using PP54LayoutEditor.Parser;
using Xunit;

namespace PP54LayoutEditor.Tests
{
    public class LayoutParserTests
    {
        [Fact]
        public void OpensDotLayoutWithTextLogoAndBarcode()
        {
            var layout = new PP54LayoutData();

            // The text record splits as 01, C, A, 1, 00, 1, 010, 020, 13, 00, then the rest,
            // Hello, as common data.
            Assert.True(layout.ParseFromPrinterTextFile(
                "0102@01CA10010100201300Hello@02L0000100503000007@03B7000A0401001032AB12@"));

            Assert.Equal("01", layout.Number);
            Assert.Equal("02", layout.Version);
            Assert.Equal(SeparatorTypeEnum.At, layout.SeparatorType);
            Assert.Equal(3, layout.Data.Count);

            PP54Rectangle text = layout.Data[0];
            Assert.Equal(new[] { "01", "C", "A", "1", "00", "1", "010", "020", "13", "00", "Hello" },
                new[] { text.Number, text.Type, text.Choice, text.Option_A, text.Option_B, text.Orientation,
                    text.VerticalPosition, text.HorizontalPosition, text.Height, text.Width, text.CommonData });

            PP54Rectangle logo = layout.Data[1];
            // Logo and barcode records have three characters after Choice that no assertion reads,
            // so Orientation comes fifth.
            Assert.Equal(new[] { "02", "L", "0", "1", "005", "030", "00", "00", "7" },
                new[] { logo.Number, logo.Type, logo.Choice, logo.Orientation,
                    logo.VerticalPosition, logo.HorizontalPosition, logo.Height, logo.Width, logo.CommonData });

            PP54Rectangle barcode = layout.Data[2];
            Assert.Equal(new[] { "03", "B", "7", "A", "040", "100", "10", "32", "AB12" },
                new[] { barcode.Number, barcode.Type, barcode.Choice, barcode.Orientation,
                    barcode.VerticalPosition, barcode.HorizontalPosition, barcode.Height, barcode.Width, barcode.CommonData });
        }

        [Fact]
        public void AcceptsOnlyDotOrMmHeaderAndWholeRecords()
        {
            var mm = new PP54LayoutData();
            // With a # separator the horizontal position is two characters, 05, where the @ case
            // above reads three, 020.
            Assert.True(mm.ParseFromPrinterTextFile("0304#01CA1001010051300Hi#"));
            Assert.Equal(SeparatorTypeEnum.Hash, mm.SeparatorType);
            Assert.Equal("03", mm.Number);
            Assert.Equal("04", mm.Version);
            PP54Rectangle text = Assert.Single(mm.Data);
            Assert.Equal(new[] { "010", "05", "13", "00", "Hi" },
                new[] { text.VerticalPosition, text.HorizontalPosition, text.Height, text.Width, text.CommonData });

            // A | after the header is not an accepted separator, so parsing fails.
            Assert.False(new PP54LayoutData().ParseFromPrinterTextFile("0102|01CA10010100201300Hello|"));
            // Two characters cannot hold the four-digit header.
            Assert.False(new PP54LayoutData().ParseFromPrinterTextFile("01"));
            // Barcode record whose width field holds one character.
            Assert.False(new PP54LayoutData().ParseFromPrinterTextFile("0102@03B7000A040100103@"));
        }
    }
}
