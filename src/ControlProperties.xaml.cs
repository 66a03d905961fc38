/*
 * Drives a WPF properties panel that edits one selected layout element at a time: a text, logo or
 * barcode rectangle, or the Grid that holds them. Setting Model makes that element the DataContext
 * for the panel's bindings and rebuilds a side list of the Grid's children. SetType chooses which
 * of three overlapping property grids is shown. Construction fills every combo box with fixed
 * value and description pairs and hooks the barcode combos whose choice changes other controls.
 * LostFocus handlers check typed numbers against ranges and field-number clashes and only warn.
 * The item list can delete an element and write the new order back into the Grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
using PP54LayoutEditor.CustomControls;
using System.Collections.ObjectModel;
using PP54LayoutEditor.Model;

namespace PP54LayoutEditor
{
    /// <summary>
    /// Interaction logic for ControlProperties.xaml
    /// </summary>
    public partial class ControlProperties : UserControl
    {
        /// <summary>
        /// Value lists for the text-field combo boxes. Each entry pairs a DataType enum value with
        /// the text the user sees. InitTextFieldPropertiesDataValues creates these lists during
        /// construction and assigns each one to its combo box as ItemsSource.
        /// </summary>
        public ObservableCollection<TextFontType> comboContentTextFontType { get; set; }
        public ObservableCollection<TextFontStyle> comboContentTextFontStyle { get; set; }
        public ObservableCollection<FieldAlign> comboContentTextAlign { get; set; }
        public ObservableCollection<FieldRotation> comboContentTextRotation { get; set; }
        public ObservableCollection<FieldPrintMode> comboContentTextPrintMode { get; set; }
        public ObservableCollection<TextFontSize> comboContentTextFontSize { get; set; }

        /// <summary>
        /// The logo combos get their own collections, built as separate instances even where the
        /// entries match the text lists, so no two combo boxes share an ItemsSource object.
        /// </summary>
        public ObservableCollection<FieldAlign> comboContentLogoAlign { get; set; }
        public ObservableCollection<FieldRotation> comboContentLogoRotation { get; set; }
        public ObservableCollection<FieldPrintMode> comboContentLogoPrintMode { get; set; }

        /// <summary>
        /// Barcode combo lists. The type, DataMatrix size and QR size combos also affect other
        /// controls: their SelectionChanged handlers, attached at the end of
        /// InitBarcodeFieldPropertiesDataValues, switch the visible size rows and rewrite the
        /// capacity text boxes.
        /// </summary>
        public ObservableCollection<BarcodeType> comboContentBarcodeType { get; set; }
        public ObservableCollection<FieldAlign> comboContentBarcodeAlign { get; set; }
        public ObservableCollection<FieldRotation> comboContentBarcodeRotation { get; set; }
        public ObservableCollection<BarcodeDatamatrixSize> comboContentBarcodeDataMatrixSize { get; set; }
        public ObservableCollection<BarcodeQRCodeSize> comboContentBarcodeQRCodeSize { get; set; }
        public ObservableCollection<BarcodeAztecSize> comboContentBarcodeAztecSize { get; set; }
        public ObservableCollection<BarcodeMagnification> comboContentBarcodeMagnification { get; set; }
        public ObservableCollection<BarcodeBarsRatio> comboContentBarcodeBarsRatio { get; set; }
        public ObservableCollection<BarcodeDataMatrixErrorCorrection> comboContentBarcodeDataMatrixErrorCorrection { get; set; }
        public ObservableCollection<BarcodeQRCodeErrorCorrection> comboContentBarcodeQRCodeErrorCorrection { get; set; }
        public ObservableCollection<BarcodePDF417ErrorCorrection> comboContentBarcodePDF417ErrorCorrection { get; set; }
        public ObservableCollection<BarcodeAztecErrorCorrection> comboContentBarcodeAztecErrorCorrection { get; set; }
        public ObservableCollection<BarcodePointSize> comboContentBarcodePointSize { get; set; }

        /// <summary>
        /// Holds the last type passed to SetType and is Empty until the first call.
        /// </summary>
        private ControlPropertiesType currentType = ControlPropertiesType.Empty;
        /// <summary>
        /// Order matters here. InitializeComponent creates the named combo boxes and text boxes
        /// that InitAll and the two capacity fills write to, so it must run first. DataContext
        /// starts as this control and is replaced by the edited element once Model is set.
        /// </summary>
        public ControlProperties()
        {
            InitializeComponent();
            this.DataContext = this;
            InitAll();
            // The item list starts unbound; setItemsInList binds it to listForItems once a Model
            // inside a Grid is set. Each row displays the ElementName property of its element.
            listViewItems.ItemsSource = null;
            listViewItems.DisplayMemberPath = "ElementName";
            // Fill the capacity boxes from whatever size the DataMatrix and QR combos hold at this
            // point. With no selection, SelectedValue is null and both methods leave the boxes
            // untouched. Later changes arrive through the SelectionChanged handlers.
            FillBarcodeDatamatrixInformationCapacity();
            FillBarcodeQRCodeInformationCapacity();
        }

        /// <summary>
        /// The element being edited, either the layout Grid itself or one of its children. The
        /// item-list, apply and duplicate-check code all find the layout by testing whether this
        /// value is a Grid or has a Grid as its Parent.
        /// </summary>
        private object model;
        public object Model
        {
            get { return model; }
            set { 
                // The field is stored before setItemsInList runs because that method moves the
                // list's SelectedIndex, and listViewItems_SelectionChanged compares the selected
                // row against this field. If the field were stored later, the newly shown element
                // would look like a different selection and be called back.
                model = value;
                this.DataContext = model;
                setItemsInList(model);
            }
        }

        /// <summary>
        /// Working copy of the Grid's IXControl children in Grid order. setItemsInList builds it
        /// and binds it to listViewItems, buttonItemsDelete_Click edits it, and
        /// buttonItemsApplyChanges writes it back into the Grid. It is a plain List that raises no
        /// change events, so the list view must be rebound after each edit. It stays null until a
        /// Model inside a Grid has been set.
        /// </summary>
        private List<FrameworkElement> listForItems;

        /// <summary>
        /// The three property grids share one cell and overlap, so exactly one may be visible at a
        /// time. Any type other than Image, Text or Barcode (Grid and Empty included)
        /// hides all three. Hidden keeps each grid's layout space, so the panel height does not
        /// change when switching.
        /// </summary>
        public void SetType(ControlPropertiesType type)
        {
            currentType = type;
            if (type == ControlPropertiesType.Image)
            {
                TextFieldPropertiesGrid.Visibility = System.Windows.Visibility.Hidden;
                BarcodeFieldPropertyGrid.Visibility = System.Windows.Visibility.Hidden;
                LogoFieldPropertyGrid.Visibility = System.Windows.Visibility.Visible;
            }
            else if (type == ControlPropertiesType.Text)
            {
                TextFieldPropertiesGrid.Visibility = System.Windows.Visibility.Visible;
                BarcodeFieldPropertyGrid.Visibility = System.Windows.Visibility.Hidden;
                LogoFieldPropertyGrid.Visibility = System.Windows.Visibility.Hidden;
            }
            else if (type == ControlPropertiesType.Barcode)
            {
                TextFieldPropertiesGrid.Visibility = System.Windows.Visibility.Hidden;
                BarcodeFieldPropertyGrid.Visibility = System.Windows.Visibility.Visible;
                LogoFieldPropertyGrid.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                TextFieldPropertiesGrid.Visibility = System.Windows.Visibility.Hidden;
                BarcodeFieldPropertyGrid.Visibility = System.Windows.Visibility.Hidden;
                LogoFieldPropertyGrid.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        /// <summary>
        /// Setting Model to null clears the list view's source through setItemsInList(null),
        /// although listForItems keeps its last contents. SetType(Empty) then hides all three
        /// property grids, which leaves the panel blank.
        /// </summary>
        public void Close()
        {
            this.Model = null;
            SetType(ControlPropertiesType.Empty);
        }

        private void ButtonSET_Click(object sender, RoutedEventArgs e)
        {
        }

        private void ButtonGET_Click(object sender, RoutedEventArgs e)
        {
        }

        #region init data values
        private void InitLayoutproperties()
        {
        }
        
        /// <summary>
        /// Builds the text grid's combo lists. Each list is completed first and then assigned
        /// directly as ItemsSource rather than bound, so the combos keep their entries when
        /// DataContext switches to the edited element on every Model change.
        /// </summary>
        private void InitTextFieldPropertiesDataValues()
        {
            // ComboBox Font type (TextFieldFontTypesCombo)
            comboContentTextFontType = new ObservableCollection<TextFontType>()
            {
                new TextFontType() {Value = DataType.FontTypeEnum.TrueTypeASCII, Description = "TrueType standard encoding (ASCII)"},
                new TextFontType() {Value = DataType.FontTypeEnum.TrueTypeUTF8, Description = "TrueType UTF-8"},
                new TextFontType() {Value = DataType.FontTypeEnum.TrueTypeUTF16, Description = "TrueType UTF-16"}
            };
            this.comboBoxTextFieldFontType.ItemsSource = comboContentTextFontType;

            // ComboBox Font style (TextFieldFontStylesCombo)
            comboContentTextFontStyle = new ObservableCollection<TextFontStyle>()
            {
                new TextFontStyle() {Value = DataType.FontStyleEnum.None, Description = "None"},
                new TextFontStyle() {Value = DataType.FontStyleEnum.Normal, Description = "Normal"},
                new TextFontStyle() {Value = DataType.FontStyleEnum.Italic, Description = "Italic"},
                new TextFontStyle() {Value = DataType.FontStyleEnum.Emphasized, Description = "Emphasized"},
                new TextFontStyle() {Value = DataType.FontStyleEnum.EmphasizedItalic, Description = "Emphasized/Italic"}
            };
            comboBoxTextFieldFontStyle.ItemsSource = comboContentTextFontStyle;

            // ComboBox Align (TextFieldAlignCombo)
            comboContentTextAlign = new ObservableCollection<FieldAlign>()
            {
                new FieldAlign() {Value = DataType.FieldAlignEnum.Left, Description = "Left alignment"},
                new FieldAlign() {Value = DataType.FieldAlignEnum.Center, Description = "Center alignment"},
                new FieldAlign() {Value = DataType.FieldAlignEnum.Right, Description = "Right alignment"}
            };
            comboBoxTextFieldTextAlign.ItemsSource = comboContentTextAlign;

            // ComboBox Rotation (TextFieldRotationCombo)
            comboContentTextRotation = new ObservableCollection<FieldRotation>()
            {
                new FieldRotation() {Value = DataType.FieldRotationEnum.Normal, Description = "0°"},
                new FieldRotation() {Value = DataType.FieldRotationEnum.Deg_90, Description = "90°"},
                new FieldRotation() {Value = DataType.FieldRotationEnum.Deg_180, Description = "180°"},
                new FieldRotation() {Value = DataType.FieldRotationEnum.Deg_270, Description = "270°"}
            };
            comboBoxTextFieldRotation.ItemsSource = comboContentTextRotation;

            // ComboBox Print Mode (TextFieldPrintModeCombo)
            comboContentTextPrintMode = new ObservableCollection<FieldPrintMode>()
            {
                new FieldPrintMode() {Value = DataType.FieldPrintModeEnum.Normal, Description = "Normal printing"},
                new FieldPrintMode() {Value = DataType.FieldPrintModeEnum.Negative, Description = "Reverse printing"}
            };
            comboBoxTextFieldPrintMode.ItemsSource = comboContentTextPrintMode;

            // ComboBox Font size (TextFieldSizeCombo)
            comboContentTextFontSize = new ObservableCollection<TextFontSize>()
            {
                new TextFontSize() {Value = DataType.FontSizeEnum.s1, Description = "1"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s2, Description = "2"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s3, Description = "3"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s4, Description = "4"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s5, Description = "5"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s6, Description = "6"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s7, Description = "7"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s8, Description = "8"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s9, Description = "9"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s10, Description = "10"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s11, Description = "11"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s12, Description = "12"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s13, Description = "13"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s14, Description = "14"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s15, Description = "15"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s16, Description = "16"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s17, Description = "17"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s18, Description = "18"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s19, Description = "19"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s20, Description = "20"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s21, Description = "21"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s22, Description = "22"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s23, Description = "23"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s24, Description = "24"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s25, Description = "25"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s26, Description = "26"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s27, Description = "27"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s28, Description = "28"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s29, Description = "29"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s30, Description = "30"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s31, Description = "31"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s32, Description = "32"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s33, Description = "33"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s34, Description = "34"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s35, Description = "35"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s36, Description = "36"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s37, Description = "37"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s38, Description = "38"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s39, Description = "39"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s40, Description = "40"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s41, Description = "41"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s42, Description = "42"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s43, Description = "43"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s44, Description = "44"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s45, Description = "45"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s46, Description = "46"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s47, Description = "47"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s48, Description = "48"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s49, Description = "49"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s50, Description = "50"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s51, Description = "51"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s52, Description = "52"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s53, Description = "53"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s54, Description = "54"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s55, Description = "55"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s56, Description = "56"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s57, Description = "57"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s58, Description = "58"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s59, Description = "59"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s60, Description = "60"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s61, Description = "61"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s62, Description = "62"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s63, Description = "63"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s64, Description = "64"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s65, Description = "65"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s66, Description = "66"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s67, Description = "67"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s68, Description = "68"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s69, Description = "69"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s70, Description = "70"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s71, Description = "71"},
                new TextFontSize() {Value = DataType.FontSizeEnum.s72, Description = "72"}
            };
            // The font sizes are one entry per FontSizeEnum member from s1 to s72, each described
            // by its plain number. The combo therefore shows 72 entries in ascending order.
            comboBoxTextFieldFontSize.ItemsSource = comboContentTextFontSize;
        }

        /// <summary>
        /// Logo fields offer only alignment, rotation and print mode lists; no font or size list is
        /// built for them here.
        /// </summary>
        private void InitLogoFieldPropertiesDataValues()
        {
            // ComboBox Align (LogoFieldAlignCombo)
            comboContentLogoAlign = new ObservableCollection<FieldAlign>()
            {
                new FieldAlign() {Value = DataType.FieldAlignEnum.Left, Description = "Left alignment"},
                new FieldAlign() {Value = DataType.FieldAlignEnum.Center, Description = "Center alignment"},
                new FieldAlign() {Value = DataType.FieldAlignEnum.Right, Description = "Right alignment"}
            };
            comboBoxLogoFieldLogoAlign.ItemsSource = comboContentLogoAlign;
            comboContentLogoRotation = new ObservableCollection<FieldRotation>()
            {
                new FieldRotation() {Value = DataType.FieldRotationEnum.Normal, Description = "0°"},
                new FieldRotation() {Value = DataType.FieldRotationEnum.Deg_90, Description = "90°"},
                new FieldRotation() {Value = DataType.FieldRotationEnum.Deg_180, Description = "180°"},
                new FieldRotation() {Value = DataType.FieldRotationEnum.Deg_270, Description = "270°"}
            };
            comboBoxLogoFieldRotation.ItemsSource = comboContentLogoRotation;

            // ComboBox Print Mode (LogoFieldPrintModeCombo)
            comboContentLogoPrintMode = new ObservableCollection<FieldPrintMode>()
            {
                new FieldPrintMode() {Value = DataType.FieldPrintModeEnum.Normal, Description = "Normal printing"},
                new FieldPrintMode() {Value = DataType.FieldPrintModeEnum.Negative, Description = "Reverse printing"}
            };
            comboBoxLogoFieldPrintMode.ItemsSource = comboContentLogoPrintMode;
        }

        /// <summary>
        /// Builds all barcode combo lists and then subscribes the three combos whose choice changes
        /// other controls. The subscriptions use +=, so running this method a second time would
        /// attach each handler twice. InitAll calls it once, from the constructor.
        /// </summary>
        private void InitBarcodeFieldPropertiesDataValues()
        {
            // ComboBox Barcode type
            comboContentBarcodeType = new ObservableCollection<BarcodeType>()
            {
                new BarcodeType() {Value = DataType.BarcodeTypeEnum.CodeInterleaved2of5IncludingCheckDigit, Description = "Code Interleaved 2 of 5 including check digit"},
                new BarcodeType() {Value = DataType.BarcodeTypeEnum.CodeInterleaved2of5, Description = "Code Interleaved 2 of 5"},
                new BarcodeType() {Value = DataType.BarcodeTypeEnum.Code39, Description = "Code 39"},
                new BarcodeType() {Value = DataType.BarcodeTypeEnum.DataMatrix2D, Description = "DataMatrix (2D)"},
                new BarcodeType() {Value = DataType.BarcodeTypeEnum.QRcode2D, Description = "QRcode (2D)"},
                new BarcodeType() {Value = DataType.BarcodeTypeEnum.PDF4172D, Description = "PDF 417 (2D)"},
                new BarcodeType() {Value = DataType.BarcodeTypeEnum.Code128IncludingCheckDigit, Description = "Code 128 including check digit"},
                new BarcodeType() {Value = DataType.BarcodeTypeEnum.Code39IncludingCheckDigit, Description = "Code 39 including check digit"},
                new BarcodeType() {Value = DataType.BarcodeTypeEnum.Aztec2D, Description = "Aztec (2D)"},
            };
            this.comboBoxBCFieldBCType.ItemsSource = comboContentBarcodeType;

            // ComboBox Barcode Align (BarcodeFieldAlignCombo)
            comboContentBarcodeAlign = new ObservableCollection<FieldAlign>()
            {
                new FieldAlign() {Value = DataType.FieldAlignEnum.Left, Description = "Left alignment"},
                new FieldAlign() {Value = DataType.FieldAlignEnum.Center, Description = "Center alignment"},
                new FieldAlign() {Value = DataType.FieldAlignEnum.Right, Description = "Right alignment"}
            };
            comboBoxBCFieldBCAlign.ItemsSource = comboContentBarcodeAlign;

            // ComboBox Barcode Rotation (BarcodeFieldRotationCombo)
            comboContentBarcodeRotation = new ObservableCollection<FieldRotation>()
            {
                new FieldRotation() {Value = DataType.FieldRotationEnum.Normal, Description = "0°"},
                new FieldRotation() {Value = DataType.FieldRotationEnum.Deg_90, Description = "90°"},
                new FieldRotation() {Value = DataType.FieldRotationEnum.Deg_180, Description = "180°"},
                new FieldRotation() {Value = DataType.FieldRotationEnum.Deg_270, Description = "270°"}
            };
            comboBoxBCFieldBCRotation.ItemsSource = comboContentBarcodeRotation;

            // ComboBox Barcode Datamatrix size (BCFieldDMFormatCombo)
            comboContentBarcodeDataMatrixSize = new ObservableCollection<BarcodeDatamatrixSize>()
            {
                new BarcodeDatamatrixSize() {Value = DataType.BarcodeDatamatrixSizeEnum.Auto, Description = "Auto"},
                new BarcodeDatamatrixSize() {Value = DataType.BarcodeDatamatrixSizeEnum.DM10x10, Description = "10x10"},
                new BarcodeDatamatrixSize() {Value = DataType.BarcodeDatamatrixSizeEnum.DM12x12, Description = "12x12"},
                new BarcodeDatamatrixSize() {Value = DataType.BarcodeDatamatrixSizeEnum.DM14x14, Description = "14x14"},
                new BarcodeDatamatrixSize() {Value = DataType.BarcodeDatamatrixSizeEnum.DM16x16, Description = "16x16"},
                new BarcodeDatamatrixSize() {Value = DataType.BarcodeDatamatrixSizeEnum.DM18x18, Description = "18x18"},
                new BarcodeDatamatrixSize() {Value = DataType.BarcodeDatamatrixSizeEnum.DM20x20, Description = "20x20"},
                new BarcodeDatamatrixSize() {Value = DataType.BarcodeDatamatrixSizeEnum.DM22x22, Description = "22x22"},
                new BarcodeDatamatrixSize() {Value = DataType.BarcodeDatamatrixSizeEnum.DM24x24, Description = "24x24"},
                new BarcodeDatamatrixSize() {Value = DataType.BarcodeDatamatrixSizeEnum.DM26x26, Description = "26x26"},
                new BarcodeDatamatrixSize() {Value = DataType.BarcodeDatamatrixSizeEnum.DM32x32, Description = "32x32"},
                new BarcodeDatamatrixSize() {Value = DataType.BarcodeDatamatrixSizeEnum.DM36x36, Description = "36x36"},
                new BarcodeDatamatrixSize() {Value = DataType.BarcodeDatamatrixSizeEnum.DM40x40, Description = "40x40"},
                new BarcodeDatamatrixSize() {Value = DataType.BarcodeDatamatrixSizeEnum.DM44x44, Description = "44x44"},
                new BarcodeDatamatrixSize() {Value = DataType.BarcodeDatamatrixSizeEnum.DM48x48, Description = "48x48"},
                new BarcodeDatamatrixSize() {Value = DataType.BarcodeDatamatrixSizeEnum.DM52x52, Description = "52x52"},
                new BarcodeDatamatrixSize() {Value = DataType.BarcodeDatamatrixSizeEnum.DM64x64, Description = "64x64"}
            };
            // Each DataMatrix size listed here has a matching case in
            // FillBarcodeDatamatrixInformationCapacity. A size added to this list without a case
            // there would leave the capacity text unchanged when chosen.
            comboBoxBCFieldBCDMFormat.ItemsSource = comboContentBarcodeDataMatrixSize;

            // ComboBox Barcode QR code size (BCFieldQRFormatCombo)
            comboContentBarcodeQRCodeSize = new ObservableCollection<BarcodeQRCodeSize>()
            {
                new BarcodeQRCodeSize() {Value = DataType.BarcodeQRCodeSizeEnum.Auto, Description = "Auto"},
                new BarcodeQRCodeSize() {Value = DataType.BarcodeQRCodeSizeEnum.QR21x21, Description = "21x21 (Version 1)"},
                new BarcodeQRCodeSize() {Value = DataType.BarcodeQRCodeSizeEnum.QR25x25, Description = "25x25 (Version 2)"},
                new BarcodeQRCodeSize() {Value = DataType.BarcodeQRCodeSizeEnum.QR29x29, Description = "29x29 (Version 3)"},
                new BarcodeQRCodeSize() {Value = DataType.BarcodeQRCodeSizeEnum.QR33x33, Description = "33x33 (Version 4)"},
                new BarcodeQRCodeSize() {Value = DataType.BarcodeQRCodeSizeEnum.QR37x37, Description = "37x37 (Version 5)"},
                new BarcodeQRCodeSize() {Value = DataType.BarcodeQRCodeSizeEnum.QR41x41, Description = "41x41 (Version 6)"},
                new BarcodeQRCodeSize() {Value = DataType.BarcodeQRCodeSizeEnum.QR45x45, Description = "45x45 (Version 7)"},
                new BarcodeQRCodeSize() {Value = DataType.BarcodeQRCodeSizeEnum.QR49x49, Description = "49x49 (Version 8)"},
                new BarcodeQRCodeSize() {Value = DataType.BarcodeQRCodeSizeEnum.QR53x53, Description = "53x53 (Version 9)"},
                new BarcodeQRCodeSize() {Value = DataType.BarcodeQRCodeSizeEnum.QR57x57, Description = "57x57 (Version 10)"},
                new BarcodeQRCodeSize() {Value = DataType.BarcodeQRCodeSizeEnum.QR61x61, Description = "61x61 (Version 11)"},
                new BarcodeQRCodeSize() {Value = DataType.BarcodeQRCodeSizeEnum.QR65x65, Description = "65x65 (Version 12)"}
            };
            // The QR sizes grow by 4 per version, from 21x21 at version 1 to 65x65 at version 12,
            // as the descriptions show. Each has a capacity case in
            // FillBarcodeQRCodeInformationCapacity.
            comboBoxBCFieldBCQRFormat.ItemsSource = comboContentBarcodeQRCodeSize;

            // ComboBox Barcode Aztec size (BCFieldQRAztecCombo)
            comboContentBarcodeAztecSize = new ObservableCollection<BarcodeAztecSize>()
            {
                new BarcodeAztecSize() {Value = DataType.BarcodeAztecSizeEnum.Auto, Description = "Auto"},
                new BarcodeAztecSize() {Value = DataType.BarcodeAztecSizeEnum.C15x15c, Description = "C15 x 15 (Compact)"},
                new BarcodeAztecSize() {Value = DataType.BarcodeAztecSizeEnum.C19x19c, Description = "C19 x 19 (Compact)"},
                new BarcodeAztecSize() {Value = DataType.BarcodeAztecSizeEnum.C23x23c, Description = "C23 x 23 (Compact)"},
                new BarcodeAztecSize() {Value = DataType.BarcodeAztecSizeEnum.C27x27c, Description = "C27 x 27 (Compact)"},
                new BarcodeAztecSize() {Value = DataType.BarcodeAztecSizeEnum.C19x19, Description = "C19 x 19"},
                new BarcodeAztecSize() {Value = DataType.BarcodeAztecSizeEnum.C23x23, Description = "C23 x 23"},
                new BarcodeAztecSize() {Value = DataType.BarcodeAztecSizeEnum.C27x27, Description = "C27 x 27"},
                new BarcodeAztecSize() {Value = DataType.BarcodeAztecSizeEnum.C31x31, Description = "C31 x 31"},
                new BarcodeAztecSize() {Value = DataType.BarcodeAztecSizeEnum.C37x37, Description = "C37 x 37"},
                new BarcodeAztecSize() {Value = DataType.BarcodeAztecSizeEnum.C41x41, Description = "C41 x 41"},
                new BarcodeAztecSize() {Value = DataType.BarcodeAztecSizeEnum.C45x45, Description = "C45 x 45"},
                new BarcodeAztecSize() {Value = DataType.BarcodeAztecSizeEnum.C49x49, Description = "C49 x 49"},
                new BarcodeAztecSize() {Value = DataType.BarcodeAztecSizeEnum.C53x53, Description = "C53 x 53"},
                new BarcodeAztecSize() {Value = DataType.BarcodeAztecSizeEnum.C57x57, Description = "C57 x 57"},
                new BarcodeAztecSize() {Value = DataType.BarcodeAztecSizeEnum.C61x61, Description = "C61 x 61"}
            };
            // The Aztec sizes have no capacity table and no SelectionChanged hook, so choosing one
            // changes no other control.
            comboBoxBCFieldBCAZFormat.ItemsSource = comboContentBarcodeAztecSize;

            // ComboBox Barcode Magnification (BCFieldMagnificationCombo)
            comboContentBarcodeMagnification = new ObservableCollection<BarcodeMagnification>()
            {
                new BarcodeMagnification() {Value = DataType.BarcodeMagnificationEnum.multipliedBy1, Description = "multiplied by 1"},
                new BarcodeMagnification() {Value = DataType.BarcodeMagnificationEnum.multipliedBy2, Description = "multiplied by 2"},
                new BarcodeMagnification() {Value = DataType.BarcodeMagnificationEnum.multipliedBy3, Description = "multiplied by 3"},
                new BarcodeMagnification() {Value = DataType.BarcodeMagnificationEnum.multipliedBy4, Description = "multiplied by 4"},
                new BarcodeMagnification() {Value = DataType.BarcodeMagnificationEnum.multipliedBy5, Description = "multiplied by 5"},
                new BarcodeMagnification() {Value = DataType.BarcodeMagnificationEnum.multipliedBy6, Description = "multiplied by 6"},
                new BarcodeMagnification() {Value = DataType.BarcodeMagnificationEnum.multipliedBy7, Description = "multiplied by 7"},
                new BarcodeMagnification() {Value = DataType.BarcodeMagnificationEnum.multipliedBy8, Description = "multiplied by 8"},
                new BarcodeMagnification() {Value = DataType.BarcodeMagnificationEnum.multipliedBy9, Description = "multiplied by 9"}
            };
            comboBoxBCFieldBC1DMagnification.ItemsSource = comboContentBarcodeMagnification;

            // ComboBox Barcode BC fields bars ratio (BCFieldVerticalBarsRatioCombo)
            comboContentBarcodeBarsRatio = new ObservableCollection<BarcodeBarsRatio>()
            {
                new BarcodeBarsRatio() {Value = DataType.BarcodeBarsRatioEnum.r2to1, Description = "2 : 1"},
                new BarcodeBarsRatio() {Value = DataType.BarcodeBarsRatioEnum.r3to1, Description = "3 : 1"},
                new BarcodeBarsRatio() {Value = DataType.BarcodeBarsRatioEnum.r5to2, Description = "5 : 2"}
            };
            comboBoxBCFieldBC1DbarsRatio.ItemsSource = comboContentBarcodeBarsRatio;

            // ComboBox Barcode Datamatrix Error Correction (BCFieldDMErrorCorrCombo)
            comboContentBarcodeDataMatrixErrorCorrection = new ObservableCollection<BarcodeDataMatrixErrorCorrection>()
            {
                new BarcodeDataMatrixErrorCorrection() {Value = DataType.BarcodeDatamatrixErrorCorrectionEnum.Auto, Description = "Auto"}
            };
            comboBoxBCFieldBCDMerror.ItemsSource = comboContentBarcodeDataMatrixErrorCorrection;

            // ComboBox Barcode QR Code Error Correction (BCFieldQRErrorCorrCombo)
            comboContentBarcodeQRCodeErrorCorrection = new ObservableCollection<BarcodeQRCodeErrorCorrection>()
            {
                new BarcodeQRCodeErrorCorrection() {Value = DataType.BarcodeQRCodeErrorCorrectionEnum.Auto, Description = "Auto"},
                new BarcodeQRCodeErrorCorrection() {Value = DataType.BarcodeQRCodeErrorCorrectionEnum.L20percent, Description = "20% (L)"},
                new BarcodeQRCodeErrorCorrection() {Value = DataType.BarcodeQRCodeErrorCorrectionEnum.M37percent, Description = "37% (M)"},
                new BarcodeQRCodeErrorCorrection() {Value = DataType.BarcodeQRCodeErrorCorrectionEnum.Q55percent, Description = "55% (Q)"},
                new BarcodeQRCodeErrorCorrection() {Value = DataType.BarcodeQRCodeErrorCorrectionEnum.H65percent, Description = "65% (H)"}
            };
            comboBoxBCFieldBCQRerror.ItemsSource = comboContentBarcodeQRCodeErrorCorrection;

            // ComboBox Barcode PDF417 codeword (BCFieldPDF417ErrorCombo)
            comboContentBarcodePDF417ErrorCorrection = new ObservableCollection<BarcodePDF417ErrorCorrection>()
            {
                new BarcodePDF417ErrorCorrection() {Value = DataType.BarcodePDF417ErrorCorrectionEnum.Auto, Description = "Auto"},
                new BarcodePDF417ErrorCorrection() {Value = DataType.BarcodePDF417ErrorCorrectionEnum.val4, Description = "4"},
                new BarcodePDF417ErrorCorrection() {Value = DataType.BarcodePDF417ErrorCorrectionEnum.val8, Description = "8"},
                new BarcodePDF417ErrorCorrection() {Value = DataType.BarcodePDF417ErrorCorrectionEnum.val16, Description = "16"},
                new BarcodePDF417ErrorCorrection() {Value = DataType.BarcodePDF417ErrorCorrectionEnum.val32, Description = "32"},
                new BarcodePDF417ErrorCorrection() {Value = DataType.BarcodePDF417ErrorCorrectionEnum.val64, Description = "64"},
                new BarcodePDF417ErrorCorrection() {Value = DataType.BarcodePDF417ErrorCorrectionEnum.val128, Description = "128"},
                new BarcodePDF417ErrorCorrection() {Value = DataType.BarcodePDF417ErrorCorrectionEnum.val256, Description = "256"},
                new BarcodePDF417ErrorCorrection() {Value = DataType.BarcodePDF417ErrorCorrectionEnum.val512, Description = "512"}
            };
            // The PDF417 choices are Auto plus the powers of two from 4 to 512.
            comboBoxBCFieldBCPDF417error.ItemsSource = comboContentBarcodePDF417ErrorCorrection;

            // ComboBox Barcode Aztec Error Correction
            comboContentBarcodeAztecErrorCorrection = new ObservableCollection<BarcodeAztecErrorCorrection>()
            {
                new BarcodeAztecErrorCorrection() {Value = DataType.BarcodeAztecErrorCorrectionEnum.Auto, Description = "Auto"},
                new BarcodeAztecErrorCorrection() {Value = DataType.BarcodeAztecErrorCorrectionEnum.val10percent, Description = "10%"},
                new BarcodeAztecErrorCorrection() {Value = DataType.BarcodeAztecErrorCorrectionEnum.val23percent, Description = "23%"},
                new BarcodeAztecErrorCorrection() {Value = DataType.BarcodeAztecErrorCorrectionEnum.val36percent, Description = "36%"},
                new BarcodeAztecErrorCorrection() {Value = DataType.BarcodeAztecErrorCorrectionEnum.val50percent, Description = "50%"}
            };
            comboBoxBCFieldBCAZerror.ItemsSource = comboContentBarcodeAztecErrorCorrection;

            // ComboBox Barcode BCFieldPointSize
            comboContentBarcodePointSize = new ObservableCollection<BarcodePointSize>()
            {
                new BarcodePointSize() {Value = DataType.BarcodePointSizeEnum.mm025, Description = "0.25 mm"},
                new BarcodePointSize() {Value = DataType.BarcodePointSizeEnum.mm050, Description = "0.50 mm"},
                new BarcodePointSize() {Value = DataType.BarcodePointSizeEnum.mm075, Description = "0.75 mm"},
                new BarcodePointSize() {Value = DataType.BarcodePointSizeEnum.mm100, Description = "1.00 mm"},
                new BarcodePointSize() {Value = DataType.BarcodePointSizeEnum.mm125, Description = "1.25 mm"},
                new BarcodePointSize() {Value = DataType.BarcodePointSizeEnum.mm150, Description = "1.50 mm"},
                new BarcodePointSize() {Value = DataType.BarcodePointSizeEnum.mm175, Description = "1.75 mm"},
                new BarcodePointSize() {Value = DataType.BarcodePointSizeEnum.mm200, Description = "2.00 mm"}
            };
            // Eight steps of 0.25 mm, from 0.25 to 2.00 mm. The row holding this combo is shown
            // only for the two-dimensional types by SetBarcodePropertiesVisibility.
            comboBoxBCFieldBCPointSize.ItemsSource = comboContentBarcodePointSize;
            
            // actions specific for active combos
            comboBoxBCFieldBCType.SelectionChanged += comboBoxBCFieldBCType_SelectionChanged;
            // These hooks, together with the type-combo hook above, are attached after every
            // ItemsSource assignment. They make the type combo switch the size rows and the two
            // size combos rewrite their capacity boxes.
            comboBoxBCFieldBCDMFormat.SelectionChanged += comboBoxBCFieldBCDMFormat_SelectionChanged;
            comboBoxBCFieldBCQRFormat.SelectionChanged += comboBoxBCFieldBCQRFormat_SelectionChanged;

        }
        #endregion

        #region init events
        /// <summary>
        /// init data values for all comboboxes
        /// </summary>
        private void InitAll()
        {
            InitLayoutproperties();
            InitTextFieldPropertiesDataValues();
            InitLogoFieldPropertiesDataValues();
            InitBarcodeFieldPropertiesDataValues();
        }
        #endregion
        #region combo box event handlers specific
        /// <summary>
        /// Runs on every selection change of the QR size combo, including changes made from code,
        /// so the capacity box follows whatever value the combo ends up showing.
        /// </summary>
        private void comboBoxBCFieldBCQRFormat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            FillBarcodeQRCodeInformationCapacity();
        }

        private void comboBoxBCFieldBCDMFormat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            FillBarcodeDatamatrixInformationCapacity();
        }

        /// <summary>
        /// Switches the visible height, width and point-size rows to the ones that apply to the
        /// newly chosen barcode type.
        /// </summary>
        private void comboBoxBCFieldBCType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SetBarcodePropertiesVisibility();
        }
        #endregion

        #region Fill information capacity control
        /// <summary>
        /// Writes the capacity text for the chosen QR size into textBoxValueBCQRic. Each fixed size
        /// maps to a literal "from X to Y" string; for example, 25x25 (Version 2) writes "from 14
        /// to 32". The strings are fixed and not computed. With nothing selected, the box keeps its
        /// previous text.
        /// </summary>
        private void FillBarcodeQRCodeInformationCapacity()
        {
            if (comboBoxBCFieldBCQRFormat.SelectedValue != null)
            {
                // SelectedValue is boxed DataType.BarcodeQRCodeSizeEnum because SelectedValuePath
                // is "Value", so the unboxing cast succeeds for any item from
                // comboContentBarcodeQRCodeSize.
                switch ((DataType.BarcodeQRCodeSizeEnum)comboBoxBCFieldBCQRFormat.SelectedValue)
                {
                    // For Auto the box is emptied, so no text from the previously chosen size
                    // remains.
                    case DataType.BarcodeQRCodeSizeEnum.Auto: textBoxValueBCQRic.Text = ""; break;
                    case DataType.BarcodeQRCodeSizeEnum.QR21x21: textBoxValueBCQRic.Text = "from 7 to 17"; break;
                    case DataType.BarcodeQRCodeSizeEnum.QR25x25: textBoxValueBCQRic.Text = "from 14 to 32"; break;
                    case DataType.BarcodeQRCodeSizeEnum.QR29x29: textBoxValueBCQRic.Text = "from 24 to 53"; break;
                    case DataType.BarcodeQRCodeSizeEnum.QR33x33: textBoxValueBCQRic.Text = "from 34 to 78"; break;
                    case DataType.BarcodeQRCodeSizeEnum.QR37x37: textBoxValueBCQRic.Text = "from 44 to 106"; break;
                    case DataType.BarcodeQRCodeSizeEnum.QR41x41: textBoxValueBCQRic.Text = "from 58 to 134"; break;
                    case DataType.BarcodeQRCodeSizeEnum.QR45x45: textBoxValueBCQRic.Text = "from 64 to 154"; break;
                    case DataType.BarcodeQRCodeSizeEnum.QR49x49: textBoxValueBCQRic.Text = "from 84 to 192"; break;
                    case DataType.BarcodeQRCodeSizeEnum.QR53x53: textBoxValueBCQRic.Text = "from 98 to 230"; break;
                    case DataType.BarcodeQRCodeSizeEnum.QR57x57: textBoxValueBCQRic.Text = "from 119 to 271"; break;
                    case DataType.BarcodeQRCodeSizeEnum.QR61x61: textBoxValueBCQRic.Text = "from 137 to 321"; break;
                    case DataType.BarcodeQRCodeSizeEnum.QR65x65: textBoxValueBCQRic.Text = "from 155 to 367"; break;

                }
            }
        }

        /// <summary>
        /// Same pattern as the QR method, but for textBoxValueBCDMic, with one number per size:
        /// 16x16 writes "12" and 64x64 writes "280", while Auto empties the box. The cast unboxes
        /// the selected entry's Value. It only works while every combo entry carries a
        /// BarcodeDatamatrixSizeEnum; any other boxed type would throw InvalidCastException.
        /// </summary>
        private void FillBarcodeDatamatrixInformationCapacity()
        {
            if (comboBoxBCFieldBCDMFormat.SelectedValue != null)
            {
                switch ((DataType.BarcodeDatamatrixSizeEnum)comboBoxBCFieldBCDMFormat.SelectedValue)
                {
                    case DataType.BarcodeDatamatrixSizeEnum.Auto: textBoxValueBCDMic.Text = ""; break;
                    case DataType.BarcodeDatamatrixSizeEnum.DM10x10: textBoxValueBCDMic.Text = "3"; break;
                    case DataType.BarcodeDatamatrixSizeEnum.DM12x12: textBoxValueBCDMic.Text = "5"; break;
                    case DataType.BarcodeDatamatrixSizeEnum.DM14x14: textBoxValueBCDMic.Text = "8"; break;
                    case DataType.BarcodeDatamatrixSizeEnum.DM16x16: textBoxValueBCDMic.Text = "12"; break;
                    case DataType.BarcodeDatamatrixSizeEnum.DM18x18: textBoxValueBCDMic.Text = "18"; break;
                    case DataType.BarcodeDatamatrixSizeEnum.DM20x20: textBoxValueBCDMic.Text = "22"; break;
                    case DataType.BarcodeDatamatrixSizeEnum.DM22x22: textBoxValueBCDMic.Text = "30"; break;
                    case DataType.BarcodeDatamatrixSizeEnum.DM24x24: textBoxValueBCDMic.Text = "36"; break;
                    case DataType.BarcodeDatamatrixSizeEnum.DM26x26: textBoxValueBCDMic.Text = "44"; break;
                    case DataType.BarcodeDatamatrixSizeEnum.DM32x32: textBoxValueBCDMic.Text = "62"; break;
                    case DataType.BarcodeDatamatrixSizeEnum.DM36x36: textBoxValueBCDMic.Text = "86"; break;
                    case DataType.BarcodeDatamatrixSizeEnum.DM40x40: textBoxValueBCDMic.Text = "114"; break;
                    case DataType.BarcodeDatamatrixSizeEnum.DM44x44: textBoxValueBCDMic.Text = "144"; break;
                    case DataType.BarcodeDatamatrixSizeEnum.DM48x48: textBoxValueBCDMic.Text = "174"; break;
                    case DataType.BarcodeDatamatrixSizeEnum.DM52x52: textBoxValueBCDMic.Text = "204"; break;
                    case DataType.BarcodeDatamatrixSizeEnum.DM64x64: textBoxValueBCDMic.Text = "280"; break;

                }
            }
        }

        /// <summary>
        /// Shows only the rows that fit the selected barcode type. All ten rows are first set to
        /// Hidden so nothing from the previous type stays visible, and then the switch makes its
        /// chosen rows Visible. Hidden, unlike Collapsed, keeps the rows' layout space. With no
        /// selection the method does nothing, and the rows keep their previous state.
        /// </summary>
        private void SetBarcodePropertiesVisibility()
        {
            if (comboBoxBCFieldBCType.SelectedValue != null)
            {
                // first, make all invisible
                BarcodeHeight1D_PDF.Visibility = System.Windows.Visibility.Hidden;
                BarcodeHeightDatamatrix.Visibility = System.Windows.Visibility.Hidden;
                BarcodeHeightQRCode.Visibility = System.Windows.Visibility.Hidden;
                BarcodeHeightAztec.Visibility = System.Windows.Visibility.Hidden;
                BarcodeWidth1D.Visibility = System.Windows.Visibility.Hidden;
                BarcodeWidthDatamatrix.Visibility = System.Windows.Visibility.Hidden;
                BarcodeWidthQRCode.Visibility = System.Windows.Visibility.Hidden;
                BarcodeWidthPDF.Visibility = System.Windows.Visibility.Hidden;
                BarcodeWidthAztec.Visibility = System.Windows.Visibility.Hidden;
                BarcodePointSize.Visibility = System.Windows.Visibility.Hidden;


                // The one-dimensional types (both Interleaved 2 of 5 variants, both Code 39
                // variants and Code 128) show the shared height row and the 1D width row.
                // DataMatrix, QR and Aztec each show their own height and width rows plus point
                // size. A type with no case leaves every row hidden.
                switch ((DataType.BarcodeTypeEnum)comboBoxBCFieldBCType.SelectedValue)
                {
                    case DataType.BarcodeTypeEnum.CodeInterleaved2of5IncludingCheckDigit:
                        BarcodeHeight1D_PDF.Visibility = System.Windows.Visibility.Visible;
                        BarcodeWidth1D.Visibility = System.Windows.Visibility.Visible;
                        break;
                    case DataType.BarcodeTypeEnum.CodeInterleaved2of5:
                        BarcodeHeight1D_PDF.Visibility = System.Windows.Visibility.Visible;
                        BarcodeWidth1D.Visibility = System.Windows.Visibility.Visible;
                        break;
                    case DataType.BarcodeTypeEnum.Code39:
                        BarcodeHeight1D_PDF.Visibility = System.Windows.Visibility.Visible;
                        BarcodeWidth1D.Visibility = System.Windows.Visibility.Visible;
                        break;
                    case DataType.BarcodeTypeEnum.DataMatrix2D:
                        BarcodeHeightDatamatrix.Visibility = System.Windows.Visibility.Visible;
                        BarcodeWidthDatamatrix.Visibility = System.Windows.Visibility.Visible;
                        BarcodePointSize.Visibility = System.Windows.Visibility.Visible;
                        break;
                    case DataType.BarcodeTypeEnum.QRcode2D:
                        BarcodeHeightQRCode.Visibility = System.Windows.Visibility.Visible;
                        BarcodeWidthQRCode.Visibility = System.Windows.Visibility.Visible;
                        BarcodePointSize.Visibility = System.Windows.Visibility.Visible;
                        break;
                    // PDF417 is the only two-dimensional type that reuses BarcodeHeight1D_PDF
                    // instead of a height row of its own; it has its own width row and also shows
                    // point size.
                    case DataType.BarcodeTypeEnum.PDF4172D:
                        BarcodeHeight1D_PDF.Visibility = System.Windows.Visibility.Visible;
                        BarcodeWidthPDF.Visibility = System.Windows.Visibility.Visible;
                        BarcodePointSize.Visibility = System.Windows.Visibility.Visible;
                        break;
                    case DataType.BarcodeTypeEnum.Code128IncludingCheckDigit:
                        BarcodeHeight1D_PDF.Visibility = System.Windows.Visibility.Visible;
                        BarcodeWidth1D.Visibility = System.Windows.Visibility.Visible;
                        break;
                    case DataType.BarcodeTypeEnum.Code39IncludingCheckDigit:
                        BarcodeHeight1D_PDF.Visibility = System.Windows.Visibility.Visible;
                        BarcodeWidth1D.Visibility = System.Windows.Visibility.Visible;
                        break;
                    case DataType.BarcodeTypeEnum.Aztec2D:
                        BarcodeHeightAztec.Visibility = System.Windows.Visibility.Visible;
                        BarcodeWidthAztec.Visibility = System.Windows.Visibility.Visible;
                        BarcodePointSize.Visibility = System.Windows.Visibility.Visible;
                        break;
                }
            }
        }

        #endregion
        #region Check consistency methods

        /// <summary>
        /// Returns true only when the box holds an integer within the inclusive range minimumValue
        /// to maximumValue. Empty text, or text that int.TryParse rejects such as "12a" or a number
        /// beyond Int32, gives false. For example, with 1..255, "0" and "256" fail while "1" and
        /// "255" pass. TryParse's default style also accepts surrounding spaces and a leading sign,
        /// so " 7 " passes the range 1..255.
        /// </summary>
        private bool CheckFieldNumberConsistency(TextBox TextField, int minimumValue, int maximumValue)
        {
            if (TextField.Text.Length == 0) { return false; }
            int numValue;
            if (!int.TryParse(TextField.Text, out numValue)) { return false; }
            if (numValue < minimumValue || numValue > maximumValue) { return false; }
            return true;
        }

        /// <summary>
        /// Reports whether FieldNumber is used by more than one logo, text or barcode rectangle in
        /// the layout Grid. The element being edited is counted too when its FieldNumber already
        /// equals the value, so a single match is normal and only two or more matches return true.
        /// Example: two TextRectangles and one BarcodeRectangle all holding 5 give countDup 3, so
        /// the result is true. With no Model, or a Model whose parent is not a Grid, the method
        /// returns true, which the callers report as a duplicate.
        /// </summary>
        private bool CheckFieldNumberDuplicate(int FieldNumber)
        {
            bool rv = false;
            int countDup = 0;
            if (this.Model == null) { return true; }
            System.Windows.Controls.UIElementCollection control_children = null;

            // For a child element, its siblings are searched through the Parent Grid. An element
            // placed in any other container returns true without counting anything.
            if (!(this.Model is Grid))
            {
                if ((this.Model as FrameworkElement).Parent is Grid)
                {
                    control_children = ((this.Model as FrameworkElement).Parent as Grid).Children;
                }
                else { return true; }
            }
            else
            {
                control_children = (this.Model as Grid).Children;
            }

            foreach (var child in control_children)
            {
                // Only IXControl children are considered. Of those, only the three rectangle types
                // are counted, and each is tested separately because FieldNumber is read through
                // the concrete type.
                if (child is CustomControls.IXControl)
                {
                    if (child is LogoRectangle)
                    {
                        if (((LogoRectangle)child).FieldNumber == FieldNumber)
                        {
                            countDup++;
                        }
                    }
                    else if (child is TextRectangle)
                    {
                        if (((TextRectangle)child).FieldNumber == FieldNumber)
                        {
                            countDup++;
                        }
                    }
                    else if (child is BarcodeRectangle)
                    {
                        if (((BarcodeRectangle)child).FieldNumber == FieldNumber)
                        {
                            countDup++;
                        }
                    }
                }
            }
            if (countDup > 1) rv = true;
            return rv;
        }
        #endregion

        #region focus lost
        /// <summary>
        /// The field number must be within 1..255. The duplicate check runs only after the range
        /// check has passed, and that check has already parsed the text as an int, so
        /// Convert.ToInt32 cannot fail here. The handler only warns: the text stays in the box and
        /// focus moves on.
        /// </summary>
        private void textBoxValueTextFieldNumber_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!CheckFieldNumberConsistency((sender as TextBox), 1, 255))
            {
                MessageBox.Show("Invalid data: accepted values are 1..255", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            else
            {
                if (CheckFieldNumberDuplicate(Convert.ToInt32((sender as TextBox).Text)))
                {
                    MessageBox.Show("Invalid data: another element has the same Field Number value", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }

        /// <summary>
        /// The allowed vertical position depends on the unit label next to the box: 0..999 when it
        /// reads "dot", otherwise 0..990. The message reports the limits that were actually
        /// applied. The cast requires the label's Content to be a string or null.
        /// </summary>
        private void textBoxValueTextVertPos_LostFocus(object sender, RoutedEventArgs e)
        {
            int Min = 0;
            int Max = 990;
            if ((string)LabelTextFieldVertPosMeasureUnit.Content == "dot") { Max = 999; }
            if (!CheckFieldNumberConsistency((sender as TextBox), Min, Max))
            {
                MessageBox.Show(string.Format("Invalid data: accepted values are {0}..{1}", Min, Max), "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// The horizontal position may be 0..99, or 0..999 when the unit label reads "dot". For
        /// example, 150 is accepted in dots but rejected in the other unit.
        /// </summary>
        private void textBoxValueTextHorPos_LostFocus(object sender, RoutedEventArgs e)
        {
            int Min = 0;
            int Max = 99;
            if ((string)LabelTextFieldHorPosMeasureUnit.Content == "dot") { Max = 999; }
            if (!CheckFieldNumberConsistency((sender as TextBox), Min, Max))
            {
                MessageBox.Show(string.Format("Invalid data: accepted values are {0}..{1}", Min, Max), "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// The font index must be an integer from 1 to 99; an empty box also triggers the warning.
        /// </summary>
        private void textBoxValueTextFieldFontIndex_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!CheckFieldNumberConsistency((sender as TextBox), 1, 99))
            {
                MessageBox.Show("Invalid data: accepted values are 1..99", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// The text may be empty. Otherwise any "@" or "#" anywhere in it triggers the warning; for
        /// example, "A#1" is reported. The text itself is left as typed.
        /// </summary>
        private void textBoxValueText_LostFocus(object sender, RoutedEventArgs e)
        {
            string str = (sender as TextBox).Text;
            if (str != "")
            {
                if ((str.Contains(@"@")) || (str.Contains(@"#")))
                {
                    MessageBox.Show("Invalid data: the Text contains invalid characters", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }

        /// <summary>
        /// Same rule as the text field number: range first, then the Grid-wide duplicate check
        /// against the logo, text and barcode rectangles.
        /// </summary>
        private void textBoxValueLogoFieldNumber_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!CheckFieldNumberConsistency((sender as TextBox), 1, 255))
            {
                MessageBox.Show("Invalid data: accepted values are 1..255", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            else
            {
                if (CheckFieldNumberDuplicate(Convert.ToInt32((sender as TextBox).Text)))
                {
                    MessageBox.Show("Invalid data: another element has the same Field Number value", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }

        /// <summary>
        /// The logo vertical range ends at 999 whichever unit the label shows.
        /// </summary>
        private void textBoxValueLogoVertPos_LostFocus(object sender, RoutedEventArgs e)
        {
            int Min = 0;
            int Max = 999;
            if ((string)LabelLogoFieldVertPosMeasureUnit.Content == "dot") { Max = 999; }
            if (!CheckFieldNumberConsistency((sender as TextBox), Min, Max))
            {
                MessageBox.Show(string.Format("Invalid data: accepted values are {0}..{1}", Min, Max), "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// The logo horizontal position follows the same rule as the text field: 0..99, or 0..999
        /// when the unit label reads "dot".
        /// </summary>
        private void textBoxValueLogoHorPos_LostFocus(object sender, RoutedEventArgs e)
        {
            int Min = 0;
            int Max = 99;
            if ((string)LabelLogoFieldHorPosMeasureUnit.Content == "dot") { Max = 999; }
            if (!CheckFieldNumberConsistency((sender as TextBox), Min, Max))
            {
                MessageBox.Show(string.Format("Invalid data: accepted values are {0}..{1}", Min, Max), "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Unlike the other numeric boxes, an empty logo value is allowed without a warning. Only
        /// non-empty text must be an integer from 0 to 99, so 0 is accepted here even though field
        /// numbers start at 1.
        /// </summary>
        private void textBoxValueLogoValue_LostFocus(object sender, RoutedEventArgs e)
        {
            if ((sender as TextBox).Text != "")
            {
                if (!CheckFieldNumberConsistency((sender as TextBox), 0, 99))
                {
                    MessageBox.Show("Invalid data: accepted values are 0..99", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }

        /// <summary>
        /// The barcode field number must be within 1..255 and unique among the Grid's rectangles,
        /// checked the same way as for text and logo fields.
        /// </summary>
        private void textBoxValueBCFieldNumber_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!CheckFieldNumberConsistency((sender as TextBox), 1, 255))
            {
                MessageBox.Show("Invalid data: accepted values are 1..255", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            else
            {
                if (CheckFieldNumberDuplicate(Convert.ToInt32((sender as TextBox).Text)))
                {
                    MessageBox.Show("Invalid data: another element has the same Field Number value", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }

        /// <summary>
        /// The barcode vertical position allows 0..999 in either unit.
        /// </summary>
        private void textBoxValueBCVertPos_LostFocus(object sender, RoutedEventArgs e)
        {
            int Min = 0;
            int Max = 999;
            if ((string)LabelBCFieldVertPosMeasureUnit.Content == "dot") { Max = 999; }
            if (!CheckFieldNumberConsistency((sender as TextBox), Min, Max))
            {
                MessageBox.Show(string.Format("Invalid data: accepted values are {0}..{1}", Min, Max), "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// The barcode horizontal position allows 0..99, or 0..999 when the unit label reads "dot".
        /// </summary>
        private void textBoxValueBCHorPos_LostFocus(object sender, RoutedEventArgs e)
        {
            int Min = 0;
            int Max = 99;
            if ((string)LabelBCFieldHorPosMeasureUnit.Content == "dot") { Max = 999; }
            if (!CheckFieldNumberConsistency((sender as TextBox), Min, Max))
            {
                MessageBox.Show(string.Format("Invalid data: accepted values are {0}..{1}", Min, Max), "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// The barcode height accepts 1..99 regardless of the unit labels.
        /// </summary>
        private void textBoxValueBCHeight_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!CheckFieldNumberConsistency((sender as TextBox), 1, 99))
            {
                MessageBox.Show("Invalid data: accepted values are 1..99", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        #endregion
        #region items
        /// <summary>
        /// Forwards a pick in the item list to the chosen element. The row is skipped when it is
        /// the current model, which is the case right after setItemsInList moves SelectedIndex onto
        /// the model's own row, so displaying an element does not call back into it. A null
        /// selection, as at index -1, is not an IXControl and does nothing.
        /// </summary>
        private void listViewItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var selItem = this.listViewItems.SelectedItem as UIElement;
            if (selItem != model)
            {
                if (selItem is IXControl)
                {
                    (selItem as IXControl).SelectElementInViewItemsList();
                }
            }
        }

        /// <summary>
        /// Removes the highlighted element from listForItems, rebinds the list view so the
        /// non-notifying List is read again, and writes the list back to the Grid, which also makes
        /// the Grid the Model. With no row selected, nothing happens. A row can only be selected
        /// once listForItems has been bound, so the list is not null here.
        /// </summary>
        private void buttonItemsDelete_Click(object sender, RoutedEventArgs e)
        {
            bool somethingToUpdateScreen = false;
            if (this.listViewItems.SelectedItem != null)
            {
                this.listForItems.Remove(this.listViewItems.SelectedItem as System.Windows.FrameworkElement);
                somethingToUpdateScreen = true;
            }
            if (somethingToUpdateScreen)
            {
                // Setting the source to null first forces the view to re-read the same list
                // instance; assigning the same reference again would not count as a change and
                // would not refresh the rows.
                this.listViewItems.ItemsSource = null;
                this.listViewItems.ItemsSource = listForItems;
                buttonItemsApplyChanges(true);
            }
        }

        /// <summary>
        /// Applies the item list to the layout grid.
        /// </summary>
        /// <param name="resetSelection"></param>
        /// <returns>true if items were changed</returns>
        private bool buttonItemsApplyChanges(bool resetSelection = false)
        {
            // The Grid is located the same way as in setItemsInList: the Model itself if it is a
            // Grid, or its Parent if that is a Grid. Otherwise nothing changes and the method
            // returns false.
            bool changed = false;
            var obj = this.Model;
            Grid grid;
            if (obj == null) { grid = null; }
            else if (obj is Grid)
            {
                grid = obj as Grid;
            }
            else if ((obj as FrameworkElement).Parent is Grid)
            {
                grid = (obj as FrameworkElement).Parent as Grid;
            }
            else
            { grid = null; }
            if (grid != null)
            {
                bool somethingChanged = false;
                // The Grid holds all of its children while listForItems holds only the IXControl
                // ones, so any other child makes the counts differ and forces a rewrite that
                // leaves that child out. When the counts match, the lists are compared position by
                // position, so a reordering also counts as a change. Example: a Grid holding A, B
                // and C against a list of A and C gives counts 3 and 2, so the children are
                // rewritten.
                if (grid.Children.Count != this.listForItems.Count)
                {
                    somethingChanged = true;
                }
                else
                {
                    for (int i = 0; i < this.listForItems.Count; i++)
                    {
                        UIElement el = this.listForItems[i];
                        if (!el.Equals(grid.Children[i]))
                        {
                            somethingChanged = true;
                            break;
                        }
                    }
                }
                if (somethingChanged)
                {
                    // Every child is detached before the list is added back, because a WPF element
                    // can belong to only one panel and the items being added are the same objects
                    // that were just children.
                    while (grid.Children.Count > 0)
                    {
                        grid.Children.RemoveAt(0);
                    }
                    // Each item is cast to MyRectangle, so every entry in listForItems must be one
                    // or the cast throws. RestoreXYLine and then HideXYline are called on it
                    // before it goes back into the Grid, in list order.
                    foreach (var item in this.listForItems)
                    {
                        ((MyRectangle)item).RestoreXYLine();
                        ((MyRectangle)item).HideXYline();
                        grid.Children.Add(item);
                    }
                    // With resetSelection set, the Grid becomes the Model, which rebuilds
                    // listForItems from the new children and clears the list selection because the
                    // Grid is not among them. SetType(Grid) then hides all three property grids.
                    if (resetSelection)
                    {
                        this.Model = grid;
                        this.SetType(ControlPropertiesType.Grid);
                    }
                    changed = true;
                }
            }
            return changed;
        }

        /// <summary>
        /// Rebuilds listForItems from the Grid that holds obj and selects obj's row. Only IXControl
        /// children are listed, and idx counts only those, so the index matches the list view's
        /// rows. Example: children of a non-IXControl element, TextRectangle A and BarcodeRectangle
        /// B, with obj = B, give the list A, B and selectedIndex 1. When obj is the Grid itself, no
        /// child equals it, so selectedIndex stays -1 and the selection is cleared.
        /// </summary>
        private void setItemsInList(object obj)
        {
            System.Windows.Controls.UIElementCollection children = null;
            int selectedIndex = -1;
            int idx = 0;
            // A null obj unbinds the list view, but listForItems keeps the previous list. An
            // element whose parent is not a Grid falls through with children null and leaves both
            // unchanged.
            if (obj == null)
            {
                children = null;
                listViewItems.ItemsSource = null;
            }
            else if (obj is Grid)
            {
                children = (obj as Grid).Children;
            }
            else if ((obj as FrameworkElement).Parent is Grid)
            {
                children = ((obj as FrameworkElement).Parent as Grid).Children;
            }
            else
            {
                children = null;
            }
            if (children != null)
            {
                listForItems = new List<FrameworkElement>();
                foreach (var child in children)
                {
                    if (child is CustomControls.IXControl)
                    {
                        listForItems.Add(child as FrameworkElement);
                        if (child == obj)
                        {
                            selectedIndex = idx;
                        }
                        idx++;
                    }
                }
                // A new List instance is built on every call, so assigning it is always a real
                // change to ItemsSource and the view re-reads its rows.
                if (listViewItems.ItemsSource == null)
                {
                    listViewItems.ItemsSource = listForItems;
                }
                else if (listViewItems.Items.Count != listForItems.Count)
                {
                    listViewItems.ItemsSource = listForItems;
                }
                else
                {
                    listViewItems.ItemsSource = listForItems;
                }
                // The selection is set after the source so the index refers to the new rows.
                // Setting it raises listViewItems_SelectionChanged, which ignores the row holding
                // the model itself.
                listViewItems.SelectedIndex = selectedIndex;
            }
        }
        #endregion
    }
}
