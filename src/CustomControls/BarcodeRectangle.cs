/*
 * Places a barcode field on a layout grid as a rectangle filled with a barcode image, and keeps
 * each setting in its own small notify object so the shared properties panel can bind to it.
 * Selecting the field makes it the panel's model and rebinds the panel controls to its objects.
 * The panel's position text boxes feed values back through TextChanged handlers that act only
 * while this field is the selected one. Positions are in layout units with the vertical axis
 * counted up from the bottom, and ReDrawElementObject turns them, with alignment and rotation,
 * into the Margin and LayoutTransform. A drag runs from MDown through MMove to whichever of MUp,
 * MParentUp or MLeave fires first, and two guide lines on the canvas mark the anchor point.
 */
namespace PP54LayoutEditor.CustomControls
{
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System;
    using System.Windows.Input;
    using System.Windows;
    using System.Windows.Shapes;
    using System.ComponentModel;
    using System.Reflection;
    using PP54LayoutEditor.DataValues;
    using PP54LayoutEditor.DataType;

    /// <summary>
    /// Implements IXControl so that MDown, SelectThisDeselectOthers and
    /// SelectElementInViewItemsList can deselect it along with the other IXControl items in the
    /// grid. It raises PropertyChanged for its own grid placement, rotation and visibility
    /// properties.
    /// </summary>
    public class BarcodeRectangle : MyRectangle, IXControl
    {
        /// <summary>
        /// True from a left press in MDown until MUp, MParentUp, MLeave or Deselect ends the drag.
        /// While it is set, a second press cannot restart the drag and the position text handlers
        /// do nothing.
        /// </summary>
        bool dragInProgress = false;
        /// <summary>
        /// Set only once MMove has actually moved the field after the click threshold. The release
        /// handlers pass it to SetAutoGridPosition to tell a drag from a click, then clear it.
        /// </summary>
        bool dragInProgressDone = false;
        /// <summary>
        /// Pointer position relative to the window root. It is taken at the press and then moved
        /// forward on each drag step, so MMove always works with the delta since the previous step.
        /// </summary>
        double GlobalMouseDownX, GlobalMouseDownY;
        /// <summary>
        /// The grid that holds the field. Its children are walked to deselect the other IXControl
        /// items, and it becomes the panel model again when this field is deleted.
        /// </summary>
        Grid parentGrid = null;
        /// <summary>
        /// The properties panel supplied by the caller. This field binds its controls, sets its
        /// Model and listens to its two position text boxes.
        /// </summary>
        ControlProperties ctrlProperties;
        /// <summary>
        /// Time of the last press. MMove compares against it so that motion in the first 100 ms
        /// counts as part of a click.
        /// </summary>
        DateTime mouseDownTime;
        /// <summary>
        /// Canvas found from the parent grid. Its MainGrid hosts the guide lines, and its MaxWidth
        /// and MaxHeight are the extents every margin and guide line is computed against.
        /// </summary>
        MyCanvas canvas;

        /// <summary>
        /// Guide lines in canvas.MainGrid marking the anchor point. XLine spans the full width at
        /// the vertical position, and YLine spans the full height at the horizontal position.
        /// </summary>
        Line YLine, XLine;
        /// <summary>
        /// Grid placement lives in WPF's attached Grid properties on this element. These wrappers
        /// add change notifications, which setting the attached properties directly does not raise.
        /// </summary>
        [Obfuscation(Feature = "preserve-name-binding")]
        public int Row { get { return Grid.GetRow(this); } set { Grid.SetRow(this, value); OnPropertyChanged("Row"); } }
        [Obfuscation(Feature = "preserve-name-binding")]
        public int Column { get { return Grid.GetColumn(this); } set { Grid.SetColumn(this, value); OnPropertyChanged("Column"); } }
        [Obfuscation(Feature = "preserve-name-binding")]
        public int RowSpan { get { return Grid.GetRowSpan(this); } set { Grid.SetRowSpan(this, value); OnPropertyChanged("RowSpan"); } }
        [Obfuscation(Feature = "preserve-name-binding")]
        public int ColumnSpan { get { return Grid.GetColumnSpan(this); } set { Grid.SetColumnSpan(this, value); OnPropertyChanged("ColumnSpan"); } }

        /// <summary>
        /// Angle in degrees as the field settings give it; it starts at 0. ReDrawElementObject maps
        /// 90 and 270 to the opposite WPF angles before applying it.
        /// </summary>
        int rotation = 0;
        [Obfuscation(Feature = "preserve-name-binding")]
        public int Rotation
        {
            get { return rotation; }
            set
            {
                // Only values strictly between -360 and 360 that differ from the current one are
                // taken. Anything else is dropped silently, with no redraw or notification.
                // UIRotation is notified too because it reads the same backing value.
                if (value > -360 && value < 360 && rotation != value)
                {
                    rotation = value;
                    ReDrawElementObject();
                    OnPropertyChanged("Rotation");
                    OnPropertyChanged("UIRotation");
                }
            }
        }

        /// <summary>
        /// Rotation entry point for UI bindings. After the redraw it forces a layout pass so the
        /// rotated size is current before SetAutoGridPosition recomputes the grid cell, passing
        /// false where the mouse handlers pass whether a drag took place.
        /// </summary>
        [Obfuscation(Feature = "preserve-name-binding")]
        public int UIRotation { get { return Rotation; } set { Rotation = value; this.UpdateLayout(); Positioning.SetAutoGridPosition(this, parentGrid, false); } }

        /// <summary>
        /// Display name built from FieldNumber; field number 3 gives "Barcode field 3".
        /// </summary>
        public string ElementName { get { return string.Format("Barcode field {0}", FieldNumber); } }

        public FieldTypeEnum FieldType { get { return FieldTypeEnum.Barcode; }  }

        /// <summary>
        /// Field values are stored as strings in the bound data objects. Convert.ToInt32, used by
        /// the other numeric values, returns 0 for null and throws FormatException for non-numeric
        /// text.
        /// </summary>
        public int FieldNumber
        {
            // The two-way binding writes raw keystrokes, so empty or non-numeric text reads as 0.
            get { int number; int.TryParse(BarcodeFieldNumberDataBind.FieldNumber, out number); return number; }
            set { BarcodeFieldNumberDataBind.FieldNumber = value.ToString(); }
        }

        /// <summary>
        /// Distance of the anchor above the bottom edge, in layout units, stored as text.
        /// ReDrawElementObject and SetXYline subtract it from MainGrid.MaxHeight to get a top
        /// coordinate. Before anything is assigned the text is null and reads as 0.
        /// </summary>
        public int VerticalPosition
        {
            get { return Convert.ToInt32(BarcodeFieldVerticalPosDataBind.FieldVerticalPos); }
            set { BarcodeFieldVerticalPosDataBind.FieldVerticalPos = value.ToString(); }
        }

        /// <summary>
        /// Distance of the anchor from the left edge, in layout units. Which point of the field is
        /// the anchor depends on FieldAlign and rotation, as worked out in ReDrawElementObject.
        /// </summary>
        public int HorizontalPosition
        {
            get { return Convert.ToInt32(BarcodeFieldHorizontalPosDataBind.FieldHorizontalPos); }
            set { BarcodeFieldHorizontalPosDataBind.FieldHorizontalPos = value.ToString(); }
        }

        /// <summary>
        /// The enum-valued settings from here on pass straight through to their notify objects, so
        /// the panel combo boxes bound to those objects and code using these properties see the
        /// same values.
        /// </summary>
        public BarcodeTypeEnum BarcodeType
        {
            get { return BarcodeTypeDataBind.BarcodeType; }
            set { BarcodeTypeDataBind.BarcodeType = value; }
        }

        public FieldAlignEnum FieldAlign
        {
            get { return BarcodeAlignDataBind.FieldAlign; }
            set { BarcodeAlignDataBind.FieldAlign = value; }
        }

        public FieldRotationEnum FieldRotation
        {
            get { return BarcodeRotationDataBind.FieldRotation; }
            set { BarcodeRotationDataBind.FieldRotation = value; }
        }

        /// <summary>
        /// Stored as text like the positions, and bound two-way to the height text box. This class
        /// does not use it to size the drawn rectangle.
        /// </summary>
        public int BarcodeHeight
        {
            get { return Convert.ToInt32(BarcodeHeightDataBind.BarcodeHeight); }
            set { BarcodeHeightDataBind.BarcodeHeight = value.ToString(); }
        }

        public BarcodeDatamatrixSizeEnum BarcodeDatamatrixSize
        {
            get { return BarcodeDatamatrixSizeDataBind.BarcodeDatamatrixSize; }
            set { BarcodeDatamatrixSizeDataBind.BarcodeDatamatrixSize = value; }
        }

        public BarcodeQRCodeSizeEnum BarcodeQRCodeSize
        {
            get { return BarcodeQRCodeSizeDataBind.BarcodeQRCodeSize; }
            set { BarcodeQRCodeSizeDataBind.BarcodeQRCodeSize = value; }
        }

        public BarcodeAztecSizeEnum BarcodeAztecSize
        {
            get { return BarcodeAztecSizeDataBind.BarcodeAztecSize; }
            set { BarcodeAztecSizeDataBind.BarcodeAztecSize = value; }
        }

        public BarcodeMagnificationEnum BarcodeMagnification
        {
            get { return BarcodeMagnificationDataBind.BarcodeMagnification; }
            set { BarcodeMagnificationDataBind.BarcodeMagnification = value; }
        }

        public BarcodeBarsRatioEnum BarcodeBarsRatio
        {
            get { return BarcodeBarsRatioDataBind.BarcodeBarsRatio; }
            set { BarcodeBarsRatioDataBind.BarcodeBarsRatio = value; }
        }

        public BarcodeDatamatrixErrorCorrectionEnum BarcodeDatamatrixErrorCorrection
        {
            get { return BarcodeDataMatrixErrorCorrectionDataBind.BarcodeDataMatrixErrorCorrection; }
            set { BarcodeDataMatrixErrorCorrectionDataBind.BarcodeDataMatrixErrorCorrection = value; }
        }

        public BarcodeQRCodeErrorCorrectionEnum BarcodeQRCodeErrorCorrection
        {
            get { return BarcodeQRCodeErrorCorrectionDataBind.BarcodeQRCodeErrorCorrection; }
            set { BarcodeQRCodeErrorCorrectionDataBind.BarcodeQRCodeErrorCorrection = value; }
        }

        public BarcodePDF417ErrorCorrectionEnum BarcodePDF417ErrorCorrection
        {
            get { return BarcodePDF417ErrorCorrectionDataBind.BarcodePDF417ErrorCorrection; }
            set { BarcodePDF417ErrorCorrectionDataBind.BarcodePDF417ErrorCorrection = value; }
        }

        public BarcodeAztecErrorCorrectionEnum BarcodeAztecErrorCorrection
        {
            get { return BarcodeAztecErrorCorrectionDataBind.BarcodeAztecErrorCorrection; }
            set { BarcodeAztecErrorCorrectionDataBind.BarcodeAztecErrorCorrection = value; }
        }

        public BarcodePointSizeEnum BarcodePointSize
        {
            get { return BarcodePointSizeDataBind.BarcodePointSize; }
            set { BarcodePointSizeDataBind.BarcodePointSize = value; }
        }

        /// <summary>
        /// Bound two-way to the value text box. The drawn rectangle keeps its fixed image whatever
        /// text this holds.
        /// </summary>
        public string BarcodeValue
        {
            get { return BarcodeValueDataBind.BarcodeValue; }
            set { BarcodeValueDataBind.BarcodeValue = value; }
        }

        [Obfuscation(Feature = "preserve-name-binding")]
        public bool AutoHeight { get { return false; } set { } }

        [Obfuscation(Feature = "preserve-name-binding")]
        public int Hidden
        {
            get { return this.Visibility == Visibility.Visible ? 0 : 1; }
            set
            {
                if (value < 0 || value > 1)
                    return;
                this.Visibility = value == 0 ? Visibility.Visible : Visibility.Collapsed;
                OnPropertyChanged("Hidden");
            }
        }

        /// <summary>
        /// One notify object per setting, created in the constructor and bound by property name in
        /// InitBarcodeFieldPropertiesBind. If an instance is replaced after Select, the panel stays
        /// bound to the old one until the next Select.
        /// </summary>
        public FieldNumberData BarcodeFieldNumberDataBind { get; set; }
        public FieldVerticalPosData BarcodeFieldVerticalPosDataBind { get; set; }
        public FieldHorizontalPosData BarcodeFieldHorizontalPosDataBind { get; set; }
        public BarcodeHeightData BarcodeHeightDataBind { get; set; }
        public BarcodeTypeData BarcodeTypeDataBind { get; set; }
        public FieldAlignData BarcodeAlignDataBind { get; set; }
        public FieldRotationData BarcodeRotationDataBind { get; set; }
        public BarcodeDatamatrixSizeData BarcodeDatamatrixSizeDataBind { get; set; }
        public BarcodeQRCodeSizeData BarcodeQRCodeSizeDataBind { get; set; }
        public BarcodeAztecSizeData BarcodeAztecSizeDataBind { get; set; }
        public BarcodeMagnificationData BarcodeMagnificationDataBind { get; set; }
        public BarcodeBarsRatioData BarcodeBarsRatioDataBind { get; set; }
        public BarcodeDatamatrixErrorCorrectionData BarcodeDataMatrixErrorCorrectionDataBind { get; set; }
        public BarcodeQRCodeErrorCorrectionData BarcodeQRCodeErrorCorrectionDataBind { get; set; }
        public BarcodePDF417ErrorCorrectionData BarcodePDF417ErrorCorrectionDataBind { get; set; }
        public BarcodeAztecErrorCorrectionData BarcodeAztecErrorCorrectionDataBind { get; set; }
        public BarcodePointSizeData BarcodePointSizeDataBind { get; set; }
        public BarcodeValueData BarcodeValueDataBind { get; set; }
        /// <summary>
        /// Measure-unit object handed in by the caller rather than created here. Both position unit
        /// labels bind to it, so a unit change on it shows on both.
        /// </summary>
        public LayoutMeasureUnitData LabelVertPositionMeasureUnitBind { get; set; }

        /// <summary>
        /// Replacing the panel here does not move the bindings or the TextChanged handlers the
        /// constructor attached; those stay on the original panel's controls.
        /// </summary>
        public ControlProperties CtrlProperties
        {
            get { return ctrlProperties; }
            set { ctrlProperties = value; }
        }

        /// <summary>
        /// Runs after the change handlers are attached, so setting FieldRotation and FieldAlign
        /// here goes through those handlers and can redraw the field. Positions are not set here,
        /// so both read 0 until the field is placed.
        /// </summary>
        private void SetDefaultFieldValues()
        {
            this.FieldNumber = 1;
            this.BarcodeType = BarcodeTypeEnum.CodeInterleaved2of5;
            this.FieldAlign = FieldAlignEnum.Left;
            this.FieldRotation = FieldRotationEnum.Normal;
            this.BarcodeHeight = 1;
            this.BarcodeDatamatrixSize = BarcodeDatamatrixSizeEnum.Auto;
            this.BarcodeQRCodeSize = BarcodeQRCodeSizeEnum.Auto;
            this.BarcodeAztecSize = BarcodeAztecSizeEnum.Auto;
            this.BarcodeMagnification = BarcodeMagnificationEnum.multipliedBy1;
            this.BarcodeBarsRatio = BarcodeBarsRatioEnum.r2to1;
            this.BarcodeDatamatrixErrorCorrection = BarcodeDatamatrixErrorCorrectionEnum.Auto;
            this.BarcodeQRCodeErrorCorrection = BarcodeQRCodeErrorCorrectionEnum.Auto;
            this.BarcodePDF417ErrorCorrection = BarcodePDF417ErrorCorrectionEnum.Auto;
            this.BarcodeAztecErrorCorrection = BarcodeAztecErrorCorrectionEnum.Auto;
            this.BarcodePointSize = BarcodePointSizeEnum.mm100;
        }

        /// <summary>
        /// Points every panel control at this field's notify objects. It runs from the constructor
        /// and again from Select, because the panel is shared and SetBinding on the same property
        /// replaces whichever field was bound before. Combo boxes bind SelectedValue and text boxes
        /// bind Text.
        /// </summary>
        private void InitBarcodeFieldPropertiesBind()
        {
            ctrlProperties.textBoxValueBCFieldNumber.SetBinding(TextBox.TextProperty,  new Binding("FieldNumber") { Source = BarcodeFieldNumberDataBind, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            ctrlProperties.comboBoxBCFieldBCType.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedValueProperty, new Binding("BarcodeType") { Source = BarcodeTypeDataBind, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            ctrlProperties.comboBoxBCFieldBCAlign.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedValueProperty, new Binding("FieldAlign") { Source = BarcodeAlignDataBind, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            ctrlProperties.comboBoxBCFieldBCRotation.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedValueProperty, new Binding("FieldRotation") { Source = BarcodeRotationDataBind, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            // The position boxes are one-way, so typed text does not write back through the
            // binding. It reaches the data through textBoxValueBCVertPos_TextChanged and
            // textBoxValueBCHorPos_TextChanged, which parse it and redraw.
            ctrlProperties.textBoxValueBCVertPos.SetBinding(TextBox.TextProperty, new Binding("FieldVerticalPos") { Source = BarcodeFieldVerticalPosDataBind, Mode = BindingMode.OneWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            ctrlProperties.textBoxValueBCHorPos.SetBinding(TextBox.TextProperty, new Binding("FieldHorizontalPos") { Source = BarcodeFieldHorizontalPosDataBind, Mode = BindingMode.OneWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            ctrlProperties.textBoxValueBCHeight.SetBinding(TextBox.TextProperty, new Binding("BarcodeHeight") { Source = BarcodeHeightDataBind, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            ctrlProperties.comboBoxBCFieldBCDMFormat.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedValueProperty, new Binding("BarcodeDatamatrixSize") { Source = BarcodeDatamatrixSizeDataBind, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            ctrlProperties.comboBoxBCFieldBCQRFormat.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedValueProperty, new Binding("BarcodeQRCodeSize") { Source = BarcodeQRCodeSizeDataBind, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            ctrlProperties.comboBoxBCFieldBCAZFormat.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedValueProperty, new Binding("BarcodeAztecSize") { Source = BarcodeAztecSizeDataBind, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            ctrlProperties.comboBoxBCFieldBC1DMagnification.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedValueProperty, new Binding("BarcodeMagnification") { Source = BarcodeMagnificationDataBind, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            ctrlProperties.comboBoxBCFieldBC1DbarsRatio.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedValueProperty, new Binding("BarcodeBarsRatio") { Source = BarcodeBarsRatioDataBind, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            ctrlProperties.comboBoxBCFieldBCDMerror.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedValueProperty, new Binding("BarcodeDataMatrixErrorCorrection") { Source = BarcodeDataMatrixErrorCorrectionDataBind, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            ctrlProperties.comboBoxBCFieldBCQRerror.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedValueProperty, new Binding("BarcodeQRCodeErrorCorrection") { Source = BarcodeQRCodeErrorCorrectionDataBind, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            ctrlProperties.comboBoxBCFieldBCPDF417error.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedValueProperty, new Binding("BarcodePDF417ErrorCorrection") { Source = BarcodePDF417ErrorCorrectionDataBind, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            ctrlProperties.comboBoxBCFieldBCAZerror.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedValueProperty, new Binding("BarcodeAztecErrorCorrection") { Source = BarcodeAztecErrorCorrectionDataBind, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            ctrlProperties.comboBoxBCFieldBCPointSize.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedValueProperty, new Binding("BarcodePointSize") { Source = BarcodePointSizeDataBind, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            ctrlProperties.textBoxValueBCValue.SetBinding(TextBox.TextProperty, new Binding("BarcodeValue") { Source = BarcodeValueDataBind, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            // Both unit labels use the same source object, so the vertical and horizontal
            // positions always show the same unit.
            ctrlProperties.LabelBCFieldVertPosMeasureUnit.SetBinding(ContentControl.ContentProperty, new Binding("LayoutMeasureUnit") { Source = LabelVertPositionMeasureUnitBind, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            ctrlProperties.LabelBCFieldHorPosMeasureUnit.SetBinding(ContentControl.ContentProperty, new Binding("LayoutMeasureUnit") { Source = LabelVertPositionMeasureUnitBind, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
        }
        /// <summary>
        /// Stores the grid and the panel before the canvas lookup, which needs the grid. The cast
        /// throws InvalidCastException if the object found is not a MyCanvas.
        /// </summary>
        public BarcodeRectangle(Grid grid, ref ControlProperties prop, LayoutMeasureUnitData measureUnit)
        {
            parentGrid = grid;
            ctrlProperties = prop;
            canvas = (MyCanvas)Positioning.GetParentCanvasFromGrid(ref parentGrid);

            // Both guide lines are added here once and kept for the field's life; HideXYline
            // collapses them instead of removing them.
            XLine = new Line();
            XLine.Stroke = Brushes.Black;
            XLine.StrokeThickness = 1;
            canvas.MainGrid.Children.Add(XLine);

            YLine = new Line();
            YLine.Stroke = Brushes.Black;
            YLine.StrokeThickness = 1;
            canvas.MainGrid.Children.Add(YLine);

            // Every notify object has to exist before the handlers below are attached and the
            // bindings are made, because both dereference them.
            BarcodeFieldNumberDataBind = new FieldNumberData();
            BarcodeTypeDataBind = new BarcodeTypeData();
            BarcodeAlignDataBind = new FieldAlignData();
            BarcodeRotationDataBind = new FieldRotationData();
            BarcodeFieldVerticalPosDataBind = new FieldVerticalPosData();
            BarcodeFieldHorizontalPosDataBind = new FieldHorizontalPosData();
            BarcodeHeightDataBind = new BarcodeHeightData();
            BarcodeDatamatrixSizeDataBind = new BarcodeDatamatrixSizeData();
            BarcodeQRCodeSizeDataBind = new BarcodeQRCodeSizeData();
            BarcodeAztecSizeDataBind = new BarcodeAztecSizeData();
            BarcodeMagnificationDataBind = new BarcodeMagnificationData();
            BarcodeBarsRatioDataBind = new BarcodeBarsRatioData();
            BarcodeDataMatrixErrorCorrectionDataBind = new BarcodeDatamatrixErrorCorrectionData();
            BarcodeQRCodeErrorCorrectionDataBind = new BarcodeQRCodeErrorCorrectionData();
            BarcodePDF417ErrorCorrectionDataBind = new BarcodePDF417ErrorCorrectionData();
            BarcodeAztecErrorCorrectionDataBind = new BarcodeAztecErrorCorrectionData();
            BarcodePointSizeDataBind = new BarcodePointSizeData();
            BarcodeValueDataBind = new BarcodeValueData();
            LabelVertPositionMeasureUnitBind = measureUnit;

            // Rotation and alignment changes redraw the field, and position changes move the guide
            // lines.
            BarcodeRotationDataBind.PropertyChanged += BarcodeRotationDataBind_PropertyChanged;
            BarcodeAlignDataBind.PropertyChanged += BarcodeAlignDataBind_PropertyChanged;
            BarcodeFieldVerticalPosDataBind.PropertyChanged += BarcodeFieldVerticalPosDataBind_PropertyChanged;
            BarcodeFieldHorizontalPosDataBind.PropertyChanged += BarcodeFieldHorizontalPosDataBind_PropertyChanged;

            InitBarcodeFieldPropertiesBind();

            Width = Positioning.DefaultWidth;
            Height = Positioning.DefaultHeight;
            Stretch = Stretch.Fill;
            Stroke = new SolidColorBrush(Colors.DarkGray);
            StrokeThickness = 3;
            StrokeDashArray = null;
            ImageBrush imageBrush = new ImageBrush();
            // The pack URI loads an image built into the application as a resource. The fill stays
            // this one image whatever the barcode type.
            imageBrush.ImageSource = new BitmapImage(new Uri(@"pack://application:,,,/Images/Barcode_Img_L.png"));
            Fill = imageBrush;
            VerticalAlignment = VerticalAlignment.Top;
            HorizontalAlignment = HorizontalAlignment.Left;
            // Defaults come after Width and Height are set, since a redraw triggered by FieldAlign
            // or FieldRotation reads both.
            SetDefaultFieldValues();
            // Passing true also hooks MouseDown and MouseUp on the field itself; the move, leave
            // and canvas-up handlers go on the canvas.
            SetMouseMovements(true);
            ContextMenuCreate();
            this.SizeChanged += BarcodeRectangle_SizeChanged;
            // Every field subscribes to the same panel text boxes, which is why both handlers
            // first check that this field is the selected one.
            ctrlProperties.textBoxValueBCHorPos.TextChanged += textBoxValueBCHorPos_TextChanged;
            ctrlProperties.textBoxValueBCVertPos.TextChanged += textBoxValueBCVertPos_TextChanged;
        }

        /// <summary>
        /// Keeps the guide lines on the anchor whenever the horizontal position changes, whether
        /// from typing, dragging or code.
        /// </summary>
        private void BarcodeFieldHorizontalPosDataBind_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            SetXYline();
        }

        /// <summary>
        /// Same as the horizontal handler, for changes to the vertical position.
        /// </summary>
        private void BarcodeFieldVerticalPosDataBind_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            SetXYline();
        }

        public bool en = true;

        /// <summary>
        /// Applies typed vertical positions only while this field is selected, the box has focus
        /// and no drag is running. Text the binding pushes for another field or during a drag is
        /// therefore ignored. Non-integer text, such as an empty box, leaves the position
        /// unchanged. Typing "120" over 100 stores 1, then 12, then 120, redrawing each time.
        /// </summary>
        private void textBoxValueBCVertPos_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.IsSelected())
            {
                string newValue = ctrlProperties.textBoxValueBCVertPos.Text;
                bool focus = ctrlProperties.textBoxValueBCVertPos.IsFocused;
                if (focus && !dragInProgress)
                {
                    int convertedNumber = -1;
                    if (int.TryParse(newValue, out convertedNumber))
                    {
                        if (this.VerticalPosition != convertedNumber)
                        {
                            this.VerticalPosition = convertedNumber;
                            this.ReDrawElementObject();
                        }
                    }
                }
                
            }
        }

        /// <summary>
        /// Same rules as the vertical handler, applied to the horizontal position.
        /// </summary>
        private void textBoxValueBCHorPos_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.IsSelected())
            {
                string newValue = ctrlProperties.textBoxValueBCHorPos.Text;
                bool focus = ctrlProperties.textBoxValueBCHorPos.IsFocused;
                if (focus && !dragInProgress)
                {
                    int convertedNumber = -1;
                    if (int.TryParse(newValue, out convertedNumber))
                    {
                        if (this.HorizontalPosition != convertedNumber)
                        {
                            this.HorizontalPosition = convertedNumber;
                            this.ReDrawElementObject();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Alignment decides which point of the field the two positions refer to, so the margins
        /// have to be recomputed.
        /// </summary>
        private void BarcodeAlignDataBind_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ReDrawElementObject();
        }

        /// <summary>
        /// Derives the stored positions from the current margin rather than the other way round. It
        /// adds the pointer offset since the last recorded press or move, plus the alignment
        /// offset, so the horizontal value names the aligned anchor. Center alignment, Width 200,
        /// Margin.Left 100 and no pointer offset give HorizontalPosition 200.
        /// </summary>
        private void SetCoordinatesPropsFromDrag()
        {
            Point mousePos = Mouse.GetPosition(null);
            double dx = mousePos.X - GlobalMouseDownX;
            double dy = mousePos.Y - GlobalMouseDownY;
            Thickness margs = this.Margin;

            double fieldAlignAdj = 0;
            switch (FieldAlign)
            {
                case FieldAlignEnum.Left:
                    fieldAlignAdj = 0;
                    break;
                case FieldAlignEnum.Center:
                    fieldAlignAdj = this.Width / 2;
                    break;
                case FieldAlignEnum.Right:
                    fieldAlignAdj = this.Width;
                    break;
            }
            dx += fieldAlignAdj;


            // Only Left and Top of this Thickness are read. The vertical value turns the top
            // margin back into a bottom-up distance using the main window's CanvasHeight:
            // CanvasHeight 500, top 360 and Height 40 give 100.
            Thickness newMargs = new Thickness(margs.Left + dx, margs.Top + dy, margs.Right - dx, margs.Bottom - dy);
            this.HorizontalPosition = (int)newMargs.Left;
            this.VerticalPosition = ((MainWindow)Application.Current.MainWindow).CanvasHeight - (int)newMargs.Top - (int)this.Height;
        }
        /// <summary>
        /// Sets the margin from a left and a top given in margin terms. The field's height is taken
        /// off the top, and the left is shifted back by the alignment offset. Right and Bottom move
        /// by the opposite amounts, so the span left for the field keeps its size. Right alignment,
        /// Width 120 and left 300 give Margin.Left 180.
        /// </summary>
        private void SetCoordinatesPropsFromTxt(int newmarginLeft, int newmarginTop)
        {

            newmarginTop -= (int)this.Height;

            double fieldAlignAdj = 0;
            switch (FieldAlign)
            {
                case FieldAlignEnum.Left:
                    fieldAlignAdj = 0;
                    break;
                case FieldAlignEnum.Center:
                    fieldAlignAdj = this.Width/2;
                    break;
                case FieldAlignEnum.Right:
                    fieldAlignAdj = this.Width;
                    break;
            }

            Thickness margs = this.Margin;
            double dx = newmarginLeft - margs.Left;
            double dy = newmarginTop - margs.Top;

            Thickness newMargs = new Thickness(newmarginLeft - fieldAlignAdj, newmarginTop, margs.Right - dx + fieldAlignAdj, margs.Bottom - dy);
            this.Margin = newMargs;
            this.UpdateLayout();
        }

        /// <summary>
        /// Re-anchors only horizontally for the given alignment, keeping Top and Bottom. Right
        /// changes by the opposite of the Left change, so the span stays constant. The int casts
        /// drop half units, so Center with Width 75 offsets by 37. Right alignment with
        /// HorizontalPosition 300 and Width 120 puts Margin.Left at 180.
        /// </summary>
        private void SetCoordinatesPropsFromTxt(FieldAlignEnum fieldAlign)
        {
            Thickness margs = this.Margin;
            double newmarginLeft = 0;
            switch (fieldAlign)
            {
                case FieldAlignEnum.Left:
                    newmarginLeft = HorizontalPosition;
                    break;
                case FieldAlignEnum.Center:
                    newmarginLeft = (HorizontalPosition - (int)(this.Width / 2));
                    break;
                case FieldAlignEnum.Right:
                    newmarginLeft = (HorizontalPosition - (int)(this.Width));
                    break;
            }

            double dx = newmarginLeft - margs.Left;

            Thickness newMargs = new Thickness(newmarginLeft, margs.Top, margs.Right - dx, margs.Bottom);
            this.Margin = newMargs;
            this.UpdateLayout();
        }

        /// <summary>
        /// The enum's integer value is used as the angle. Rotation ignores it if it is unchanged or
        /// outside -359 to 359.
        /// </summary>
        private void BarcodeRotationDataBind_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Rotation = (int)BarcodeRotationDataBind.FieldRotation;
        }

        private void BarcodeRectangle_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }

        /// <summary>
        /// Move, leave and up are hooked on the canvas so a drag keeps following the pointer after
        /// it leaves the field's own bounds.
        /// </summary>
        private void SetMouseMovements(bool useDownUpEventHandler)
        {
            if (useDownUpEventHandler)
            {
                this.MouseDown += MDown;
                this.MouseUp += MUp;
            }
            if (canvas != null)
            {
                canvas.MouseMove += MMove;
                canvas.MouseLeave += MLeave;
                canvas.MouseUp += MParentUp;
            }

            this.MouseEnter += MEnter;
        }

        private void BClick(object sender, EventArgs e) { }
        private void DBClick(object sender, EventArgs e) { }

        /// <summary>
        /// Starts a possible drag on a left press. Every IXControl in the grid is deselected first,
        /// this field included, so this one is re-adorned and reselected afterwards. Its own
        /// Deselect leaves the drag alone because dragInProgress is still false at that point.
        /// </summary>
        private void MDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left && !dragInProgress)
            {
                this.Focus();
                GlobalMouseDownX = e.GetPosition(null).X;
                GlobalMouseDownY = e.GetPosition(null).Y;
                foreach (UIElement item in parentGrid.Children)
                {
                    if (item is IXControl)
                    {
                        (item as IXControl).Deselect();
                    }
                }
                this.addAdorner();
                mouseDownTime = DateTime.Now;
                dragInProgress = true;
                Select();
            }
        }

        /// <summary>
        /// Ends a drag when the left button is released over the field. MParentUp does the same for
        /// a release anywhere on the canvas, and whichever runs first clears dragInProgress so the
        /// other does nothing.
        /// </summary>
        private void MUp(object sender, MouseButtonEventArgs e)
        {
            if (dragInProgress && e.ChangedButton == MouseButton.Left && e.LeftButton == MouseButtonState.Released)
            {
                bool dragged = dragInProgressDone;
                dragInProgress = false;
                dragInProgressDone = false;
                // The dragged flag was read before being cleared, so SetAutoGridPosition still
                // learns whether the field actually moved.
                Positioning.SetAutoGridPosition(this, parentGrid, dragged);
                if (!this.isAdorned())
                    addAdorner();
            }
        }
        /// <summary>
        /// Canvas-level counterpart of MUp, with identical steps.
        /// </summary>
        private void MParentUp(object sender, MouseButtonEventArgs e)
        {
            if (dragInProgress && e.ChangedButton == MouseButton.Left && e.LeftButton == MouseButtonState.Released)
            {
                bool dragged = dragInProgressDone;
                dragInProgress = false;
                dragInProgressDone = false;
                Positioning.SetAutoGridPosition(this, parentGrid, dragged);
                if (!this.isAdorned())
                    addAdorner();
            }
        }

        /// <summary>
        /// Applies the pointer delta to the stored positions and redraws from them. Screen Y grows
        /// downward while VerticalPosition counts up from the bottom, hence the subtraction. A move
        /// from (200, 300) to (215, 290) adds 15 horizontally and 10 vertically. Moves in the first
        /// 100 ms do not advance the recorded position, so the first accepted step includes them.
        /// </summary>
        private void MMove(object sender, MouseEventArgs e)
        {
            if (dragInProgress)
            {
                double milliseconds = DateTime.Now.Subtract(mouseDownTime).TotalMilliseconds;
                if (milliseconds < 100) // probablemente sea un click
                    return;
                dragInProgressDone = true;
                // Clearing the adorner also makes IsSelected false for the rest of the drag, so
                // the panel's position TextChanged handlers ignore the updates pushed while
                // dragging. MUp, MParentUp and MLeave restore it.
                this.removeAdorner();

                double dx = e.GetPosition(null).X - GlobalMouseDownX;
                // Advancing the recorded position on every step makes dx and dy per-step deltas
                // rather than totals since the press.
                GlobalMouseDownX = e.GetPosition(null).X;

                double dy = e.GetPosition(null).Y - GlobalMouseDownY;
                GlobalMouseDownY = e.GetPosition(null).Y;

                this.HorizontalPosition += (int)dx;
                this.VerticalPosition -= (int)dy;

                this.ReDrawElementObject();

                this.SetXYline();
                this.UpdateLayout();
            }
        }

        private void MEnter(object sender, MouseEventArgs e)
        {
        }

        private void MLeave(object sender, MouseEventArgs e)
        {
            // Leaving the canvas ends the drag as a release does, adorner included.
            if (dragInProgress)
            {
                bool dragged = dragInProgressDone;
                dragInProgress = false;
                dragInProgressDone = false;
                Positioning.SetAutoGridPosition(this, parentGrid, dragged);
                if (!this.isAdorned())
                    addAdorner();
            }
        }

        /// <summary>
        /// Passing -1 for a side keeps that side's current margin; changeMargin(10, -1, -1, -1)
        /// sets only Top to 10. The parameter order is top, left, right, bottom, unlike Thickness,
        /// which takes left, top, right, bottom.
        /// </summary>
        private void changeMargin(int top, int left, int right, int bottom)
        {
            double l, t, r, b;
            Thickness margs = this.Margin;
            t = top == -1 ? margs.Top : top;
            l = left == -1 ? margs.Left : left;
            r = right == -1 ? margs.Right : right;
            b = bottom == -1 ? margs.Bottom : bottom;
            Thickness newMargs = new Thickness(l, t, r, b);
            this.Margin = newMargs;
        }

        /// <summary>
        /// Selection is both shown and stored as this stroke colour alone; isAdorned compares
        /// against the same value.
        /// </summary>
        private void addAdorner()
        {
            this.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF1D70B7"));
        }
        /// <summary>
        /// Returns the stroke to the unselected grey the constructor sets.
        /// </summary>
        private void removeAdorner()
        {
            this.Stroke = new SolidColorBrush(Colors.DarkGray);
        }

        /// <summary>
        /// Compares the stroke colour exactly. The cast holds because this class assigns only
        /// SolidColorBrush strokes.
        /// </summary>
        private bool isAdorned()
        {
            bool res = false;
            if (((SolidColorBrush)this.Stroke).Color == (Color)ColorConverter.ConvertFromString("#FF1D70B7"))
                res = true;
            return res;
        }

        private void ContextMenuItemDelete_Click(object sender, RoutedEventArgs e)
        {
            // The guide lines, the canvas and panel handlers and the Infos.controlList entry go
            // with the field, and the panel falls back to showing the grid.
            parentGrid.Children.Remove(this);

            // The panel switches to the grid before Deselect runs, so it stops showing this field.
            ctrlProperties.Model = parentGrid;
            ctrlProperties.SetType(ControlPropertiesType.Grid);
            Deselect();
            Infos.controlList.Remove(this);
            canvas.MainGrid.Children.Remove(XLine);
            canvas.MainGrid.Children.Remove(YLine);
            canvas.MouseMove -= MMove;
            canvas.MouseLeave -= MLeave;
            canvas.MouseUp -= MParentUp;
            ctrlProperties.textBoxValueBCHorPos.TextChanged -= textBoxValueBCHorPos_TextChanged;
            ctrlProperties.textBoxValueBCVertPos.TextChanged -= textBoxValueBCVertPos_TextChanged;
        }

        /// <summary>
        /// Turns the anchor position, FieldAlign and rotation into a Margin and a LayoutTransform.
        /// The WPF angle swaps 90 and 270: a field rotation of 90 becomes a 270-degree clockwise
        /// RotateTransform, which is a quarter turn counterclockwise. Every other value passes
        /// through unchanged.
        /// </summary>
        public void ReDrawElementObject()
        {
            int derivedAngle = 0;
            if (rotation == 90)
            {
                derivedAngle = 270;
            }
            else if (rotation == 270)
            {
                derivedAngle = 90;
            }
            else
            {
                derivedAngle = rotation;
            }
            RotateTransform transf = new RotateTransform(derivedAngle);
            Thickness margs = this.Margin;

            double newLeft = margs.Left, newTop = margs.Top, newRight = margs.Right, newBottom = margs.Bottom;

            // Top is counted from MainGrid.MaxHeight because VerticalPosition counts up from the
            // bottom. Angles other than 0, 90, 180 and 270, including the negative ones the
            // Rotation setter accepts, match no branch: the margins stay as they were and only the
            // transform changes.
            switch (FieldAlign)
            {
                case FieldAlignEnum.Left:
                    if (rotation == 0)
                    {
                        // With MaxHeight 500, VerticalPosition 100 and Height 40, Top is 500 - 100
                        // - 40 = 360 and Bottom is 100. With HorizontalPosition 50, Width 200 and
                        // MaxWidth 800, Left is 50 and Right is 550.
                        newLeft = HorizontalPosition;
                        newTop = canvas.MainGrid.MaxHeight - VerticalPosition - this.Height;
                        newRight = canvas.MainGrid.MaxWidth - (HorizontalPosition + this.Width);
                        newBottom = VerticalPosition;
                    }
                    else if (rotation == 90)
                    {
                        // A quarter turn swaps the laid-out extents, so in the 90 and 270 cases
                        // Height is the horizontal size and Width the vertical one.
                        newLeft = HorizontalPosition - this.Height;
                        newTop = canvas.MainGrid.MaxHeight - VerticalPosition - this.Width;
                        newRight = canvas.MainGrid.MaxWidth - (HorizontalPosition);
                        newBottom = VerticalPosition;
                    }
                    else if (rotation == 180)
                    {
                        newLeft = HorizontalPosition - this.Width;
                        newTop = canvas.MainGrid.MaxHeight - VerticalPosition;
                        newRight = canvas.MainGrid.MaxWidth - (HorizontalPosition);
                        newBottom = VerticalPosition - this.Height;
                    }
                    else if (rotation == 270)
                    {
                        newLeft = HorizontalPosition;
                        newTop = canvas.MainGrid.MaxHeight - VerticalPosition;
                        newRight = canvas.MainGrid.MaxWidth - (HorizontalPosition + this.Height);
                        newBottom = VerticalPosition - this.Width;
                    }
                    break;
                case FieldAlignEnum.Center:
                    if (rotation == 0)
                    {
                        // Center puts the anchor at the middle of the horizontal extent;
                        // HorizontalPosition 300 with Width 200 gives Left 200.
                        newLeft = HorizontalPosition - this.Width/2;
                        newTop = canvas.MainGrid.MaxHeight - VerticalPosition - this.Height;
                        newRight = canvas.MainGrid.MaxWidth - (HorizontalPosition + this.Width/2);
                        newBottom = VerticalPosition;
                    }
                    else if (rotation == 90)
                    {
                        newLeft = HorizontalPosition - this.Height;
                        newTop = canvas.MainGrid.MaxHeight - VerticalPosition - this.Width/2;
                        newRight = canvas.MainGrid.MaxWidth - (HorizontalPosition);
                        newBottom = VerticalPosition - this.Width/2;
                    }
                    else if (rotation == 180)
                    {
                        newLeft = HorizontalPosition - this.Width / 2;
                        newTop = canvas.MainGrid.MaxHeight - VerticalPosition;
                        newRight = canvas.MainGrid.MaxWidth - (HorizontalPosition + this.Width / 2);
                        newBottom = VerticalPosition - this.Height;
                    }
                    else if (rotation == 270)
                    {
                        newLeft = HorizontalPosition;
                        newTop = canvas.MainGrid.MaxHeight - VerticalPosition - this.Width/2;
                        newRight = canvas.MainGrid.MaxWidth - (HorizontalPosition + this.Height);
                        newBottom = VerticalPosition - this.Width / 2;
                    }
                    break;
                case FieldAlignEnum.Right:
                    if (rotation == 0)
                    {
                        // Right puts the anchor at the right edge; HorizontalPosition 300 with
                        // Width 120 gives Left 180.
                        newLeft = HorizontalPosition - this.Width;
                        newTop = canvas.MainGrid.MaxHeight - VerticalPosition - this.Height;
                        newRight = canvas.MainGrid.MaxWidth - (HorizontalPosition);
                        newBottom = VerticalPosition;
                    }
                    else if (rotation == 90)
                    {
                        newLeft = HorizontalPosition - this.Height;
                        newTop = canvas.MainGrid.MaxHeight - VerticalPosition;
                        newRight = canvas.MainGrid.MaxWidth - (HorizontalPosition);
                        newBottom = VerticalPosition - this.Width;
                    }
                    else if (rotation == 180)
                    {
                        newLeft = HorizontalPosition;
                        newTop = canvas.MainGrid.MaxHeight - VerticalPosition;
                        newRight = canvas.MainGrid.MaxWidth - (HorizontalPosition + this.Width);
                        newBottom = VerticalPosition - this.Height;
                    }
                    else if (rotation == 270)
                    {
                        newLeft = HorizontalPosition;
                        newTop = canvas.MainGrid.MaxHeight - VerticalPosition - this.Width;
                        newRight = canvas.MainGrid.MaxWidth - (HorizontalPosition + this.Height);
                        newBottom = VerticalPosition;
                    }
                    break;
                default:
                    break;
            }

            Thickness newMargs = new Thickness(newLeft, newTop, newRight, newBottom);
            // LayoutTransform, unlike RenderTransform, changes the size the grid lays out, which
            // is why the rotated cases swap Width and Height.
            this.LayoutTransform = transf;
            this.Margin = newMargs;
        }

        /// <summary>
        /// Builds a one-item menu whose Delete entry runs ContextMenuItemDelete_Click. Calling it
        /// again replaces the whole menu.
        /// </summary>
        public void ContextMenuCreate()
        {
            ContextMenu ctxtMenu = new ContextMenu();
            this.ContextMenu = ctxtMenu;
            MenuItem item = new MenuItem();
            item.Header = "Delete";
            item.Click += ContextMenuItemDelete_Click;
            ctxtMenu.Items.Add(item);
        }

        public void Deselect()
        {
            // Ends any drag in progress on this field, which restores the adorner, so the adorner
            // is removed after it. MLeave does not read its arguments, so nulls are passed.
            MLeave(null, null);
            if (isAdorned())
                removeAdorner();
            HideXYline();
        }

        /// <summary>
        /// Makes this field the panel's model and switches the panel to its barcode layout. It then
        /// rebinds the panel controls to this field's objects and shows the guide lines. It leaves
        /// the adorner alone; callers add it.
        /// </summary>
        public void Select()
        {
            ctrlProperties.Model = this;
            ctrlProperties.SetType(ControlPropertiesType.Barcode);
            InitBarcodeFieldPropertiesBind();
            SetXYline();
        }

        /// <summary>
        /// MaxHeight 500 and VerticalPosition 120 put XLine at y = 380, and YLine runs top to
        /// bottom at x = HorizontalPosition. The lines use MainGrid's maximum sizes, not its
        /// rendered size.
        /// </summary>
        public void SetXYline()
        {
            XLine.X1 = 0;
            XLine.Y1 = canvas.MainGrid.MaxHeight - this.VerticalPosition;
            XLine.X2 = canvas.MainGrid.MaxWidth;
            XLine.Y2 = canvas.MainGrid.MaxHeight - this.VerticalPosition;
            YLine.X1 = this.HorizontalPosition;
            YLine.Y1 = 0;
            YLine.X2 = this.HorizontalPosition;
            YLine.Y2 = canvas.MainGrid.MaxHeight;
        }

        /// <summary>
        /// Expects the lines to have been detached from MainGrid first, because WPF throws when an
        /// element that already has a parent is added to a panel.
        /// </summary>
        public override void RestoreXYLine()
        {
            SetXYline();
            canvas.MainGrid.Children.Add(XLine);
            canvas.MainGrid.Children.Add(YLine);
        }

        /// <summary>
        /// Collapses both lines to zero length at the origin instead of removing them, so SetXYline
        /// alone can show them again.
        /// </summary>
        public override void HideXYline()
        {
            YLine.X1 = 0;
            YLine.Y1 = 0;
            YLine.X2 = 0;
            YLine.Y2 = 0;
            XLine.X1 = 0;
            XLine.Y1 = 0;
            XLine.X2 = 0;
            XLine.Y2 = 0;
        }

        /// <summary>
        /// Selection is read from the stroke colour, so anything that changes Stroke changes what
        /// this returns.
        /// </summary>
        public bool IsSelected()
        {
            return this.isAdorned();
        }

        /// <summary>
        /// Selects this field as MDown does, without starting a drag, then recomputes the stored
        /// positions from the current margin through SetCoordinatesPropsFromDrag. Select and the
        /// adorner are skipped while the field has no parent.
        /// </summary>
        public void SelectThisDeselectOthers()
        {
            foreach (UIElement item in parentGrid.Children)
            {
                if (item is IXControl)
                {
                    (item as IXControl).Deselect();
                }
            }
            if (this.Parent != null)
            {
                this.Select();
                if (!this.isAdorned())
                    this.addAdorner();
            }
            this.UpdateLayout();
            SetCoordinatesPropsFromDrag();
        }

        /// <summary>
        /// Same selection steps as SelectThisDeselectOthers, but it leaves the stored positions as
        /// they are.
        /// </summary>
        public void SelectElementInViewItemsList()
        {
            foreach (UIElement item in parentGrid.Children)
            {
                if (item is IXControl)
                {
                    (item as IXControl).Deselect();
                }
            }
            if (this.Parent != null)
            {
                this.Select();
                if (!this.isAdorned())
                    this.addAdorner();
            }
            this.UpdateLayout();
        }

        #region NotifyProperty
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The handler is copied to a local first, so an unsubscribe between the null check and the
        /// call cannot leave it null.
        /// </summary>
        private void OnPropertyChanged(string info)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(info));
        }
        #endregion
    }
}
