using PP54LayoutEditor.DataType;

namespace PP54LayoutEditor.Model
{
	/// <summary>
	/// Class for combo box for barcode types
	/// </summary>
	public class BarcodeType
    {
		/// <summary>
		/// Stored value that the combo box selection maps back to.
		/// </summary>
		public BarcodeTypeEnum Value { get; set; }

		/// <summary>
		/// Text shown to the user in the combo box for this value.
		/// </summary>
		public string Description { get; set; }
	}

	/// <summary>
	/// Class for combo box for barcode datamatrix size types
	/// </summary>
	public class BarcodeDatamatrixSize
    {
		/// <summary>
		/// Each class in this file pairs one enumeration value with its display text, so a combo
		/// box can show Description and store Value.
		/// </summary>
		public BarcodeDatamatrixSizeEnum Value { get; set; }

		public string Description { get; set; }
	}

	/// <summary>
	/// Class for combo box for barcode QR Code size types
	/// </summary>
	public class BarcodeQRCodeSize
    {
		public BarcodeQRCodeSizeEnum Value { get; set; }

		public string Description { get; set; }
	}
	
	/// <summary>
	/// Class for combo box for barcode Aztec size types
	/// </summary>
	public class BarcodeAztecSize
	{
		/// <summary>
		/// The Value type differs per class, so each combo box accepts only values of its own
		/// enumeration.
		/// </summary>
		public BarcodeAztecSizeEnum Value { get; set; }

		public string Description { get; set; }
	}

	/// <summary>
	/// Class for combo box for barcode magnification types
	/// </summary>
	public class BarcodeMagnification
    {
		public BarcodeMagnificationEnum Value { get; set; }

		public string Description { get; set; }
	}
	
	/// <summary>
	/// Class for combo box for barcode bars ratio
	/// </summary>
	public class BarcodeBarsRatio
    {
		public BarcodeBarsRatioEnum Value { get; set; }

		public string Description { get; set; }
	}

	/// <summary>
	/// Class for combo box for datamatrix error correction
	/// </summary>
	public class BarcodeDataMatrixErrorCorrection
	{
		public BarcodeDatamatrixErrorCorrectionEnum Value { get; set; }

		public string Description { get; set; }
	}

	/// <summary>
	/// Class for combo box for PDF417 error correction
	/// </summary>
	public class BarcodePDF417ErrorCorrection
	{
		public BarcodePDF417ErrorCorrectionEnum Value { get; set; }

		public string Description { get; set; }
	}

	/// <summary>
	/// Class for combo box for QRCode error correction
	/// </summary>
	public class BarcodeQRCodeErrorCorrection
	{
		public BarcodeQRCodeErrorCorrectionEnum Value { get; set; }

		public string Description { get; set; }
	}

	/// <summary>
	/// Class for combo box for Aztec error correction
	/// </summary>
	public class BarcodeAztecErrorCorrection
	{
		public BarcodeAztecErrorCorrectionEnum Value { get; set; }

		public string Description { get; set; }
	}

	/// <summary>
	/// Class for combo box for barcode point size
	/// </summary>
	public class BarcodePointSize
    {
		/// <summary>
		/// Point size choices for a barcode, kept apart from text font sizes, which use
		/// FontSizeEnum.
		/// </summary>
		public BarcodePointSizeEnum Value { get; set; }

		public string Description { get; set; }
	}

	/// <summary>
	/// Class for combo box for text font size
	/// </summary>
	public class TextFontSize
	{
		public FontSizeEnum Value { get; set; }

		public string Description { get; set; }
	}

	/// <summary>
	/// Class for combo box for field print mode
	/// </summary>
	public class FieldPrintMode
    {
		/// <summary>
		/// Print mode choices shared by all field types, not only barcodes.
		/// </summary>
		public FieldPrintModeEnum Value { get; set; }

		public string Description { get; set; }
	}

	/// <summary>
	/// Class for combo box for field rotation
	/// </summary>
	public class FieldRotation
    {
		public FieldRotationEnum Value { get; set; }

		public string Description { get; set; }
	}

	/// <summary>
	/// Class for combo box for field alignement
	/// </summary>
	public class FieldAlign
	{
		public FieldAlignEnum Value { get; set; }

		public string Description { get; set; }
	}

	/// <summary>
	/// Class for combo box for text font type
	/// </summary>
	public class TextFontType
	{
		public FontTypeEnum Value { get; set; }

		public string Description { get; set; }
	}

	/// <summary>
	/// Class for combo box for text font style
	/// </summary>
	public class TextFontStyle
	{
		public FontStyleEnum Value { get; set; }

		public string Description { get; set; }
	}
}
