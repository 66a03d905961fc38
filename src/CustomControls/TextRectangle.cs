/*
 * A text field element on a layout canvas, drawn as an image-filled rectangle that a user can
 * place by dragging or by typing coordinates. Each field setting lives in its own small data
 * object, and on selection those objects are bound to the controls of a properties panel that
 * every element shares. Position is kept as HorizontalPosition and VerticalPosition, counted from
 * the left and bottom edges of the canvas's MainGrid. ReDrawElementObject turns that position, the
 * alignment and the rotation into the element's Margin and LayoutTransform. The mouse handlers
 * form a press, move, release sequence that ends with Positioning.SetAutoGridPosition. Two guide
 * lines on MainGrid mark the position, and the stroke colour doubles as the selected flag.
 */
using PP54LayoutEditor.DataType;
using PP54LayoutEditor.DataValues;
using PP54LayoutEditor.Parser;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace PP54LayoutEditor.CustomControls
{
    /// <summary>
    /// Peers reach this element through IXControl, calling Deselect on every such child of the
    /// parent grid before one of them is selected.
    /// </summary>
    public class TextRectangle : MyRectangle, IXControl
    {
        /// <summary>
        /// True from a left press on the element until a release or the pointer leaving the canvas;
        /// while set, typing in the position text boxes is not written back, and a second press is
        /// ignored.
        /// </summary>
        bool dragInProgress = false;
        /// <summary>
        /// Becomes true only once MMove has actually moved the element, so the release handlers can
        /// tell SetAutoGridPosition whether this was a real drag or a click.
        /// </summary>
        bool dragInProgressDone = false;
        /// <summary>
        /// Window coordinates of the press, replaced on every handled move so that each MMove
        /// applies only the step since the previous one.
        /// </summary>
        double GlobalMouseDownX;
        double GlobalMouseDownY;

        Grid parentGrid;
        ControlProperties ctrlProperties;

        /// <summary>
        /// Start of the current press, compared in MMove against the 100 ms threshold.
        /// </summary>
        DateTime mouseDownTime;

        MyCanvas canvas;
        Line YLine;
        Line XLine;
        public bool en = true;
        /// <summary>
        /// Degrees as set through Rotation, which accepts only values between -359 and 359.
        /// </summary>
        int rotation = 0;


        /// <summary>
        /// Label shown for the element, for example "Text field 3" when FieldNumber is 3.
        /// </summary>
        public string ElementName
        {
            get
            {
                return string.Format("Text field {0}", this.FieldNumber);
            }
        }

        public FieldTypeEnum FieldType
        {
            get
            {
                return FieldTypeEnum.Text;
            }
        }



        /// <summary>
        /// Stored as text in the data object.
        /// </summary>
        public int FieldNumber
        {
            get
            {
                // The two-way binding writes raw keystrokes, so empty or non-numeric text reads as 0.
                int res;
                int.TryParse(TextFieldNumberDataBind.FieldNumber, out res);
                return res;
            }
            set
            {
                TextFieldNumberDataBind.FieldNumber = value.ToString();
            }
        }

        public FontTypeEnum FontType
        {
            get
            {
                return TextFontTypeDataBind.FontType;

            }
            set
            {
                TextFontTypeDataBind.FontType = value;
            }
        }

        public FontStyleEnum FontStyle
        {
            get
            {
                return TextFontStyleDataBind.FontStyle;

            }
            set
            {
                TextFontStyleDataBind.FontStyle = value;
            }
        }

        /// <summary>
        /// Stored as text. Convert.ToInt32 returns 0 for null and throws FormatException for
        /// non-numeric text, which the two-way bound text box can supply.
        /// </summary>
        public int FontIndex
        {
            get
            {
                return Convert.ToInt32(FontIndexDataBind.FontIndex);

            }
            set
            {
                FontIndexDataBind.FontIndex = value.ToString();
            }
        }
        public FieldAlignEnum FieldAlign
        {
            get
            {
                return TextAlignDataBind.FieldAlign;

            }
            set
            {
                TextAlignDataBind.FieldAlign = value;
            }
        }
        public FieldRotationEnum FieldRotation
        {
            get
            {
                return TextRotationDataBind.FieldRotation;

            }
            set
            {
                TextRotationDataBind.FieldRotation = value;
            }
        }
        public FieldPrintModeEnum PrintMode
        {
            get
            {
                return TextPrintModeDataBind.FieldPrintMode;

            }
            set
            {
                TextPrintModeDataBind.FieldPrintMode = value;
            }
        }

        /// <summary>
        /// Counts upward from the bottom edge of the canvas, with the same text-to-int conversion
        /// rules as FontIndex.
        /// </summary>
        public int VerticalPosition
        {
            get
            {
                return Convert.ToInt32(TextFieldVerticalPosDataBind.FieldVerticalPos);
            }
            set
            {
                TextFieldVerticalPosDataBind.FieldVerticalPos = value.ToString();
            }
        }
        public int HorizontalPosition
        {
            get
            {
                return Convert.ToInt32(TextFieldHorizontalPosDataBind.FieldHorizontalPos);
            }
            set
            {
                TextFieldHorizontalPosDataBind.FieldHorizontalPos = value.ToString();
            }
        }
        public FontSizeEnum FontSize
        {
            get
            {
                return TextFontSizeDataBind.FontSize;

            }
            set
            {
                TextFontSizeDataBind.FontSize = value;
            }
        }
        public string TextValue
        {
            get
            {
                return TextFieldTextValueDataBind.TextValue;

            }
            set
            {
                TextFieldTextValueDataBind.TextValue = value;
            }
        }

        /// <summary>
        /// Each setting sits in its own object so it can be bound by itself to one panel control;
        /// the constructor subscribes to PropertyChanged on the rotation, position, alignment and
        /// print mode objects.
        /// </summary>
        public FieldNumberData TextFieldNumberDataBind { get; set; }
        public FontTypeData TextFontTypeDataBind { get; set; }
        public FontStyleData TextFontStyleDataBind { get; set; }
        public FontIndexData FontIndexDataBind { get; set; }
        public FieldAlignData TextAlignDataBind { get; set; }
        public FieldRotationData TextRotationDataBind { get; set; }
        public FieldPrintModeData TextPrintModeDataBind { get; set; }
        public FieldVerticalPosData TextFieldVerticalPosDataBind { get; set; }
        public FieldHorizontalPosData TextFieldHorizontalPosDataBind { get; set; }
        public FontSizeData TextFontSizeDataBind { get; set; }
        public TextValueData TextFieldTextValueDataBind { get; set; }
        /// <summary>
        /// Passed in by the creator rather than built here; both measure-unit labels on the panel
        /// are bound to it.
        /// </summary>
        public LayoutMeasureUnitData LabelVertPositionMeasureUnitBind { get; set; }
        /// <summary>
        /// The shared properties panel; every text element binds its own data objects into these
        /// same controls.
        /// </summary>
        public ControlProperties CtrlProperties
        {
            get { return ctrlProperties; }
            set { ctrlProperties = value; }
        }




        public TextRectangle(Grid grid, ref ControlProperties prop, LayoutMeasureUnitData measureUnit)
        {
            // Get parent container
            parentGrid = grid;

            // Used to pass the properties wich will be set
            ctrlProperties = prop;

            // Canvas used to draw X and Y Gridlines
            canvas = (MyCanvas)Positioning.GetParentCanvasFromGrid(ref this.parentGrid);

            // Add a Horizontal Line on the Parent Grid
            XLine = new Line();
            // The horizontal guide line, added once here and afterwards only repositioned or
            // collapsed to zero length until the element is deleted.
            XLine.Stroke = Brushes.Black;
            XLine.StrokeThickness = 1;

            canvas.MainGrid.Children.Add(XLine);
            // Add a Vertical Line on the Parent Grid
            YLine = new Line();
            YLine.Stroke = Brushes.Black;
            YLine.StrokeThickness = 1;

            canvas.MainGrid.Children.Add(YLine);

            // The data objects must exist before the subscriptions below and before
            // InitTextFieldPropertiesBind, which uses them as binding sources.
            TextFieldNumberDataBind = new FieldNumberData();
            TextFontTypeDataBind = new FontTypeData();
            TextFontStyleDataBind = new FontStyleData();
            FontIndexDataBind = new FontIndexData();
            TextAlignDataBind = new FieldAlignData();
            TextRotationDataBind = new FieldRotationData();
            TextPrintModeDataBind = new FieldPrintModeData();
            TextFieldVerticalPosDataBind = new FieldVerticalPosData();
            TextFieldHorizontalPosDataBind = new FieldHorizontalPosData();
            TextFontSizeDataBind = new FontSizeData();
            TextFieldTextValueDataBind = new TextValueData();

            LabelVertPositionMeasureUnitBind = measureUnit;

            TextRotationDataBind.PropertyChanged += TextRotationDataBind_PropertyChanged;
            TextFieldVerticalPosDataBind.PropertyChanged += TextFieldVerticalPosDataBind_PropertyChanged;
            TextFieldHorizontalPosDataBind.PropertyChanged += TextFieldHorizontalPosDataBind_PropertyChanged;

            TextAlignDataBind.PropertyChanged += TextAlignDataBind_PropertyChanged;
            TextPrintModeDataBind.PropertyChanged += TextPrintModeDataBind_PropertyChanged;

            InitTextFieldPropertiesBind();

            // The default size from Positioning; ReDrawElementObject uses Width and Height to turn
            // the anchor position into margins.
            this.Width = Positioning.DefaultWidth;
            this.Height = Positioning.DefaultHeight;

            // A dark grey stroke means not selected; addAdorner swaps it for the highlight colour,
            // and isAdorned reads the colour back as the selection state.
            this.Stretch = Stretch.Fill;
            this.Stroke = new SolidColorBrush(Colors.DarkGray);
            this.StrokeThickness = 3;
            this.StrokeDashArray = null;

            // Normal print mode image; TextPrintModeDataBind_PropertyChanged swaps it for the
            // negative one.
            var tmpBrush = new ImageBrush();
            tmpBrush.ImageSource = new BitmapImage(new Uri(@"pack://application:,,,/Images/Text_Img_L.png"));
            this.Fill = tmpBrush;

            // Top and left alignment make Margin.Left and Margin.Top the element's offset inside
            // the grid cell, which is what ReDrawElementObject computes.
            this.VerticalAlignment = VerticalAlignment.Top;
            this.HorizontalAlignment = HorizontalAlignment.Left;
            
            // Defaults are applied through the property wrappers after the subscriptions above are
            // in place.
            SetDefaultFieldValues();

            // Set mouse action
            SetMouseMovements(true);
            ContextMenuCreate();


            this.SizeChanged += TextRectangle_SizeChanged;

            // Every text element subscribes to the same panel text boxes; the handlers check
            // IsSelected so only the highlighted element reacts to typing.
            ctrlProperties.textBoxValueTextHorPos.TextChanged += textBoxValueTextHorPos_TextChanged;
            ctrlProperties.textBoxValueTextVertPos.TextChanged += textBoxValueTextVertPos_TextChanged;

        }

        /// <summary>
        /// Moves the guide lines whenever the stored horizontal position changes, whether from a
        /// drag, typing or a script.
        /// </summary>
        private void TextFieldHorizontalPosDataBind_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            SetXYline();
        }

        private void TextFieldVerticalPosDataBind_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            SetXYline();
        }

        /// <summary>
        /// Swaps the fill image to match the print mode; any other mode value leaves the new brush
        /// without an image.
        /// </summary>
        private void TextPrintModeDataBind_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var tmpBrush = new ImageBrush();
            switch (TextPrintModeDataBind.FieldPrintMode)
            {
                case FieldPrintModeEnum.Normal:
                    tmpBrush.ImageSource = new BitmapImage(new Uri(@"pack://application:,,,/Images/Text_Img_L.png"));
                    break;
                case FieldPrintModeEnum.Negative:
                    tmpBrush.ImageSource = new BitmapImage(new Uri(@"pack://application:,,,/Images/Text_Img_Lneg.png"));
                    break;
            }
            this.Fill = tmpBrush;

            this.UpdateLayout();
        }

        /// <summary>
        /// The vertical position text box is bound OneWay, so typed values reach the data object
        /// only through this handler. It acts only while this element is selected, the box has
        /// keyboard focus and no drag is running, so text pushed into the box by the binding itself
        /// is not fed back. Text that does not parse as an integer, such as an empty box while the
        /// user retypes, is ignored, and an unchanged value skips the redraw.
        /// </summary>
        private void textBoxValueTextVertPos_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (IsSelected())
            {
                string strVertPos = ctrlProperties.textBoxValueTextVertPos.Text;
                bool txtVertPosIsFocused = ctrlProperties.textBoxValueTextVertPos.IsFocused;
                if (txtVertPosIsFocused && !dragInProgress)
                {
                    int newVertPos = -1;
                    if (int.TryParse(strVertPos, out newVertPos))
                    {
                        if (this.VerticalPosition != newVertPos)
                        {
                            // Writing the position also raises the data object's change, whose
                            // handler moves the guide lines; ReDrawElementObject then moves the
                            // rectangle.
                            this.VerticalPosition = newVertPos;

                            this.ReDrawElementObject();
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Horizontal counterpart of the vertical handler, with the same selection, focus, drag and
        /// parse checks.
        /// </summary>
        private void textBoxValueTextHorPos_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (IsSelected())
            {
                string strHrzPos = ctrlProperties.textBoxValueTextHorPos.Text;
                bool txtHrzPosIsFocused = ctrlProperties.textBoxValueTextHorPos.IsFocused;
                if (txtHrzPosIsFocused && !dragInProgress)
                {
                    int newHrzPos = -1;
                    if (int.TryParse(strHrzPos, out newHrzPos))
                    {
                        if (this.HorizontalPosition != newHrzPos)
                        {
                            this.HorizontalPosition = newHrzPos;
                            this.ReDrawElementObject();
                        }
                    }
                }

            }
        }
        /// <summary>
        /// Alignment decides which point of the rectangle sits on the stored position, so a new
        /// alignment moves the rectangle while the numbers stay the same.
        /// </summary>
        private void TextAlignDataBind_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ReDrawElementObject();
        }

        /// <summary>
        /// Derives the stored position from the current Margin plus the pointer offset since the
        /// last recorded press or move. The alignment offset is added to X so the stored horizontal
        /// value is the aligned point, not the left edge. Example: left margin 100, top 50, no
        /// pointer offset, centre alignment, width 40, canvas height 300, height 20 gives
        /// HorizontalPosition 120 and VerticalPosition 300 - 50 - 20 = 230.
        /// </summary>
        private void SetCoordinatesPropsFromDrag()
        {
            Point mousePos = Mouse.GetPosition(null);
            double dragX = mousePos.X - GlobalMouseDownX;
            double dragY = mousePos.Y - GlobalMouseDownY;

            Thickness myMargins = this.Margin;
            double alignOffset = 0;
            switch (this.FieldAlign)
            {
                case FieldAlignEnum.Left:
                    alignOffset = 0;
                    break;
                case FieldAlignEnum.Center:
                    alignOffset = this.Width / 2;
                    break;
                case FieldAlignEnum.Right:
                    alignOffset = this.Width;
                    break;
                default:
                    break;
            }

            dragX += alignOffset;

            Thickness newMargins = new Thickness(
                myMargins.Left + dragX,
                myMargins.Top + dragY,
                myMargins.Right - dragX,
                myMargins.Bottom - dragY);

            this.HorizontalPosition = (int)newMargins.Left;
            // The canvas height comes from the main window here, while ReDrawElementObject uses
            // MainGrid.MaxHeight for the reverse conversion.
            this.VerticalPosition = ((MainWindow)Application.Current.MainWindow).CanvasHeight - (int)newMargins.Top - (int)this.Height;

        }

        /// <summary>
        /// Sets Margin directly from a left and top value, shifting left by the alignment offset
        /// and moving right and bottom by the same amount as left and top. Example: left 100 with
        /// centre alignment and width 40 gives a left margin of 80.
        /// </summary>
        private void SetCoordinatesPropsFromTxt(int newmarginLeft, int newmarginTop)
        {
            // Offset due Y display in bottom leeft. We need to offset Besause we want it to go to right
            newmarginTop -= (int)this.Height;
            double alignOffset = 0;
            switch (this.FieldAlign)
            {
                case FieldAlignEnum.Left:
                    alignOffset = 0;
                    break;
                case FieldAlignEnum.Center:
                    alignOffset = this.Width / 2;
                    break;
                case FieldAlignEnum.Right:
                    alignOffset = this.Width;
                    break;
                default:
                    break;
            }

            Thickness myMargins = this.Margin;

            double txtDragX = newmarginLeft - myMargins.Left ;
            double txtDragY = newmarginTop - myMargins.Top;

            Thickness newMargins = new Thickness(
                newmarginLeft - alignOffset,
                newmarginTop,
                myMargins.Right - txtDragX + alignOffset,
                myMargins.Bottom - txtDragY);

            this.Margin = newMargins;
            this.UpdateLayout();
        }


        /// <summary>
        /// Recomputes only the left margin from HorizontalPosition for the given alignment, keeping
        /// top and bottom, and moves the right margin by the opposite amount so left plus right
        /// stays the same. Example: position 100, right alignment, width 40 gives left 60; with an
        /// old left of 100 the right margin grows by 40. An alignment not listed leaves left at 0.
        /// </summary>
        private void SetCoordinatesPropsFromTxt(FieldAlignEnum fieldAlign)
        {
            Thickness newMargins = this.Margin;
            double newMarginLeft = 0;
            switch (fieldAlign)
            {
                case FieldAlignEnum.Left:
                    newMarginLeft = HorizontalPosition;
                    break;
                case FieldAlignEnum.Center:
                    newMarginLeft = HorizontalPosition - (int)(this.Width / 2);
                    break;
                case FieldAlignEnum.Right:
                    newMarginLeft = HorizontalPosition - (int)this.Width;
                    break;
                default:
                    break;
            }
            double txtDragX = newMarginLeft - newMargins.Left;
            Thickness myMargin = new Thickness(newMarginLeft, newMargins.Top, newMargins.Right - txtDragX, newMargins.Bottom);

            this.Margin = myMargin;
            this.UpdateLayout();

        }

        /// <summary>
        /// The enum's integer value is used as degrees; the Rotation setter ignores it if it equals
        /// the current rotation or falls outside -359 to 359, otherwise it redraws.
        /// </summary>
        private void TextRotationDataBind_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.Rotation = (int)this.TextRotationDataBind.FieldRotation;
        }


        private void TextRectangle_SizeChanged(object sender, SizeChangedEventArgs e)
        {

        }

        /// <summary>
        /// Position and text value are not set here, so they start with whatever the data objects
        /// hold when created.
        /// </summary>
        private void SetDefaultFieldValues()
        {
            this.FieldNumber = 1;
            this.FontType = FontTypeEnum.TrueTypeASCII;
            this.FontStyle = FontStyleEnum.None;
            this.FontIndex = 1;            
            this.FieldAlign = FieldAlignEnum.Left;
            this.FieldRotation = FieldRotationEnum.Normal;
            this.PrintMode = FieldPrintModeEnum.Normal;
            this.FontSize = FontSizeEnum.s13;
        }

        /// <summary>
        /// Runs in the constructor and again on every Select. Because all text elements share the
        /// panel controls, binding again points each control at this element's data objects and
        /// replaces the binding of the element selected before. UpdateSourceTrigger PropertyChanged
        /// writes text box edits on every keystroke rather than on losing focus.
        /// </summary>
        private void InitTextFieldPropertiesBind()
        {

            ctrlProperties.textBoxValueTextFieldNumber.SetBinding(System.Windows.Controls.TextBox.TextProperty, new Binding("FieldNumber")
            {
                Source = this.TextFieldNumberDataBind,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });
            ctrlProperties.comboBoxTextFieldFontType.SetBinding(ComboBox.SelectedValueProperty, new Binding("FontType")
            {
                Source = this.TextFontTypeDataBind,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });
            ctrlProperties.comboBoxTextFieldFontStyle.SetBinding(ComboBox.SelectedValueProperty, new Binding("FontStyle")
            {
                Source = this.TextFontStyleDataBind,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });
            ctrlProperties.textBoxValueTextFieldFontIndex.SetBinding(System.Windows.Controls.TextBox.TextProperty, new Binding("FontIndex")
            {
                Source = this.FontIndexDataBind,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });
            ctrlProperties.comboBoxTextFieldTextAlign.SetBinding(ComboBox.SelectedValueProperty, new Binding("FieldAlign")
            {
                Source = this.TextAlignDataBind,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });
            ctrlProperties.comboBoxTextFieldRotation.SetBinding(ComboBox.SelectedValueProperty, new Binding("FieldRotation")
            {
                Source = this.TextRotationDataBind,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });
            ctrlProperties.comboBoxTextFieldPrintMode.SetBinding(ComboBox.SelectedValueProperty, new Binding("FieldPrintMode")
            {
                Source = this.TextPrintModeDataBind,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });
            // OneWay, so the position boxes only display; textBoxValueTextVertPos_TextChanged and
            // its horizontal counterpart carry typed values back.
            ctrlProperties.textBoxValueTextVertPos.SetBinding(System.Windows.Controls.TextBox.TextProperty, new Binding("FieldVerticalPos")
            {
                Source = this.TextFieldVerticalPosDataBind,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });
            ctrlProperties.textBoxValueTextHorPos.SetBinding(System.Windows.Controls.TextBox.TextProperty, new Binding("FieldHorizontalPos")
            {
                Source = this.TextFieldHorizontalPosDataBind,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });
            ctrlProperties.comboBoxTextFieldFontSize.SetBinding(ComboBox.SelectedValueProperty, new Binding("FontSize")
            {
                Source = this.TextFontSizeDataBind,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });
            ctrlProperties.textBoxValueText.SetBinding(System.Windows.Controls.TextBox.TextProperty, new Binding("TextValue")
            {
                Source = this.TextFieldTextValueDataBind,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });

            ctrlProperties.LabelTextFieldVertPosMeasureUnit.SetBinding(Label.ContentProperty, new Binding("LayoutMeasureUnit")
            {
                Source = this.LabelVertPositionMeasureUnitBind,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });

            ctrlProperties.LabelTextFieldHorPosMeasureUnit.SetBinding(Label.ContentProperty, new Binding("LayoutMeasureUnit")
            {
                Source = this.LabelVertPositionMeasureUnitBind,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });

        }

        #region Mouse_Events_Assignation

        /// <summary>
        /// The move, leave and up handlers go on the canvas, not the element, so a drag keeps going
        /// when the pointer gets ahead of the rectangle and can end when the release happens off
        /// it.
        /// </summary>
        private void SetMouseMovements(bool useDownUpEventHandler)
        {
            if (useDownUpEventHandler)
            {
                this.MouseDown += new MouseButtonEventHandler(MDown);
                this.MouseUp += new MouseButtonEventHandler(MUp);
            }
            if (canvas != null)
            {
                canvas.MouseMove += new MouseEventHandler(MMove);
                canvas.MouseLeave += new MouseEventHandler(MLeave);
                canvas.MouseUp += new MouseButtonEventHandler(MParentUp);
            }

            this.MouseEnter += new MouseEventHandler(MEnter);
        }

        #endregion Mouse_Events_Assignation

        #region Mouse_Events

        private void BClick(object sender, EventArgs e)
        {
        }

        private void DBClick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Starts a drag on a left press that isn't already part of one. Every IXControl in the
        /// parent grid, this one included, is deselected first; dragInProgress is set only
        /// afterwards, because Deselect calls MLeave, which would otherwise end the drag just
        /// started.
        /// </summary>
        private void MDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left && dragInProgress == false)
            {
                this.Focus();

                // The press point in window coordinates; MMove measures its first step from here.
                GlobalMouseDownX = e.GetPosition(null).X;
                GlobalMouseDownY = e.GetPosition(null).Y;

                foreach (UIElement child in parentGrid.Children)
                {
                    if (child is IXControl)
                    {
                        (child as IXControl).Deselect();
                    }
                }
                this.addAdorner();
                mouseDownTime = DateTime.Now;
                dragInProgress = true;
                this.Select();

            }
        }

        /// <summary>
        /// Ends a drag when the left button is released over the element and snaps it through
        /// SetAutoGridPosition, passing whether it really moved. The highlight that MMove removed
        /// comes back.
        /// </summary>
        private void MUp(object sender, MouseButtonEventArgs e)
        {
            if (dragInProgress == true && e.ChangedButton == MouseButton.Left && e.LeftButton == MouseButtonState.Released)
            {
                bool dragSuccesful = dragInProgressDone;
                dragInProgress = false;
                dragInProgressDone = false;

                Positioning.SetAutoGridPosition(this, parentGrid, dragSuccesful);

                if (!this.isAdorned())
                {
                    this.addAdorner();
                }
            }
        }

        /// <summary>
        /// Same ending as MUp for a release anywhere on the canvas; whichever handler runs first
        /// clears dragInProgress, so a second call for the same release does nothing.
        /// </summary>
        private void MParentUp(object sender, MouseButtonEventArgs e)
        {
            if (dragInProgress == true && e.ChangedButton == MouseButton.Left && e.LeftButton == MouseButtonState.Released)
            {
                bool dragSuccesful = dragInProgressDone;
                dragInProgress = false;
                dragInProgressDone = false;

                Positioning.SetAutoGridPosition(this, parentGrid, dragSuccesful);

                if (!this.isAdorned())
                {
                    this.addAdorner();
                }
            }
        }

        /// <summary>
        /// Moves the element by the pointer's step since the last handled position. Moves within
        /// 100 ms of the press are ignored, so a quick click keeps dragInProgressDone false and is
        /// not snapped as a drag.
        /// </summary>
        private void MMove(object sender, MouseEventArgs e)
        {
            if (dragInProgress == true)
            {
                double timeFromLastMouseDown = DateTime.Now.Subtract(mouseDownTime).TotalMilliseconds;

                if (timeFromLastMouseDown < 100)
                {
                    return;
                }

                dragInProgressDone = true;
                // The highlight is dropped while moving, so IsSelected is false and the panel text
                // handlers leave the position alone for the rest of the drag.
                removeAdorner();

                double deltaX = (e.GetPosition(null).X - GlobalMouseDownX);
                double deltaY = (e.GetPosition(null).Y - GlobalMouseDownY);

                // Recording the new point makes the next step incremental; the integer cast below
                // drops fractional steps, so a 0.6 pixel move changes nothing.
                GlobalMouseDownX = e.GetPosition(null).X;
                GlobalMouseDownY = e.GetPosition(null).Y;

                HorizontalPosition += (int)deltaX;
                // Screen Y grows downward while VerticalPosition counts up from the bottom, so the
                // step is subtracted. Example: the pointer going from (200, 150) to (210, 140)
                // adds 10 to both positions.
                VerticalPosition -= (int)deltaY;

                this.ReDrawElementObject();

                this.SetXYline();


                this.UpdateLayout();
            }
        }


        void MEnter(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Leaving the canvas ends a drag the same way a release does, snapping the element with
        /// SetAutoGridPosition and restoring the highlight.
        /// </summary>
        private void MLeave(object sender, MouseEventArgs e)
        {
            if (dragInProgress == true)
            {
                bool dragSuccesful = dragInProgressDone;
                dragInProgress = false;
                dragInProgressDone = false;

                Positioning.SetAutoGridPosition(this, parentGrid, dragSuccesful);

                if (!this.isAdorned())
                {
                    this.addAdorner();
                }
            }
        }

        #endregion Mouse_Events

        #region Element_Manipulation

        /// <summary>
        /// A value of -1 keeps that side's current margin, so changeMargin(-1, 20, -1, -1) changes
        /// only the left side; -1 itself can't be set through it.
        /// </summary>
        private void changeMargin(int top, int left, int right, int bottom)
        {
            double _marginLeft, _marginTop, _marginRight, _marginBottom;
            Thickness _margin = this.Margin;

            if (top == -1) { _marginTop = _margin.Top; } else { _marginTop = top; }
            if (left == -1) { _marginLeft = _margin.Left; } else { _marginLeft = left; }
            if (right == -1) { _marginRight = _margin.Right; } else { _marginRight = right; }
            if (bottom == -1) { _marginBottom = _margin.Bottom; } else { _marginBottom = bottom; }

            Thickness newMargins = new Thickness(_marginLeft, _marginTop, _marginRight, _marginBottom);
            this.Margin = newMargins;
        }


        #endregion Element_Manipulation

        #region Adorners

        /// <summary>
        /// Selection is recorded only as this stroke colour; isAdorned compares against the same
        /// colour string.
        /// </summary>
        private void addAdorner()
        {
            this.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF1D70B7"));
        }

        private void removeAdorner()
        {
            this.Stroke = new SolidColorBrush(Colors.DarkGray);
        }

        /// <summary>
        /// The cast assumes Stroke is a SolidColorBrush, which every assignment to it in this class
        /// sets.
        /// </summary>
        private bool isAdorned()
        {
            bool res = false;
            if (((SolidColorBrush)this.Stroke).Color == (Color)ColorConverter.ConvertFromString("#FF1D70B7"))
            {
                res = true;
            }
            return res;
        }

        #endregion Adorners

        #region Context_Menu

        /// <summary>
        /// After removal the shared panel is switched back to the grid. The guide lines, the canvas
        /// and panel handlers and the Infos.controlList entry go with the element.
        /// </summary>
        private void ContextMenuItemDelete_Click(object sender, RoutedEventArgs e)
        {
            // Removal from the grid comes first; the shared panel is then pointed back at the grid
            // before Deselect runs.
            parentGrid.Children.Remove(this);

            ctrlProperties.Model = parentGrid;

            ctrlProperties.SetType(ControlPropertiesType.Grid);

            this.Deselect();

            Infos.controlList.Remove(this);
            canvas.MainGrid.Children.Remove(XLine);
            canvas.MainGrid.Children.Remove(YLine);
            canvas.MouseMove -= new MouseEventHandler(MMove);
            canvas.MouseLeave -= new MouseEventHandler(MLeave);
            canvas.MouseUp -= new MouseButtonEventHandler(MParentUp);
            ctrlProperties.textBoxValueTextHorPos.TextChanged -= textBoxValueTextHorPos_TextChanged;
            ctrlProperties.textBoxValueTextVertPos.TextChanged -= textBoxValueTextVertPos_TextChanged;
        }

        /// <summary>
        /// Converts the stored position into margins so that the aligned point of the box sits at
        /// HorizontalPosition from the left and VerticalPosition above the bottom of MainGrid.
        /// WPF's RotateTransform turns clockwise, so 90 and 270 are swapped to turn the other way;
        /// 0 and 180 look the same either way.
        /// </summary>
        public void ReDrawElementObject()
        {
            // Create the RotateTransform
            int rotationDegrees = 0;
            if (this.rotation == 90)
            {
                rotationDegrees = 270;
            }
            else if (this.rotation == 270)
            {
                rotationDegrees = 90;
            }
            else
            {
                rotationDegrees = this.rotation;
            }

            RotateTransform _myRotateTransform = new RotateTransform(rotationDegrees);

            Thickness _margins = this.Margin;
            double _marginLeft = _margins.Left;
            double _marginTop = _margins.Top;
            double _marginRight = _margins.Right;
            double _marginBottom = _margins.Bottom;


            // For 90 and 270 the layout transform swaps the element's footprint, so those branches
            // use Height for horizontal extent and Width for vertical. A rotation other than 0,
            // 90, 180 or 270 matches no branch and keeps the current margins. Example for left
            // alignment at 0: MaxHeight 400, VerticalPosition 50, Height 20 give top 330 and
            // bottom 50, so the anchor is the bottom-left corner.
            switch (this.FieldAlign)
            {
                case FieldAlignEnum.Left:
                    if (this.rotation == 0)
                    {
                        _marginLeft = this.HorizontalPosition;
                        _marginTop = this.canvas.MainGrid.MaxHeight - this.VerticalPosition - this.Height;
                        _marginRight = this.canvas.MainGrid.MaxWidth - (this.HorizontalPosition + this.Width);
                        _marginBottom = this.VerticalPosition;
                    }
                    else if (this.rotation == 90)
                    {
                        _marginLeft = this.HorizontalPosition - this.Height;
                        _marginTop = this.canvas.MainGrid.MaxHeight - this.VerticalPosition - this.Width;
                        _marginRight = this.canvas.MainGrid.MaxWidth - this.HorizontalPosition;
                        _marginBottom = this.VerticalPosition;
                    }
                    else if (this.rotation == 180)
                    {
                        _marginLeft = this.HorizontalPosition - this.Width;
                        _marginTop = this.canvas.MainGrid.MaxHeight - this.VerticalPosition;
                        _marginRight = this.canvas.MainGrid.MaxWidth - this.HorizontalPosition;
                        _marginBottom = this.VerticalPosition - this.Height;
                    }
                    else if (this.rotation == 270)
                    {
                        _marginLeft = this.HorizontalPosition;
                        _marginTop = this.canvas.MainGrid.MaxHeight - this.VerticalPosition;
                        _marginRight = this.canvas.MainGrid.MaxWidth - this.HorizontalPosition - this.Height;
                        _marginBottom = this.VerticalPosition - this.Width;
                    }

                    break;
                case FieldAlignEnum.Center:

                    // Centre alignment puts the middle of the bottom edge on the anchor at 0; the
                    // rotated branches put half the width on each side of it.
                    if (this.rotation == 0)
                    {
                        _marginLeft = this.HorizontalPosition - this.Width / 2;
                        _marginTop = this.canvas.MainGrid.MaxHeight - this.VerticalPosition - this.Height;
                        _marginRight = this.canvas.MainGrid.MaxWidth - (this.HorizontalPosition + this.Width / 2);
                        _marginBottom = this.VerticalPosition;
                    }
                    else if (this.rotation == 90)
                    {
                        _marginLeft = this.HorizontalPosition - this.Height;
                        _marginTop = this.canvas.MainGrid.MaxHeight - this.VerticalPosition - (this.Width / 2);
                        _marginRight = this.canvas.MainGrid.MaxWidth - this.HorizontalPosition;
                        _marginBottom = this.VerticalPosition - (this.Width / 2);
                    }
                    else if (this.rotation == 180)
                    {
                        _marginLeft = this.HorizontalPosition - this.Width / 2;
                        _marginTop = this.canvas.MainGrid.MaxHeight - this.VerticalPosition;
                        _marginRight = this.canvas.MainGrid.MaxWidth - (this.HorizontalPosition + this.Width / 2);
                        _marginBottom = this.VerticalPosition - this.Height;
                    }
                    else if (this.rotation == 270)
                    {
                        _marginLeft = this.HorizontalPosition;
                        _marginTop = this.canvas.MainGrid.MaxHeight - this.VerticalPosition - (this.Width / 2);
                        _marginRight = this.canvas.MainGrid.MaxWidth - this.HorizontalPosition - this.Height;
                        _marginBottom = this.VerticalPosition - (this.Width / 2);
                    }

                    break;
                case FieldAlignEnum.Right:

                    // Right alignment puts the bottom-right corner on the anchor at 0, so the box
                    // extends leftward by its full width.
                    if (this.rotation == 0)
                    {
                        _marginLeft = this.HorizontalPosition - this.Width;
                        _marginTop = this.canvas.MainGrid.MaxHeight - this.VerticalPosition - this.Height;
                        _marginRight = this.canvas.MainGrid.MaxWidth - this.HorizontalPosition;
                        _marginBottom = this.VerticalPosition;
                    }
                    else if (this.rotation == 90)
                    {
                        _marginLeft = this.HorizontalPosition - this.Height;
                        _marginTop = this.canvas.MainGrid.MaxHeight - this.VerticalPosition;
                        _marginRight = this.canvas.MainGrid.MaxWidth - this.HorizontalPosition;
                        _marginBottom = this.VerticalPosition - this.Width;
                    }
                    else if (this.rotation == 180)
                    {
                        _marginLeft = this.HorizontalPosition;
                        _marginTop = this.canvas.MainGrid.MaxHeight - this.VerticalPosition;
                        _marginRight = this.canvas.MainGrid.MaxWidth - this.HorizontalPosition - this.Width;
                        _marginBottom = this.VerticalPosition - this.Height;
                    }
                    else if (this.rotation == 270)
                    {
                        _marginLeft = this.HorizontalPosition;
                        _marginTop = this.canvas.MainGrid.MaxHeight - this.VerticalPosition - this.Width;
                        _marginRight = this.canvas.MainGrid.MaxWidth - this.HorizontalPosition - this.Height;
                        _marginBottom = this.VerticalPosition;
                    }

                    break;
                default:

                    break;
            }

            Thickness _myMargins = new Thickness(
            _marginLeft,
            _marginTop,
            _marginRight,
            _marginBottom);

            // The transform is set before the margin, both computed from the same rotation value.
            this.LayoutTransform = _myRotateTransform;
            this.Margin = _myMargins;

        }

        /// <summary>
        /// The menu holds a single Delete entry.
        /// </summary>
        public void ContextMenuCreate()
        {
            ContextMenu _contextMenu = new System.Windows.Controls.ContextMenu();
            this.ContextMenu = _contextMenu;

            MenuItem _mnuDelete = new MenuItem();
            _mnuDelete.Header = "Delete";
            _mnuDelete.Click += new RoutedEventHandler(ContextMenuItemDelete_Click);
            _contextMenu.Items.Add(_mnuDelete);
        }

        #endregion Context_Menu

        #region XY_Control_Methods

        public void Deselect()
        {
            // MLeave does not read its arguments, so null is passed. It ends any drag in progress
            // and restores the highlight, which is then removed before the guide lines are hidden.
            this.MLeave(null, null);
            if (this.isAdorned()) { this.removeAdorner(); }
            this.HideXYline();
        }

        /// <summary>
        /// Points the shared panel at this element and shows its text field controls, binds them to
        /// this element's data, and places the guide lines. The highlight is not set here; callers
        /// add it.
        /// </summary>
        public void Select()
        {
            // Set values related to our choice
            ctrlProperties.Model = this;

            ctrlProperties.SetType(ControlPropertiesType.Text);

            // Reinit data bindings properties
            InitTextFieldPropertiesBind();

            // Position XY lines
            this.SetXYline();

        }

        /// <summary>
        /// The horizontal line crosses the whole width at the stored height, flipped to screen Y;
        /// the vertical line spans the full height at the stored horizontal position. Example:
        /// MaxHeight 400 and VerticalPosition 50 put the horizontal line at Y 350.
        /// </summary>
        public void SetXYline()
        {
            // X Point
            XLine.X1 = 0;
            XLine.Y1 = canvas.MainGrid.MaxHeight - VerticalPosition;
            XLine.X2 = canvas.MainGrid.MaxWidth;
            XLine.Y2 = canvas.MainGrid.MaxHeight - VerticalPosition;

            YLine.X1 = HorizontalPosition;
            YLine.Y1 = 0;
            YLine.X2 = HorizontalPosition;
            YLine.Y2 = canvas.MainGrid.MaxHeight;

        }

        /// <summary>
        /// Adds both lines to MainGrid again, so they must not already be its children; WPF rejects
        /// adding an element that already has a parent.
        /// </summary>
        public override void RestoreXYLine()
        {
            // Position XY lines
            SetXYline();
            canvas.MainGrid.Children.Add(XLine);
            canvas.MainGrid.Children.Add(YLine);
        }

        /// <summary>
        /// Hides the lines by collapsing them to zero length at the origin while they stay in
        /// MainGrid, unlike the delete handler, which removes them.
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

        public bool IsSelected()
        {
            return isAdorned();
        }

        /// <summary>
        /// Selects this element the way a click does, without starting a drag. A null Parent means
        /// the element has been removed from its grid, so it is neither selected nor highlighted.
        /// Finally the stored position is rederived from the margin and the pointer offset.
        /// </summary>
        public void SelectThisDeselectOthers()
        {
            foreach (UIElement child in parentGrid.Children)
            {
                if (child is IXControl)
                {
                    (child as IXControl).Deselect();
                }
            }

            if (this.Parent != null)
            {
                this.Select();

                if (!this.isAdorned())
                {
                    this.addAdorner();
                }
            }

            this.UpdateLayout();

            // Set my manual pos
            this.SetCoordinatesPropsFromDrag();
        }

        /// <summary>
        /// Same selection as SelectThisDeselectOthers, but the stored position is left as it is.
        /// </summary>
        public void SelectElementInViewItemsList()
        {
            foreach (UIElement child in parentGrid.Children)
            {
                if (child is IXControl)
                {
                    (child as IXControl).Deselect();
                }
            }

            if (this.Parent != null)
            {
                this.Select();

                if (!this.isAdorned())
                {
                    this.addAdorner();
                }
            }

            this.UpdateLayout();
        }

        #endregion XY_Control_Methods

        #region Scripting_driven_Properties

        /// <summary>
        /// Row, Column and the spans read and write the Grid attached properties on this element
        /// and raise PropertyChanged under their own names.
        /// </summary>
        [Obfuscation(Feature = "preserve-name-binding")]
        public int Row
        {
            get { return Grid.GetRow(this); }
            set
            {
                Grid.SetRow(this, value);
                OnPropertyChanged("Row");
            }
        }
        [Obfuscation(Feature = "preserve-name-binding")]
        public int Column
        {
            get { return Grid.GetColumn(this); }
            set
            {
                Grid.SetColumn(this, value);
                OnPropertyChanged("Column");
            }
        }
        [Obfuscation(Feature = "preserve-name-binding")]
        public int RowSpan
        {
            get { return Grid.GetRowSpan(this); }
            set
            {
                Grid.SetRowSpan(this, value);
                OnPropertyChanged("RowSpan");
            }
        }
        [Obfuscation(Feature = "preserve-name-binding")]
        public int ColumnSpan
        {
            get { return Grid.GetColumnSpan(this); }
            set
            {
                Grid.SetColumnSpan(this, value);
                OnPropertyChanged("ColumnSpan");
            }
        }

        /// <summary>
        /// Values of -360 or less, 360 or more, or equal to the current rotation are ignored
        /// without notice; an accepted value redraws and notifies both Rotation and UIRotation.
        /// </summary>
        [Obfuscation(Feature = "preserve-name-binding")]
        public int Rotation
        {
            get
            {
                return rotation;
            }
            set
            {
                if (value > -360 && value < 360 && rotation != value)
                {
                    rotation = value;
                    ReDrawElementObject();
                    OnPropertyChanged("Rotation");
                    OnPropertyChanged("UIRotation");
                }
            }
        }


        [Obfuscation(Feature = "preserve-name-binding")]
        public int UIRotation
        {
            get
            {
                return this.Rotation;
            }

            // After rotating, the layout is updated so the new footprint is measured before
            // SetAutoGridPosition snaps it, with false since this was not a drag.
            set
            {
                this.Rotation = value;

                this.UpdateLayout();
                Positioning.SetAutoGridPosition(this, parentGrid, false);
            }
        }


        /// <summary>
        /// Always reads false; assigned values are discarded.
        /// </summary>
        [Obfuscation(Feature = "preserve-name-binding")]
        public bool AutoHeight
        {
            get
            {
                return false;
            }

            set
            {
            }
        }


        /// <summary>
        /// 0 means visible and 1 collapsed, which takes the element out of layout; other values are
        /// ignored. The getter reports 1 for any state other than Visible.
        /// </summary>
        [Obfuscation(Feature = "preserve-name-binding")]
        public int Hidden
        {
            get
            {
                if (Visibility == Visibility.Visible)
                {
                    return 0;
                }
                else
                {
                    return 1;
                }
            }

            set
            {
                if (value >= 0 && value <= 1)
                {
                    Visibility = (value == 0) ? Visibility.Visible : Visibility.Collapsed;
                    OnPropertyChanged("Hidden");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The handler is copied to a local first, so an unsubscription between the null check and
        /// the call can't leave a null delegate to invoke.
        /// </summary>
        private void OnPropertyChanged(string info)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(info));
            }
        }

        #endregion Scripting_driven_Properties

    }
}
