/*
 * Places a logo field on the layout editor's canvas as a bordered, image-filled rectangle, and
 * keeps its field values (number, alignment, rotation, print mode, position, logo number) in small
 * data objects that the shared properties panel binds to. Positions are layout coordinates with
 * the origin at the lower-left of the canvas main grid. ReDrawElementObject turns them, together
 * with alignment and rotation, into the rectangle's Margin and LayoutTransform. Changes arrive by
 * three paths: data-object PropertyChanged handlers, the panel's position text boxes, and mouse
 * drags, where MDown starts a drag, canvas MouseMove steps the position, and a release or leaving
 * the canvas ends it. Selection is held as the border colour, which IsSelected, the text box
 * handlers and the drag code all read. Two guide lines in the main grid mark the anchor point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows;
using System.Windows.Shapes;
using System.Windows.Data;
using PP54LayoutEditor.DataType;
using System.ComponentModel;
using PP54LayoutEditor.DataValues;
using System.Reflection;

namespace PP54LayoutEditor.CustomControls
{
    /// <summary>
    /// Logo field control. Implementing IXControl lets sibling controls in the same grid call
    /// Deselect on it when they become selected.
    /// </summary>
    public class LogoRectangle : MyRectangle, IXControl
    {
        /// <summary>
        /// Set by a left-button MDown and cleared by MUp, MParentUp or MLeave. While it is set,
        /// MMove moves the logo and the position text box handlers ignore edits.
        /// </summary>
        private bool dragInProgress = false;
        /// <summary>
        /// Becomes true once MMove has actually moved the logo, so the release handlers can tell
        /// SetAutoGridPosition whether this was a drag or a plain click.
        /// </summary>
        private bool dragInProgressDone = false;
        /// <summary>
        /// Mouse position taken with GetPosition(null) at the last processed step; MMove measures
        /// its delta from here and then overwrites it, so each move adds only the increment since
        /// the previous one.
        /// </summary>
        private double GlobalMouseDownX;
        private double GlobalMouseDownY;
        public bool en = true;
        /// <summary>
        /// Grid holding this logo and its sibling controls; selection code deselects every
        /// IXControl in it, and delete removes this logo from it.
        /// </summary>
        private Grid parentGrid;
        /// <summary>
        /// Properties panel passed to the constructor; Select points its controls at this logo's
        /// data objects, and delete hands its Model back to the grid.
        /// </summary>
        private ControlProperties ctrlProperties;
        /// <summary>
        /// Time of the last left-button press; MMove ignores moves within 100 ms of it, so a quick
        /// click does not nudge the logo.
        /// </summary>
        private DateTime mouseDownTime;
        /// <summary>
        /// Canvas found from parentGrid; its MainGrid hosts the guide lines, and its MaxWidth and
        /// MaxHeight are the layout extent used to turn positions into margins.
        /// </summary>
        private MyCanvas canvas;
        /// <summary>
        /// Guide lines in the canvas main grid: XLine runs horizontally at the vertical position,
        /// YLine vertically at the horizontal position.
        /// </summary>
        private Line YLine;
        private Line XLine;
        /// <summary>
        /// Rotation in degrees behind the Rotation property; ReDrawElementObject computes margins
        /// only for 0, 90, 180 and 270, and any other value keeps the current margin while still
        /// applying the transform.
        /// </summary>
        private int rotation = 0;

        /// <summary>
        /// Raised through OnPropertyChanged by the Row, Column, RowSpan, ColumnSpan, Rotation,
        /// UIRotation and Hidden setters.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Display name built from the parsed field number, e.g. field number 3 gives "Logo field
        /// 3".
        /// </summary>
        public string ElementName
        {
            get
            {
                return String.Format("Logo field {0}", this.FieldNumber);
            }
        }

        public FieldTypeEnum FieldType
        {
            get
            {
                return FieldTypeEnum.Logo;
            }
        }

        public int FieldNumber
        {
            get
            {
                // The two-way binding writes raw keystrokes into this string, so a null, empty or
                // non-numeric text reads as 0.
                int fieldNumber;
                Int32.TryParse(this.LogoFieldNumberDataBind.FieldNumber, out fieldNumber);
                return fieldNumber;
            }
            set
            {
                this.LogoFieldNumberDataBind.FieldNumber = value.ToString();
                // Needs ctrlProperties already assigned; the constructor sets it before
                // SetDefaultFieldValues calls this setter.
                ctrlProperties.Model = this;
            }
        }

        /// <summary>
        /// Pass-through to LogoAlignDataBind, which is bound two-way to the alignment combo box and
        /// whose PropertyChanged event the constructor wires to a redraw.
        /// </summary>
        public FieldAlignEnum FieldAlign
        {
            get
            {
                return this.LogoAlignDataBind.FieldAlign;
            }
            set
            {
                this.LogoAlignDataBind.FieldAlign = value;
            }
        }

        /// <summary>
        /// Pass-through to LogoRotationDataBind; its handler casts the enum to int and feeds that
        /// value to Rotation as degrees.
        /// </summary>
        public FieldRotationEnum FieldRotation
        {
            get
            {
                return this.LogoRotationDataBind.FieldRotation;
            }
            set
            {
                this.LogoRotationDataBind.FieldRotation = value;
            }
        }

        /// <summary>
        /// Pass-through to LogoPrintModeDataBind; its handler swaps the fill between the normal and
        /// negative logo images.
        /// </summary>
        public FieldPrintModeEnum PrintMode
        {
            get
            {
                return this.LogoPrintModeDataBind.FieldPrintMode;
            }
            set
            {
                this.LogoPrintModeDataBind.FieldPrintMode = value;
            }
        }

        /// <summary>
        /// Distance in layout units from the bottom of the main grid, kept as text in the data
        /// object. Convert.ToInt32 gives 0 for null but throws on non-numeric text, so writers here
        /// only store formatted integers.
        /// </summary>
        public int VerticalPosition
        {
            get
            {
                return Convert.ToInt32(this.LogoFieldVerticalPosDataBind.FieldVerticalPos);
            }
            set
            {
                this.LogoFieldVerticalPosDataBind.FieldVerticalPos = value.ToString();
            }
        }

        /// <summary>
        /// Distance in layout units from the left edge of the main grid to the alignment anchor,
        /// kept as text like VerticalPosition and read the same way.
        /// </summary>
        public int HorizontalPosition
        {
            get
            {
                return Convert.ToInt32(this.LogoFieldHorizontalPosDataBind.FieldHorizontalPos);
            }
            set
            {
                this.LogoFieldHorizontalPosDataBind.FieldHorizontalPos = value.ToString();
            }
        }

        /// <summary>
        /// Free text bound two-way to the logo number text box; no handler reacts to it.
        /// </summary>
        public string LogoNumber
        {
            get
            {
                return this.LogoFieldLogoNumberDataBind.LogoNumber;
            }
            set
            {
                this.LogoFieldLogoNumberDataBind.LogoNumber = value;
            }
        }

        /// <summary>
        /// Binding sources for the panel, created once in the constructor, which also subscribes to
        /// five of them; assigning a new object later would leave that subscription on the old one.
        /// </summary>
        public FieldNumberData LogoFieldNumberDataBind { get; set; }
        public FieldAlignData LogoAlignDataBind { get; set; }
        public FieldRotationData LogoRotationDataBind { get; set; }
        public FieldPrintModeData LogoPrintModeDataBind { get; set; }
        public FieldVerticalPosData LogoFieldVerticalPosDataBind { get; set; }
        public FieldHorizontalPosData LogoFieldHorizontalPosDataBind { get; set; }
        public LogoNumberData LogoFieldLogoNumberDataBind { get; set; }
        /// <summary>
        /// Measure unit passed to the constructor; it feeds both the vertical and the horizontal
        /// unit labels in the panel.
        /// </summary>
        public LayoutMeasureUnitData LabelVertPositionMeasureUnitBind { get; set; }

        public ControlProperties CtrlProperties
        {
            get
            {
                return ctrlProperties;
            }
            set
            {
                ctrlProperties = value;
            }
        }

        /// <summary>
        /// Defaults applied by the constructor after the bindings exist, so the panel shows them.
        /// Positions are not set here and keep whatever the data objects start with.
        /// </summary>
        private void SetDefaultFieldValues()
        {
            this.FieldNumber = 1;
            this.FieldAlign = FieldAlignEnum.Left; // defaults 
            this.FieldRotation = FieldRotationEnum.Normal; // defaults
            this.PrintMode = FieldPrintModeEnum.Normal;
        }

        /// <summary>
        /// The panel is shared, so Select runs this again to point each panel control at this
        /// logo's data objects, replacing the previous binding on that control property. Number,
        /// alignment, rotation, print mode and logo number bind two-way. The positions bind
        /// one-way, so typed positions come back only through the TextChanged handlers, which check
        /// focus and drag state.
        /// </summary>
        private void InitLogoFieldPropertiesBind()
        {
            // bind logo
            ctrlProperties.textBoxValueLogoFieldNumber.SetBinding(TextBox.TextProperty,
                new Binding("FieldNumber")
                {
                    Source = LogoFieldNumberDataBind,
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                });
            // bind comboboxes
            ctrlProperties.comboBoxLogoFieldLogoAlign.SetBinding(Selector.SelectedValueProperty,
                new Binding("FieldAlign")
                {
                    Source = LogoAlignDataBind,
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                });

            // Selecting a rotation writes FieldRotation, whose PropertyChanged handler passes it
            // on to Rotation and a redraw.
            ctrlProperties.comboBoxLogoFieldRotation.SetBinding(Selector.SelectedValueProperty,
                new Binding("FieldRotation")
                {
                    Source = LogoRotationDataBind,
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                });

            // Selecting a print mode writes FieldPrintMode, whose handler replaces the fill image.
            ctrlProperties.comboBoxLogoFieldPrintMode.SetBinding(Selector.SelectedValueProperty,
                  new Binding("FieldPrintMode")
                  {
                      Source = LogoPrintModeDataBind,
                      Mode = BindingMode.TwoWay,
                      UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                  });

            // bind values
            ctrlProperties.textBoxValueLogoVertPos.SetBinding(TextBox.TextProperty,
                new Binding("FieldVerticalPos")
                {
                    Source = LogoFieldVerticalPosDataBind,
                    Mode = BindingMode.OneWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                });
            // One-way like the vertical box: drags and redraws push values out, and
            // textBoxValueLogoHorPos_TextChanged handles typing.
            ctrlProperties.textBoxValueLogoHorPos.SetBinding(TextBox.TextProperty,
                new Binding("FieldHorizontalPos")
                {
                    Source = LogoFieldHorizontalPosDataBind,
                    Mode = BindingMode.OneWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                });

            // bind measure unit labels
            ctrlProperties.LabelLogoFieldVertPosMeasureUnit.SetBinding(ContentControl.ContentProperty,
                new Binding("LayoutMeasureUnit")
                {
                    Source = LabelVertPositionMeasureUnitBind,
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                });
            // Shares the same measure unit source as the vertical label, so both labels show one
            // unit.
            ctrlProperties.LabelLogoFieldHorPosMeasureUnit.SetBinding(ContentControl.ContentProperty,
                new Binding("LayoutMeasureUnit")
                {
                    Source = LabelVertPositionMeasureUnitBind,
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                });

            // bind txt values
            ctrlProperties.textBoxValueLogoNumber.SetBinding(TextBox.TextProperty,
                new Binding("LogoNumber")
                {
                    Source = LogoFieldLogoNumberDataBind,
                    Mode = BindingMode.TwoWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                });
        }

        /// <summary>
        /// Construction order matters: the canvas must be found before the guide lines go into its
        /// main grid, the data objects must exist before they are bound and subscribed, and
        /// bindings come before defaults so the defaults appear in the panel.
        /// </summary>
        public LogoRectangle(Grid grid, ref ControlProperties prop, LayoutMeasureUnitData measureUnit)
        {
            parentGrid = grid;
            ctrlProperties = prop;

            // add the canvas parent object and start listening to events from the canvas
            canvas = (MyCanvas)Positioning.GetParentCanvasFromGrid(ref parentGrid);

            // draw x/y lines
            XLine = new Line();
            // Both guide lines stay in the main grid for the logo's lifetime; HideXYline collapses
            // them to zero length, and only delete removes them.
            XLine.Stroke = System.Windows.Media.Brushes.Black;
            XLine.StrokeThickness = 1;
            canvas.MainGrid.Children.Add(XLine);
            YLine = new Line();
            YLine.Stroke = System.Windows.Media.Brushes.Black;
            YLine.StrokeThickness = 1;
            canvas.MainGrid.Children.Add(YLine);

            // Created before the PropertyChanged subscriptions and InitLogoFieldPropertiesBind,
            // which both dereference them.
            LogoFieldNumberDataBind = new FieldNumberData();
            LogoAlignDataBind = new FieldAlignData();
            LogoRotationDataBind = new FieldRotationData();
            LogoPrintModeDataBind = new FieldPrintModeData();
            LogoFieldVerticalPosDataBind = new FieldVerticalPosData();
            LogoFieldHorizontalPosDataBind = new FieldHorizontalPosData();
            LogoFieldLogoNumberDataBind = new LogoNumberData();
            LabelVertPositionMeasureUnitBind = measureUnit;

            // Only rotation, alignment, print mode and the two positions react to changes; field
            // number and logo number are just stored.
            LogoRotationDataBind.PropertyChanged += LogoRotationDataBind_PropertyChanged;
            LogoAlignDataBind.PropertyChanged += LogoAlignDataBind_PropertyChanged;
            LogoPrintModeDataBind.PropertyChanged += LogoPrintModeDataBind_PropertyChanged;
            LogoFieldVerticalPosDataBind.PropertyChanged += LogoFieldVerticalPosDataBind_PropertyChanged;
            LogoFieldHorizontalPosDataBind.PropertyChanged += LogoFieldHorizontalPosDataBind_PropertyChanged;

            this.InitLogoFieldPropertiesBind();

            // Default size comes from Positioning; Stretch.Fill makes the image fill scale to it.
            this.Width = Positioning.DefaultWidth;
            this.Height = Positioning.DefaultHeight;
            this.Stretch = Stretch.Fill;
            this.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.DarkGray);
            this.StrokeThickness = 3;
            this.StrokeDashArray = null;
            // Unselected look: dark grey border over the normal logo image, loaded as a pack URI
            // resource from the application.
            ImageBrush brush = new System.Windows.Media.ImageBrush();
            brush.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Images/Image_Img_L.png"));
            this.Fill = brush;
            this.VerticalAlignment = VerticalAlignment.Top;
            this.HorizontalAlignment = HorizontalAlignment.Left;

            SetDefaultFieldValues();
            // Passing true also hooks this rectangle's own MouseDown and MouseUp, on top of the
            // canvas-level move, leave and up handlers.
            SetMouseMovements(true);
            this.ContextMenuCreate();

            this.SizeChanged += LogoRectangle_SizeChanged;

            // Every logo instance subscribes to the same panel text boxes, so each edit reaches
            // all of them; the handlers act only for the highlighted logo.
            this.ctrlProperties.textBoxValueLogoHorPos.TextChanged += textBoxValueLogoHorPos_TextChanged;
            this.ctrlProperties.textBoxValueLogoVertPos.TextChanged += textBoxValueLogoVertPos_TextChanged;
        }

        /// <summary>
        /// A changed position moves the guide lines to the new anchor.
        /// </summary>
        private void LogoFieldHorizontalPosDataBind_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            SetXYline();
        }

        private void LogoFieldVerticalPosDataBind_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            SetXYline();
        }

        /// <summary>
        /// Rebuilds the fill brush for the current print mode; a value other than Normal or
        /// Negative leaves the new brush without an image.
        /// </summary>
        private void LogoPrintModeDataBind_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ImageBrush brush = new System.Windows.Media.ImageBrush();

            switch (LogoPrintModeDataBind.FieldPrintMode)
            {
                case FieldPrintModeEnum.Normal:
                    brush.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Images/Image_Img_L.png"));
                    break;
                case FieldPrintModeEnum.Negative:
                    brush.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Images/Image_Img_Lneg.png"));
                    break;
            }

            this.Fill = brush;
            this.UpdateLayout();
        }

        /// <summary>
        /// Applies a typed vertical position only if this logo is highlighted, the box has keyboard
        /// focus (so binding updates during drags and redraws are skipped) and no drag runs. Text
        /// that is not an integer is ignored, and an unchanged value skips the redraw; typing "12"
        /// applies 1 and then 12.
        /// </summary>
        private void textBoxValueLogoVertPos_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.IsSelected())
            {
                string txt = this.ctrlProperties.textBoxValueLogoVertPos.Text;
                bool isFocused = this.ctrlProperties.textBoxValueLogoVertPos.IsFocused;
                if (isFocused && !this.dragInProgress)
                {
                    int val = -1;
                    if (Int32.TryParse(txt, out val))
                    {
                        if (VerticalPosition != val)
                        {
                            VerticalPosition = val;
                            ReDrawElementObject();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same gate as the vertical handler: highlighted, focused, not dragging, integer text,
        /// changed value; then the horizontal position is stored and the logo redrawn.
        /// </summary>
        private void textBoxValueLogoHorPos_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.IsSelected())
            {
                string txt = this.ctrlProperties.textBoxValueLogoHorPos.Text;
                bool isFocused = this.ctrlProperties.textBoxValueLogoHorPos.IsFocused;
                if (isFocused && !this.dragInProgress)
                {
                    int val = -1;
                    if (Int32.TryParse(txt, out val))
                    {
                        if (HorizontalPosition != val)
                        {
                            HorizontalPosition = val;
                            ReDrawElementObject();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Alignment moves the anchor point on the logo, so the margins are recomputed.
        /// </summary>
        private void LogoAlignDataBind_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ReDrawElementObject();
        }

        /// <summary>
        /// Turns the current margin plus the mouse offset since the last stored press point into
        /// positions. Alignment adds 0, half the width or the full width so the horizontal position
        /// is the anchor, e.g. margin left 100, width 80, Center, no offset gives 140. Vertical is
        /// CanvasHeight minus top minus height: 500 - 100 - 50 = 350.
        /// </summary>
        private void SetCoordinatesPropsFromDrag()
        {

            // Same coordinate space (relative to null) as MDown and MMove, so the offset to
            // GlobalMouseDownX and GlobalMouseDownY is consistent.
            Point currentPos = Mouse.GetPosition(null);
            double moveX = currentPos.X - GlobalMouseDownX;
            double moveY = currentPos.Y - GlobalMouseDownY;

            Thickness margin = this.Margin; //left, top, right, bottom
            double horAlignExtraMove = 0;
            switch (this.FieldAlign)
            {
                case FieldAlignEnum.Left:
                    horAlignExtraMove = 0;
                    break;
                case FieldAlignEnum.Center:
                    horAlignExtraMove = this.Width / 2;
                    break;
                case FieldAlignEnum.Right:
                    horAlignExtraMove = this.Width;
                    break;
            }

            moveX += horAlignExtraMove;
            Thickness newmargin = new Thickness(
                margin.Left + moveX,
                margin.Top + moveY,
                margin.Right - moveX,
                margin.Bottom - moveY);

            HorizontalPosition = (int)newmargin.Left;
            VerticalPosition = ((MainWindow)System.Windows.Application.Current.MainWindow).CanvasHeight - (int)newmargin.Top - (int)this.Height;
        }

        private void SetCoordinatesPropsFromTxt(int newmarginLeft, int newmarginTop)
        {
            newmarginTop -= (int)this.Height;
            double horAlignExtraMove = 0;
            switch (this.FieldAlign)
            {
                case FieldAlignEnum.Left:
                    horAlignExtraMove = 0;
                    break;
                case FieldAlignEnum.Center:
                    horAlignExtraMove = this.Width / 2;
                    break;
                case FieldAlignEnum.Right:
                    horAlignExtraMove = this.Width;
                    break;
            }
            Thickness margin = this.Margin; //left, top, right, bottom
            double moveX = newmarginLeft - margin.Left;
            double moveY = newmarginTop - margin.Top;
            Thickness newmargin = new Thickness(
                newmarginLeft - horAlignExtraMove,
                newmarginTop,
                margin.Right - moveX + horAlignExtraMove,
                margin.Bottom - moveY);

            this.Margin = newmargin;
            this.UpdateLayout();
        }

        private void SetCoordinatesPropsFromTxt(FieldAlignEnum fieldAlign)
        {
            Thickness margin = this.Margin; //left, top, right, bottom
            double newMarginLeft = 0;
            switch (fieldAlign)
            {
                case FieldAlignEnum.Left:
                    newMarginLeft = this.HorizontalPosition;
                    break;
                case FieldAlignEnum.Center:
                    newMarginLeft = this.HorizontalPosition - (int)(this.Width / 2);
                    break;
                case FieldAlignEnum.Right:
                    newMarginLeft = this.HorizontalPosition - (int)this.Width;
                    break;
            }
            double moveX = newMarginLeft - margin.Left;
            Thickness newmargin = new Thickness(
                newMarginLeft,
                margin.Top,
                margin.Right - moveX,
                margin.Bottom);

            this.Margin = newmargin;
            this.UpdateLayout();
        }

        /// <summary>
        /// Routes the panel's rotation choice through the Rotation setter, which ignores unchanged
        /// or out-of-range values and redraws otherwise.
        /// </summary>
        private void LogoRotationDataBind_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.Rotation = (int)LogoRotationDataBind.FieldRotation;
        }

        private void LogoRectangle_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }

        /// <summary>
        /// Move, leave and release are taken from the canvas rather than the rectangle, so a drag
        /// keeps going when the pointer runs ahead of the logo. MouseEnter is hooked whatever the
        /// argument is.
        /// </summary>
        private void SetMouseMovements(bool useDownUpEventHandler)
        {
            if (useDownUpEventHandler == true)
            {
                this.MouseDown += MDown;
                this.MouseUp += MUp;
            }

            if (canvas != null)
            {
                this.canvas.MouseMove += this.MMove;
                this.canvas.MouseLeave += this.MLeave;
                this.canvas.MouseUp += this.MParentUp;
            }
            this.MouseEnter += this.MEnter;
        }


        private void BClick(object sender, System.EventArgs e)
        {
        }

        private void DBClick(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Mouse down event - Drag rectangle.
        /// </summary>
        private void MDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Only a left press starts a drag, and a second press during a drag is ignored.
            // Deselecting every sibling first matters: Deselect calls MLeave, which would end a
            // drag if dragInProgress were already true.
            if (e.ChangedButton == System.Windows.Input.MouseButton.Left && this.dragInProgress == false)
            {
                //perform change to the selected rectangle on this position           
                this.Focus();

                // Starting point for MMove's first delta.
                this.GlobalMouseDownX = e.GetPosition(null).X;
                this.GlobalMouseDownY = e.GetPosition(null).Y;

                //deselect any selected rectangle
                foreach (UIElement element in parentGrid.Children)
                {
                    if (element is IXControl)
                    {
                        ((IXControl)element).Deselect();
                    }
                }
                this.addAdorner();
                // Starts the 100 ms window in which MMove does nothing.
                this.mouseDownTime = DateTime.Now;
                this.dragInProgress = true;
                this.Select();
            }
        }

        /// <summary>
        /// Mouse up event - Release rectangle.
        /// </summary>
        private void MUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Ends a drag when the left button is released over the logo. The highlight is put
            // back because MMove removes it while moving.
            if (this.dragInProgress == true && e.ChangedButton == System.Windows.Input.MouseButton.Left
                && e.LeftButton == System.Windows.Input.MouseButtonState.Released)
            {
                bool dragHasBeenGoingOn = this.dragInProgressDone; //if the mouse did not move, this will be false
                this.dragInProgress = false;
                this.dragInProgressDone = false;
                Positioning.SetAutoGridPosition(this, this.parentGrid, dragHasBeenGoingOn);
                if (!this.isAdorned())
                    addAdorner();
            }
        }

        /// <summary>
        /// Same as MUp but for a release anywhere on the canvas; whichever handler runs first
        /// clears dragInProgress, so the other one does nothing.
        /// </summary>
        private void MParentUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (this.dragInProgress == true && e.ChangedButton == System.Windows.Input.MouseButton.Left
                && e.LeftButton == System.Windows.Input.MouseButtonState.Released)
            {
                bool dragHasBeenGoingOn = this.dragInProgressDone; //if the mouse did not move, this will be false
                this.dragInProgress = false;
                this.dragInProgressDone = false;
                Positioning.SetAutoGridPosition(this, this.parentGrid, dragHasBeenGoingOn);
                if (!this.isAdorned())
                    addAdorner();
            }
        }


        /// <summary>
        /// Mouse moves - create an additible margin for the current object mouse down position (horizontal and vertically), if mouse is moving.
        /// </summary>
        private void MMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Runs for every canvas mouse move but acts only during a drag. Screen Y grows
            // downward while VerticalPosition grows upward, hence the subtraction. Moving from
            // (200, 300) to (210, 290) adds 10 to both positions.
            if (this.dragInProgress == true)
            {
                double msMoved = DateTime.Now.Subtract(this.mouseDownTime).TotalMilliseconds;
                if (msMoved < 100)
                    return;
                this.dragInProgressDone = true;
                // The highlight is removed while dragging, so IsSelected is false during a drag.
                // MUp, MParentUp and MLeave put it back when the drag ends.
                this.removeAdorner();
                // Deltas are cast to int when added, and the stored point takes the full new
                // position.
                double moveX = e.GetPosition(null).X - this.GlobalMouseDownX;
                double moveY = e.GetPosition(null).Y - this.GlobalMouseDownY;
                this.GlobalMouseDownX = e.GetPosition(null).X;
                this.GlobalMouseDownY = e.GetPosition(null).Y;
                this.HorizontalPosition += (int)moveX;
                this.VerticalPosition -= (int)moveY;
                // Margins are rebuilt from the new positions before the guide lines and layout are
                // refreshed.
                ReDrawElementObject();

                SetXYline();

                this.UpdateLayout();
            }
        }

        /// <summary>
        /// Mouse enter event (do nothing).
        /// </summary>
        private void MEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
        }

        /// <summary>
        /// Mouse leave event - stop dragging.
        /// </summary>
        private void MLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Leaving the canvas ends a drag like a release does. Deselect calls this with null
            // arguments, which is fine because neither is read.
            if (this.dragInProgress == true)
            {
                bool dragHasBeenGoingOn = this.dragInProgressDone;
                this.dragInProgress = false; //back to defaults
                this.dragInProgressDone = false;
                Positioning.SetAutoGridPosition(this, this.parentGrid, dragHasBeenGoingOn);
                if (!this.isAdorned())
                    addAdorner();
            }
        }

        /// <summary>
        /// Changes rectangle margins.
        /// </summary>
        private void changeMargin(int top, int left, int right, int bottom)
        {
            double l, t, r, b;
            Thickness oldmargin = this.Margin;
            t = top == -1 ? oldmargin.Top : top;
            l = left == -1 ? oldmargin.Left : left;
            r = right == -1 ? oldmargin.Right : right;
            b = bottom == -1 ? oldmargin.Bottom : bottom;
            Thickness newmargin = new Thickness(l, t, r, b);
            this.Margin = newmargin;
        }

        /// <summary>
        /// Add adorned border.
        /// </summary>  
        private void addAdorner()
        {
            // The selection highlight is this stroke colour; isAdorned compares against the same
            // value.
            this.Stroke = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF1D70B7"));
        }

        /// <summary>
        /// Remove adorned border.
        /// </summary>   
        private void removeAdorner()
        {
            this.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.DarkGray);
        }

        /// <summary>
        /// Determines if the rectangle has an adorned border.
        /// </summary>    
        private bool isAdorned()
        {
            // Selection test by stroke colour. The cast relies on Stroke being a SolidColorBrush,
            // which holds for every stroke this class sets.
            bool adorned = false;
            System.Windows.Media.SolidColorBrush b = (System.Windows.Media.SolidColorBrush)this.Stroke;
            System.Windows.Media.Color selectedColor = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF1D70B7");
            if (b.Color == selectedColor)
                adorned = true;
            return adorned;
        }




        #region context menu

        /// <summary>
        /// The panel falls back to the grid's properties once this logo is gone. The guide lines,
        /// the canvas and panel handlers and the Infos.controlList entry go with it.
        /// </summary>
        private void ContextMenuItemDelete_Click(object sender, RoutedEventArgs e)
        {
            // Removed from the grid and the control list first, then the guide lines and the
            // canvas and panel handlers, so the shared canvas and text boxes stop calling into
            // this instance.
            this.parentGrid.Children.Remove(this);
            this.ctrlProperties.Model = this.parentGrid;
            this.ctrlProperties.SetType(ControlPropertiesType.Grid);
            this.Deselect();
            Infos.controlList.Remove(this);
            this.canvas.MainGrid.Children.Remove(XLine);
            this.canvas.MainGrid.Children.Remove(YLine);
            this.canvas.MouseMove -= this.MMove;
            this.canvas.MouseLeave -= this.MLeave;
            this.canvas.MouseUp -= this.MParentUp;
            this.ctrlProperties.textBoxValueLogoHorPos.TextChanged -= textBoxValueLogoHorPos_TextChanged;
            this.ctrlProperties.textBoxValueLogoVertPos.TextChanged -= textBoxValueLogoVertPos_TextChanged;
        }

        #endregion //context menu        











        /// <summary>
        /// Converts positions, alignment and rotation into margins within the main grid's MaxWidth
        /// by MaxHeight, with the origin at the lower-left. With positive WPF angles turning
        /// clockwise, 90 and 270 are swapped so field rotations turn counter-clockwise. In each
        /// case the anchor follows the point on the logo's unrotated bottom edge named by the
        /// alignment: left end, middle or right end.
        /// </summary>
        public void ReDrawElementObject()
        {
            int angle = 0;
            if (this.rotation == 90)
            {
                angle = 270;
            }
            else if (this.rotation == 270)
            {
                angle = 90;
            }
            else
            {
                angle = this.rotation;
            }
            RotateTransform rotate = new RotateTransform(angle);

            Thickness curMargin = this.Margin; //left, top, right, bottom
            // Starting from the current margin means an unmatched alignment or rotation leaves the
            // position where it is.
            double left = curMargin.Left;
            double top = curMargin.Top;
            double right = curMargin.Right;
            double bottom = curMargin.Bottom;

            switch (this.FieldAlign)
            {
                // Example at rotation 0: position (100, 50), size 80 x 40, extent 800 x 600 gives
                // left 100, top 510, right 620, bottom 50. When turned by 90 or 270, the footprint
                // is height wide and width tall, so those cases swap Width and Height.
                case FieldAlignEnum.Left:
                    if (this.rotation == 0)
                    {
                        left = this.HorizontalPosition;
                        top = this.canvas.MainGrid.MaxHeight - this.VerticalPosition - this.Height;
                        right = this.canvas.MainGrid.MaxWidth - (this.HorizontalPosition + this.Width);
                        bottom = this.VerticalPosition;
                    }
                    else if (this.rotation == 90)
                    {
                        left = this.HorizontalPosition - this.Height;
                        top = this.canvas.MainGrid.MaxHeight - this.VerticalPosition - this.Width;
                        right = this.canvas.MainGrid.MaxWidth - this.HorizontalPosition;
                        bottom = this.VerticalPosition;
                    }
                    else if (this.rotation == 180)
                    {
                        left = this.HorizontalPosition - this.Width;
                        top = this.canvas.MainGrid.MaxHeight - this.VerticalPosition;
                        right = this.canvas.MainGrid.MaxWidth - this.HorizontalPosition;
                        bottom = this.VerticalPosition - this.Height;
                    }
                    else if (this.rotation == 270)
                    {
                        left = this.HorizontalPosition;
                        top = this.canvas.MainGrid.MaxHeight - this.VerticalPosition;
                        right = this.canvas.MainGrid.MaxWidth - this.HorizontalPosition - this.Height;
                        bottom = this.VerticalPosition - this.Width;
                    }
                    break;

                // The anchor is the middle of the unrotated bottom edge, so half the width sits on
                // each side of it in whichever direction that edge ends up after rotation.
                case FieldAlignEnum.Center:
                    if (this.rotation == 0)
                    {
                        left = this.HorizontalPosition - this.Width / 2;
                        top = this.canvas.MainGrid.MaxHeight - this.VerticalPosition - this.Height;
                        right = this.canvas.MainGrid.MaxWidth - (this.HorizontalPosition + this.Width / 2);
                        bottom = this.VerticalPosition;
                    }
                    else if (this.rotation == 90)
                    {
                        left = this.HorizontalPosition - this.Height;
                        top = this.canvas.MainGrid.MaxHeight - this.VerticalPosition - this.Width / 2;
                        right = this.canvas.MainGrid.MaxWidth - this.HorizontalPosition;
                        bottom = this.VerticalPosition - this.Width / 2;
                    }
                    else if (this.rotation == 180)
                    {
                        left = this.HorizontalPosition - this.Width / 2;
                        top = this.canvas.MainGrid.MaxHeight - this.VerticalPosition;
                        right = this.canvas.MainGrid.MaxWidth - (this.HorizontalPosition + this.Width / 2);
                        bottom = this.VerticalPosition - this.Height;
                    }
                    else if (this.rotation == 270)
                    {
                        left = this.HorizontalPosition;
                        top = this.canvas.MainGrid.MaxHeight - this.VerticalPosition - this.Width / 2;
                        right = this.canvas.MainGrid.MaxWidth - this.HorizontalPosition - this.Height;
                        bottom = this.VerticalPosition - this.Width / 2;
                    }
                    break;

                // The anchor is the unrotated lower-right corner, which ends at the top-right for
                // 90, the top-left for 180 and the bottom-left for 270.
                case FieldAlignEnum.Right:
                    if (this.rotation == 0)
                    {
                        left = this.HorizontalPosition - this.Width;
                        top = this.canvas.MainGrid.MaxHeight - this.VerticalPosition - this.Height;
                        right = this.canvas.MainGrid.MaxWidth - this.HorizontalPosition;
                        bottom = this.VerticalPosition;
                    }
                    else if (this.rotation == 90)
                    {
                        left = this.HorizontalPosition - this.Height;
                        top = this.canvas.MainGrid.MaxHeight - this.VerticalPosition;
                        right = this.canvas.MainGrid.MaxWidth - this.HorizontalPosition;
                        bottom = this.VerticalPosition - this.Width;
                    }
                    else if (this.rotation == 180)
                    {
                        left = this.HorizontalPosition;
                        top = this.canvas.MainGrid.MaxHeight - this.VerticalPosition;
                        right = this.canvas.MainGrid.MaxWidth - this.HorizontalPosition - this.Width;
                        bottom = this.VerticalPosition - this.Height;
                    }
                    else if (this.rotation == 270)
                    {
                        left = this.HorizontalPosition;
                        top = this.canvas.MainGrid.MaxHeight - this.VerticalPosition - this.Width;
                        right = this.canvas.MainGrid.MaxWidth - this.HorizontalPosition - this.Height;
                        bottom = this.VerticalPosition;
                    }
                    break;
            }
            Thickness newMargin = new Thickness(left, top, right, bottom);
            // A LayoutTransform, unlike a render transform, makes layout use the rotated bounds,
            // which the swapped Width and Height margins above expect.
            this.LayoutTransform = rotate;
            this.Margin = newMargin;
        }

        /// <summary>
        /// Single-item menu; Delete goes to ContextMenuItemDelete_Click.
        /// </summary>
        public void ContextMenuCreate()
        {
            var contextMenu = new ContextMenu();
            this.ContextMenu = contextMenu;
            // add menu items to context menu

            // delete item
            var contextMenuItemDelete = new MenuItem();
            contextMenuItemDelete.Header = "Delete";
            contextMenuItemDelete.Click += new RoutedEventHandler(this.ContextMenuItemDelete_Click);
            contextMenu.Items.Add(contextMenuItemDelete);
        }

        /// <summary>
        /// Called on every IXControl in the grid, this one included, whenever any control is
        /// selected; ends a drag, clears the highlight and collapses the guide lines.
        /// </summary>
        public void Deselect()
        {
            // MLeave ends any drag and restores the highlight, so the highlight is removed after it.
            this.MLeave(null, null);
            if (isAdorned())
                this.removeAdorner();
            this.HideXYline();
        }

        /// <summary>
        /// Takes over the shared panel, switches it to the image layout and rebinds it, but does
        /// not add the highlight; MDown adds it before this call and the other selection methods
        /// after it.
        /// </summary>
        public void Select()
        {
            this.ctrlProperties.Model = this;
            this.ctrlProperties.SetType(ControlPropertiesType.Image);
            this.InitLogoFieldPropertiesBind();
            this.SetXYline();
        }
        
        /// <summary>
        /// Converts the anchor to main grid coordinates: with MaxHeight 600 and position (100, 50),
        /// XLine spans the full width at y 550 and YLine spans the full height at x 100.
        /// </summary>
        public void SetXYline()
        {
            this.XLine.X1 = 0;
            this.XLine.Y1 = this.canvas.MainGrid.MaxHeight - this.VerticalPosition;
            this.XLine.X2 = this.canvas.MainGrid.MaxWidth;
            this.XLine.Y2 = this.canvas.MainGrid.MaxHeight - this.VerticalPosition;
            this.YLine.X1 = this.HorizontalPosition;
            this.YLine.Y1 = 0;
            this.YLine.X2 = this.HorizontalPosition;
            this.YLine.Y2 = this.canvas.MainGrid.MaxHeight;
        }

        /// <summary>
        /// Re-adds both lines to the main grid, so they must not still be in it; an element that
        /// already has a panel parent cannot be added to another Children collection.
        /// </summary>
        public override void RestoreXYLine()
        {
            this.SetXYline();
            this.canvas.MainGrid.Children.Add(XLine);
            this.canvas.MainGrid.Children.Add(YLine);
        }

        /// <summary>
        /// Collapses both lines to zero length at the origin instead of removing them, so SetXYline
        /// can show them again without re-adding.
        /// </summary>
        public  override void HideXYline()
        {
            this.YLine.X1 = 0;
            this.YLine.Y1 = 0;
            this.YLine.X2 = 0;
            this.YLine.Y2 = 0;
            this.XLine.X1 = 0;
            this.XLine.Y1 = 0;
            this.XLine.X2 = 0;
            this.XLine.Y2 = 0;
        }

        /// <summary>
        /// Highlighted means selected; the position text box handlers use this to ignore edits
        /// meant for other logos.
        /// </summary>
        public bool IsSelected()
        {
            return isAdorned();
        }

        /// <summary>
        /// Same selection steps as SelectElementInViewItemsList, then SetCoordinatesPropsFromDrag
        /// recomputes the positions from the current margin and the mouse offset from the last
        /// stored press point.
        /// </summary>
        public void SelectThisDeselectOthers()
        {
            foreach (UIElement element in this.parentGrid.Children)
            {
                if (element is IXControl)
                {
                    ((IXControl)element).Deselect();
                }
            }
            // A logo that has no parent is still deselected with the others but is not selected or
            // highlighted.
            if (this.Parent != null)
            {
                this.Select();
                if (!this.isAdorned())
                    addAdorner();
            }
            this.UpdateLayout();

            this.SetCoordinatesPropsFromDrag();
        }

        /// <summary>
        /// Selects this logo without recomputing its positions; every other IXControl in the grid
        /// is deselected first.
        /// </summary>
        public void SelectElementInViewItemsList()
        {
            foreach (UIElement element in this.parentGrid.Children)
            {
                if (element is IXControl)
                {
                    ((IXControl)element).Deselect();
                }
            }
            if (this.Parent != null)
            {
                this.Select();
                if (!this.isAdorned())
                    addAdorner();
            }
            this.UpdateLayout();
        }

        #region Properties

        /// <summary>
        /// Reads and writes the Grid.Row attached property of this element; Column, RowSpan and
        /// ColumnSpan below follow the same pattern.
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
        /// Accepts -359 to 359 degrees; an unchanged or out-of-range value is ignored, with no
        /// redraw or event. UIRotation is raised too because its getter returns this value.
        /// </summary>
        [Obfuscation(Feature = "preserve-name-binding")]
        public int Rotation
        {
            get { return this.rotation; }
            set
            {
                if (value > -360 && value < 360 && this.rotation != value)
                {
                    this.rotation = value;
                    this.ReDrawElementObject();
                    OnPropertyChanged("Rotation");
                    OnPropertyChanged("UIRotation");
                }
            }
        }

        /// <summary>
        /// Rotation as set from the UI: after the change it lays out and re-snaps to the grid
        /// through SetAutoGridPosition with false, marking no drag.
        /// </summary>
        [Obfuscation(Feature = "preserve-name-binding")]
        public int UIRotation
        {
            get { return this.Rotation; }
            set
            {
                this.Rotation = value;
                this.UpdateLayout();
                Positioning.SetAutoGridPosition(this, this.parentGrid, false);
            }
        }

        /// <summary>
        /// Always reports false and ignores writes.
        /// </summary>
        [Obfuscation(Feature = "preserve-name-binding")]
        public bool AutoHeight
        {
            get { return false; }
            set
            {
            }
        }

        /// <summary>
        /// 1 when the logo is not Visible (Hidden or Collapsed), else 0. Only 0 and 1 are accepted
        /// on set, and 1 collapses the element so it also gives up its layout space.
        /// </summary>
        [Obfuscation(Feature = "preserve-name-binding")]
        public int Hidden
        {
            get
            {
                if (this.Visibility != Visibility.Visible) return 1;
                else return 0;
            }
            set
            {
                if (value < 0 || value > 1) return;
                this.Visibility = value == 0 ? Visibility.Visible : Visibility.Collapsed;
                OnPropertyChanged("Hidden");
            }
        }
        #endregion //properties

        #region On Property Changed
        /// <summary>
        /// On property changed.
        /// </summary>
        private void OnPropertyChanged(string info)
        {
            // Does nothing when no handler is attached.
            if (this.PropertyChanged != null) this.PropertyChanged(this, new PropertyChangedEventArgs(info));
        }
        #endregion //on property changed

    }
}
