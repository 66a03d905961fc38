/*
 * Builds and edits a layout of text, logo and barcode fields that live as children of MainGrid.
 * The list constructor turns PP54Rectangle records into field controls through AddItemInCanvas and
 * the three Parse*Element methods, and a drag and drop adds a new field with the lowest free field
 * number. Every field added is also put in the shared Infos.controlList, and the properties panel
 * in ctrlProperties is pointed at either the grid or a field. Saving goes the other way, from grid
 * children to PP54LayoutData written as a .lyt file. A CanvasInfo snapshot taken after a load or a
 * save is compared on close to decide whether to warn about lost data, while Window_Loaded and the
 * scroll handler keep the control's maximum size equal to the grid limits plus the surrounding
 * chrome.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using Microsoft.Win32;
using PP54LayoutEditor.CustomControls;
using PP54LayoutEditor.Parser;
using PP54LayoutEditor.DataType;
using PP54LayoutEditor.DataValues;
using System.Windows.Controls.Primitives;

namespace PP54LayoutEditor
{
	/// <summary>
	/// Logica di interazione per MyCanvas.xaml
	/// </summary>
  [global::System.Reflection.Obfuscation(Feature = "preserve-name-binding")]
	public partial class MyCanvas : UserControl
	{
    /// <summary>
    /// Snapshot taken right after a load or a save. CheckSaveNeeded and CheckClose compare it with
    /// the current state through IsEqual; null means nothing has been saved yet, so any state
    /// counts as changed.
    /// </summary>
    public CanvasInfo savedCanvasInfo;
    /// <summary>
    /// When true, CheckClose returns true at once without comparing or prompting. DoClose and
    /// ForceClose set it before calling Close, because Close goes through Canvas1_Closing, which
    /// calls CheckClose again.
    /// </summary>
    private bool forceClose;
    /// <summary>
    /// Set only by the file-name constructor. Window_Loaded clears it after taking the saved
    /// snapshot, so a non-null value marks a canvas whose first load has not yet been handled.
    /// </summary>
    [global::System.Reflection.Obfuscation(Feature = "preserve-name-binding")]
    private string openFileName;
    /// <summary>
    /// Requested grid width rounded to an integer, or -1 when the width was NaN and the grid is
    /// unlimited. Window_Loaded reads -1 to remove the width limit on a new canvas; ReqHeight works
    /// the same way for height.
    /// </summary>
    [global::System.Reflection.Obfuscation(Feature = "preserve-name-binding")]
    public int ReqWidth { get; set; }
    [global::System.Reflection.Obfuscation(Feature = "preserve-name-binding")]
    public int ReqHeight { get; set; }
    [global::System.Reflection.Obfuscation(Feature = "preserve-name-binding")]
    public Thickness ReqMargin { get; set; }
    /// <summary>
    /// Static, so one flag is shared by every MyCanvas: while one canvas shows its close prompt,
    /// CheckClose on any other changed canvas returns false without asking.
    /// </summary>
    private static bool checkCloseInProgress;
    /// <summary>
    /// True after the two sizing constructors and false after the file-name constructor;
    /// Window_Loaded acts on it once and then clears it.
    /// </summary>
    private bool createNewFlag;
    /// <summary>
    /// Starts true in every constructor and becomes false only when a record fails to parse in the
    /// list constructor, which tells the caller the layout could not be opened.
    /// </summary>
    public bool LayoutOpened;
    private ControlProperties ctrlProperties;
    private LayoutMeasureUnitData measureUnit;

    /// <summary>
    /// Width and height this control takes around ScrollViewer1, measured in Window_Loaded as the
    /// control's actual size minus the scroll viewer's actual size. Example: a control 820 wide
    /// holding a viewer 800 wide gives 20.
    /// </summary>
    private double winxborder;
    private double winyborder;
    /// <summary>
    /// System scroll bar thickness, added to the matching maximum size only while that bar is
    /// visible.
    /// </summary>
    private double barxborder;
    private double baryborder;
    /// <summary>
    /// Last left-button MouseUp args seen by MainGrid_MouseUp. Canvas1_MouseUp compares the args it
    /// receives with this value to tell whether the release already went through the grid.
    /// </summary>
    private MouseButtonEventArgs gridMouseUpEvent;
    /// <summary>
    /// Set by Canvas1_PreviewMouseDown on a left press and cleared on a left release, so
    /// Canvas1_MouseUp deselects only after a press that started on this control.
    /// </summary>
    public bool _mouseWasDown;

    public bool CurrentXmlIsProject { get; set; }
    /// <summary>
    /// Path used by PerformSave; when it is null, the save opens a Save As dialog instead. It is
    /// set by the list constructor and after each successful Save As.
    /// </summary>
    public string CurrentLayoutFileName { get; set; }

    public ControlProperties CtrlProperties => ctrlProperties;

    /// <summary>
    /// Set by Canvas1_Closing once a close has been accepted.
    /// </summary>
    public bool IsClosed { get; set; }

    /// <summary>
    /// Only loads the XAML. This constructor adds no context menu, size limits or properties
    /// binding, and ctrlProperties stays null.
    /// </summary>
    public MyCanvas()
		{
      ctrlProperties = null;
      LayoutOpened = true;
      InitializeComponent();
    }

		/// <summary>
		/// Creates an empty canvas of the given size. CanvasInit runs after ctrlProperties is
		/// assigned, because its final Select call uses the properties panel. createNewFlag makes
		/// Window_Loaded lift the size limit on any side given as NaN.
		/// </summary>
		public MyCanvas( double width, double height, ref ControlProperties ctrl, LayoutMeasureUnitData layoutMeasureUnit )			
    {
      ctrlProperties = ctrl;
      LayoutOpened = true;
      measureUnit = layoutMeasureUnit;
      CanvasInit( width, height, new Thickness( 0, 0, 0, 0 ) );

      // When height is NaN, row 0 of MainGrid gets a fixed height of 100 instead of sizing with
      // the unlimited grid.
      if ( double.IsNaN( height ) ) {
        MainGrid.RowDefinitions[ 0 ].Height = new GridLength( 100 );
      }

      openFileName = null;
      CurrentLayoutFileName = null;
      createNewFlag = true;
    }

    /// <summary>
    /// Builds a canvas from parsed layout records. The control stays hidden while the fields are
    /// created and is shown again on both outcomes. Each record goes through AddItemInCanvas, and
    /// the first record that fails stops the loop.
    /// </summary>
    public MyCanvas( double width, double height, List<PP54Rectangle> ppld, string filename, ref ControlProperties ctrl, LayoutMeasureUnitData layoutMeasureUnit )
    {
      bool  bOpenFail = false;
      LayoutOpened = true;

      ctrlProperties = ctrl;
      measureUnit = layoutMeasureUnit;

      CanvasInit( width, height, new Thickness( 0, 0, 0, 0 ) );

      if ( double.IsNaN( height ) ) {
        MainGrid.RowDefinitions[ 0 ].Height = new GridLength( 100 );
      }

      openFileName = null;
      // Keeps the source path, so a later PerformSave writes back to the same file without a
      // dialog.
      CurrentLayoutFileName = filename;
      createNewFlag = true;
      Visibility = Visibility.Hidden;

      // A null list gives an empty canvas, which still follows the success branch below.
      if ( ppld != null ) {
        foreach ( PP54Rectangle item in ppld ) {
          if ( !AddItemInCanvas( item ) ) {
            bOpenFail = true;
            break;
          }
        }
      }
      // On failure, every field already added is removed from both Infos.controlList and the grid,
      // so nothing from a partly read file remains. The children are copied with ToList first, so
      // the loop walks a fixed list while the grid changes.
      if ( bOpenFail ) {
        LayoutOpened = false;
        foreach ( UIElement x in MainGrid.Children.Cast<UIElement>().ToList() ) {
          if ( x is IXControl ) {
            Infos.controlList.Remove( x );
            MainGrid.Children.Remove( x );
          }
        }

        Visibility = Visibility.Visible;

        MessageBox.Show( "Unable to open the selected file", "Error", MessageBoxButton.OK, MessageBoxImage.Error );
      }
      else {
        // Every field is deselected and the canvas itself is selected, which leaves the properties
        // panel on the grid rather than on a field.
        Visibility = Visibility.Visible;
        // Remuve Select from Controls;
        foreach ( UIElement x in MainGrid.Children ) {
          if ( x is IXControl ) {
            // Elimina la selezione degli controlli
            ( x as IXControl ).Deselect();
          }
        }
        Select();
      }
    }

    /// <summary>
    /// Canvas for a file opened by name. It starts at 300 by 300 with those sizes as limits, and
    /// createNewFlag is false, so Window_Loaded keeps the limits. openFileName makes Window_Loaded
    /// take the saved snapshot.
    /// </summary>
    public MyCanvas( string filename, bool isProject, ref ControlProperties ctrl )
    {
      ctrlProperties = ctrl;
      LayoutOpened = true;

      CanvasInit( 300, 300, new Thickness( 0, 0, 0, 0 ) );

      /* conservo il nome del file si pagina Xaml */
      openFileName = filename;

      createNewFlag = false;
    }

    /// <summary>
    /// Shared setup for the three parameterised constructors; each of them assigns ctrlProperties
    /// before calling it. InitializeComponent must come first because it creates MainGrid, which
    /// InitSize uses, and Select comes last so the properties panel ends up on the finished grid.
    /// </summary>
    private void CanvasInit( double width, double height, Thickness pageMargin )
		{
      forceClose = false;
      IsClosed = false;

      InitializeComponent();
      ContextMenuCreate();

      InitSize( width, height, pageMargin );
      barxborder = SystemParameters.VerticalScrollBarWidth;
      baryborder = SystemParameters.HorizontalScrollBarHeight;

      Select();
    }

    /// <summary>
    /// Stores the requested page size and applies it to MainGrid. A NaN side becomes -1 with an
    /// unlimited maximum. A number is rounded with Convert.ToInt32, which goes to the nearest
    /// integer with halves to the even one: 210.6 gives 211 and 210.5 gives 210. MainGrid keeps the
    /// unrounded value as its maximum.
    /// </summary>
    public void InitSize( double width, double height, Thickness pageMargin )
    {
      /* salva i dati relativi alla pagina per successive operazioni di zoom */
      ReqMargin = pageMargin;

      /* 
       * se Width oppure Height = Nan, la dimensione massima
       * della griglia non viene limitata
       */
      if ( double.IsNaN( width ) ) {
        ReqWidth = -1;
        MainGrid.MaxWidth = double.PositiveInfinity;
      }
      else {
        ReqWidth = Convert.ToInt32( width );
        MainGrid.MaxWidth = width;
      }
      if ( double.IsNaN( height ) ) {
        ReqHeight = -1;
        MainGrid.MaxHeight = double.PositiveInfinity;
      }
      else {
        ReqHeight = Convert.ToInt32( height );
        MainGrid.MaxHeight = height;
      }

      // Width and Height take the raw values, so a NaN side lets WPF size the grid to its content.
      MainGrid.Width = width;
      MainGrid.Height = height;
    }

    /// <summary>
    /// Seleziona l'oggetto MyCanvas
    /// </summary>
    private void Select()
    {
			/* 
			 * associa il modello al controllo delle proprieta' (visualizza
			 * le proprietà dell'oggetto selezionato).
			 */
      ctrlProperties.Model = MainGrid;
      // The panel gets the grid as its model and the type Empty. UpdateLayout then forces a layout
      // pass, so sizes read right after a selection are current.
      ctrlProperties.SetType( ControlPropertiesType.Empty );

      UpdateLayout();
    }

    /// <summary>
    /// Context menu "Properties". It clears every field selection and shows the canvas properties,
    /// running the same steps as DisplayCanvasPoperties.
    /// </summary>
    private void ContextMenuItemProp_Click( object sender, RoutedEventArgs e )
		{
      // Remuve Select from Controls;
      foreach ( UIElement x in MainGrid.Children ) {
        if ( x is IXControl ) {
          // Elimina la selezione degli controlli
          ( x as IXControl ).Deselect();
        }
      }

      Select();
    }

    /// <summary>
    /// Public form of the same deselect-then-Select steps, for callers outside this control.
    /// </summary>
    public void DisplayCanvasPoperties()
		{
			// Remuve Select from Controls;
			foreach (UIElement x in MainGrid.Children) {
				if (x is IXControl) {
					// Elimina la selezione degli controlli
					(x as IXControl).Deselect();
				}
			}

			Select();

		}

    /// <summary>
    /// UpdateLayout refreshes MainGrid.DesiredSize, and the control is pinned to that size for one
    /// more layout pass. Width and Height then go back to NaN so the control follows its content
    /// again. Window_Loaded is called with null arguments to measure the borders and reset the
    /// maximum size; if openFileName is null by then, it also calls Infos.ResetCounters.
    /// </summary>
    private void ContextMenuItemAutoSize_Click( object sender, RoutedEventArgs e )
    {
      /* Esegue un update prima per forzare il ricalcolo delle dimensioni */
      UpdateLayout();

      /* 
       * in modo da poter ottenere calcolare la nuova dimensione 
       * della finestra.
       */
      Height = MainGrid.DesiredSize.Height;
      Width = MainGrid.DesiredSize.Width;

      UpdateLayout();

      Height = double.NaN;
      Width = double.NaN;

      Window_Loaded( null, null );
    }

    /// <summary>
    /// Builds the two-item context menu in code. Only CanvasInit calls it, so the parameterless
    /// constructor leaves the control without this menu.
    /// </summary>
    private void ContextMenuCreate()
    {
      ContextMenu = new ContextMenu();

      MenuItem contextMenuItemProp = new MenuItem {
        Header = "Properties"
      };
      contextMenuItemProp.Click += new RoutedEventHandler( ContextMenuItemProp_Click );
      ContextMenu.Items.Add( contextMenuItemProp );

      MenuItem contextMenuItemAutoSize = new MenuItem {
        Header = "AutoSize Window"
      };
      contextMenuItemAutoSize.Click += new RoutedEventHandler( ContextMenuItemAutoSize_Click );
      ContextMenu.Items.Add( contextMenuItemAutoSize );
    }

    /// <summary>
    /// Fills a TextRectangle from one record. It returns false at the first value that does not
    /// parse or is not a known code, leaving txtx partly filled, and AddItemInCanvas then discards
    /// it. Number is read as hexadecimal with the invariant culture, so "1A" gives field 26;
    /// positions, style, font index and height are decimal.
    /// </summary>
    private bool ParseTextElement( TextRectangle txtx, PP54Rectangle item )
    {
      int fieldNumber;
      if ( !int.TryParse( item.Number, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out fieldNumber ) )
      {
        return false;
      }
      txtx.FieldNumber = fieldNumber;

      int verticalPosition;
      if ( !int.TryParse( item.VerticalPosition, out verticalPosition ) )
      {
        return false;
      }
      txtx.VerticalPosition = verticalPosition;

      int horizontalPosition;
      if ( !int.TryParse( item.HorizontalPosition, out horizontalPosition ) )
      {
        return false;
      }
      txtx.HorizontalPosition = horizontalPosition;

      // Choice selects the TrueType encoding from the letters A, B or C; any other value fails the
      // record.
      switch ( item.Choice )
      {
        case "A": txtx.FontType = FontTypeEnum.TrueTypeASCII; break;
        case "B": txtx.FontType = FontTypeEnum.TrueTypeUTF8; break;
        case "C": txtx.FontType = FontTypeEnum.TrueTypeUTF16; break;
        default: return false;
      }

      int option_A;
      if ( !int.TryParse( item.Option_A, out option_A ) )
      {
        return false;
      }
      // The parsed number becomes the enum value as is, so "2" gives the FontStyleEnum member
      // whose value is 2.
      txtx.FontStyle = ( FontStyleEnum )option_A;

      int option_B;
      if ( !int.TryParse( item.Option_B, out option_B ) )
      {
        return false;
      }
      txtx.FontIndex = option_B;

      switch ( item.Orientation )
      {
        case "1":
          txtx.FieldAlign = FieldAlignEnum.Left;
          txtx.FieldRotation = FieldRotationEnum.Normal;
          txtx.PrintMode = FieldPrintModeEnum.Normal;
          break;
        case "2":
          txtx.FieldAlign = FieldAlignEnum.Left;
          txtx.FieldRotation = FieldRotationEnum.Normal;
          txtx.PrintMode = FieldPrintModeEnum.Negative;
          break;
        case "3":
          txtx.FieldAlign = FieldAlignEnum.Left;
          txtx.FieldRotation = FieldRotationEnum.Deg_90;
          txtx.PrintMode = FieldPrintModeEnum.Normal;
          break;
        case "4":
          txtx.FieldAlign = FieldAlignEnum.Left;
          txtx.FieldRotation = FieldRotationEnum.Deg_90;
          txtx.PrintMode = FieldPrintModeEnum.Negative;
          break;
        case "5":
          txtx.FieldAlign = FieldAlignEnum.Left;
          txtx.FieldRotation = FieldRotationEnum.Deg_180;
          txtx.PrintMode = FieldPrintModeEnum.Normal;
          break;
        case "6":
          txtx.FieldAlign = FieldAlignEnum.Left;
          txtx.FieldRotation = FieldRotationEnum.Deg_180;
          txtx.PrintMode = FieldPrintModeEnum.Negative;
          break;
        case "7":
          txtx.FieldAlign = FieldAlignEnum.Left;
          txtx.FieldRotation = FieldRotationEnum.Deg_270;
          txtx.PrintMode = FieldPrintModeEnum.Normal;
          break;
        case "8":
          txtx.FieldAlign = FieldAlignEnum.Left;
          txtx.FieldRotation = FieldRotationEnum.Deg_270;
          txtx.PrintMode = FieldPrintModeEnum.Negative;
          break;

        case "A":
          txtx.FieldAlign = FieldAlignEnum.Center;
          txtx.FieldRotation = FieldRotationEnum.Normal;
          txtx.PrintMode = FieldPrintModeEnum.Normal;
          break;
        case "B":
          txtx.FieldAlign = FieldAlignEnum.Center;
          txtx.FieldRotation = FieldRotationEnum.Normal;
          txtx.PrintMode = FieldPrintModeEnum.Negative;
          break;
        case "C":
          txtx.FieldAlign = FieldAlignEnum.Center;
          txtx.FieldRotation = FieldRotationEnum.Deg_90;
          txtx.PrintMode = FieldPrintModeEnum.Normal;
          break;
        case "D":
          txtx.FieldAlign = FieldAlignEnum.Center;
          txtx.FieldRotation = FieldRotationEnum.Deg_90;
          txtx.PrintMode = FieldPrintModeEnum.Negative;
          break;
        case "E":
          txtx.FieldAlign = FieldAlignEnum.Center;
          txtx.FieldRotation = FieldRotationEnum.Deg_180;
          txtx.PrintMode = FieldPrintModeEnum.Normal;
          break;
        case "F":
          txtx.FieldAlign = FieldAlignEnum.Center;
          txtx.FieldRotation = FieldRotationEnum.Deg_180;
          txtx.PrintMode = FieldPrintModeEnum.Negative;
          break;
        case "G":
          txtx.FieldAlign = FieldAlignEnum.Center;
          txtx.FieldRotation = FieldRotationEnum.Deg_270;
          txtx.PrintMode = FieldPrintModeEnum.Normal;
          break;
        case "H":
          txtx.FieldAlign = FieldAlignEnum.Center;
          txtx.FieldRotation = FieldRotationEnum.Deg_270;
          txtx.PrintMode = FieldPrintModeEnum.Negative;
          break;

        case "I":
          txtx.FieldAlign = FieldAlignEnum.Right;
          txtx.FieldRotation = FieldRotationEnum.Normal;
          txtx.PrintMode = FieldPrintModeEnum.Normal;
          break;
        case "J":
          txtx.FieldAlign = FieldAlignEnum.Right;
          txtx.FieldRotation = FieldRotationEnum.Normal;
          txtx.PrintMode = FieldPrintModeEnum.Negative;
          break;
        case "K":
          txtx.FieldAlign = FieldAlignEnum.Right;
          txtx.FieldRotation = FieldRotationEnum.Deg_90;
          txtx.PrintMode = FieldPrintModeEnum.Normal;
          break;
        case "L":
          txtx.FieldAlign = FieldAlignEnum.Right;
          txtx.FieldRotation = FieldRotationEnum.Deg_90;
          txtx.PrintMode = FieldPrintModeEnum.Negative;
          break;
        case "M":
          txtx.FieldAlign = FieldAlignEnum.Right;
          txtx.FieldRotation = FieldRotationEnum.Deg_180;
          txtx.PrintMode = FieldPrintModeEnum.Normal;
          break;
        case "N":
          txtx.FieldAlign = FieldAlignEnum.Right;
          txtx.FieldRotation = FieldRotationEnum.Deg_180;
          txtx.PrintMode = FieldPrintModeEnum.Negative;
          break;
        case "O":
          txtx.FieldAlign = FieldAlignEnum.Right;
          txtx.FieldRotation = FieldRotationEnum.Deg_270;
          txtx.PrintMode = FieldPrintModeEnum.Normal;
          break;
        case "P":
          txtx.FieldAlign = FieldAlignEnum.Right;
          txtx.FieldRotation = FieldRotationEnum.Deg_270;
          txtx.PrintMode = FieldPrintModeEnum.Negative;
          break;
        default: return false;
      }

      int height;
      if ( !int.TryParse( item.Height, out height ) )
      {
        return false;
      }
      // Height is cast straight to FontSizeEnum, in the same way as the style above.
      txtx.FontSize = ( FontSizeEnum )height;

      // CommonData becomes the text content with no parsing or check.
      txtx.TextValue = item.CommonData;

      return true;
    }

    /// <summary>
    /// Logo records use the hex field number, the same orientation table as text, decimal
    /// positions, and CommonData as the logo number. Unlike text, orientation is checked here
    /// before the positions.
    /// </summary>
    private bool ParseLogoElement( LogoRectangle picx, PP54Rectangle item )
    {
      int fieldNumber;
      if ( !int.TryParse( item.Number, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out fieldNumber ) )
      {
        return false;
      }
      picx.FieldNumber = fieldNumber;

      switch ( item.Orientation )
      {
        case "1":
          picx.FieldAlign = FieldAlignEnum.Left;
          picx.FieldRotation = FieldRotationEnum.Normal;
          picx.PrintMode = FieldPrintModeEnum.Normal;
          break;
        case "2":
          picx.FieldAlign = FieldAlignEnum.Left;
          picx.FieldRotation = FieldRotationEnum.Normal;
          picx.PrintMode = FieldPrintModeEnum.Negative;
          break;
        case "3":
          picx.FieldAlign = FieldAlignEnum.Left;
          picx.FieldRotation = FieldRotationEnum.Deg_90;
          picx.PrintMode = FieldPrintModeEnum.Normal;
          break;
        case "4":
          picx.FieldAlign = FieldAlignEnum.Left;
          picx.FieldRotation = FieldRotationEnum.Deg_90;
          picx.PrintMode = FieldPrintModeEnum.Negative;
          break;
        case "5":
          picx.FieldAlign = FieldAlignEnum.Left;
          picx.FieldRotation = FieldRotationEnum.Deg_180;
          picx.PrintMode = FieldPrintModeEnum.Normal;
          break;
        case "6":
          picx.FieldAlign = FieldAlignEnum.Left;
          picx.FieldRotation = FieldRotationEnum.Deg_180;
          picx.PrintMode = FieldPrintModeEnum.Negative;
          break;
        case "7":
          picx.FieldAlign = FieldAlignEnum.Left;
          picx.FieldRotation = FieldRotationEnum.Deg_270;
          picx.PrintMode = FieldPrintModeEnum.Normal;
          break;
        case "8":
          picx.FieldAlign = FieldAlignEnum.Left;
          picx.FieldRotation = FieldRotationEnum.Deg_270;
          picx.PrintMode = FieldPrintModeEnum.Negative;
          break;

        case "A":
          picx.FieldAlign = FieldAlignEnum.Center;
          picx.FieldRotation = FieldRotationEnum.Normal;
          picx.PrintMode = FieldPrintModeEnum.Normal;
          break;
        case "B":
          picx.FieldAlign = FieldAlignEnum.Center;
          picx.FieldRotation = FieldRotationEnum.Normal;
          picx.PrintMode = FieldPrintModeEnum.Negative;
          break;
        case "C":
          picx.FieldAlign = FieldAlignEnum.Center;
          picx.FieldRotation = FieldRotationEnum.Deg_90;
          picx.PrintMode = FieldPrintModeEnum.Normal;
          break;
        case "D":
          picx.FieldAlign = FieldAlignEnum.Center;
          picx.FieldRotation = FieldRotationEnum.Deg_90;
          picx.PrintMode = FieldPrintModeEnum.Negative;
          break;
        case "E":
          picx.FieldAlign = FieldAlignEnum.Center;
          picx.FieldRotation = FieldRotationEnum.Deg_180;
          picx.PrintMode = FieldPrintModeEnum.Normal;
          break;
        case "F":
          picx.FieldAlign = FieldAlignEnum.Center;
          picx.FieldRotation = FieldRotationEnum.Deg_180;
          picx.PrintMode = FieldPrintModeEnum.Negative;
          break;
        case "G":
          picx.FieldAlign = FieldAlignEnum.Center;
          picx.FieldRotation = FieldRotationEnum.Deg_270;
          picx.PrintMode = FieldPrintModeEnum.Normal;
          break;
        case "H":
          picx.FieldAlign = FieldAlignEnum.Center;
          picx.FieldRotation = FieldRotationEnum.Deg_270;
          picx.PrintMode = FieldPrintModeEnum.Negative;
          break;

        case "I":
          picx.FieldAlign = FieldAlignEnum.Right;
          picx.FieldRotation = FieldRotationEnum.Normal;
          picx.PrintMode = FieldPrintModeEnum.Normal;
          break;
        case "J":
          picx.FieldAlign = FieldAlignEnum.Right;
          picx.FieldRotation = FieldRotationEnum.Normal;
          picx.PrintMode = FieldPrintModeEnum.Negative;
          break;
        case "K":
          picx.FieldAlign = FieldAlignEnum.Right;
          picx.FieldRotation = FieldRotationEnum.Deg_90;
          picx.PrintMode = FieldPrintModeEnum.Normal;
          break;
        case "L":
          picx.FieldAlign = FieldAlignEnum.Right;
          picx.FieldRotation = FieldRotationEnum.Deg_90;
          picx.PrintMode = FieldPrintModeEnum.Negative;
          break;
        case "M":
          picx.FieldAlign = FieldAlignEnum.Right;
          picx.FieldRotation = FieldRotationEnum.Deg_180;
          picx.PrintMode = FieldPrintModeEnum.Normal;
          break;
        case "N":
          picx.FieldAlign = FieldAlignEnum.Right;
          picx.FieldRotation = FieldRotationEnum.Deg_180;
          picx.PrintMode = FieldPrintModeEnum.Negative;
          break;
        case "O":
          picx.FieldAlign = FieldAlignEnum.Right;
          picx.FieldRotation = FieldRotationEnum.Deg_270;
          picx.PrintMode = FieldPrintModeEnum.Normal;
          break;
        case "P":
          picx.FieldAlign = FieldAlignEnum.Right;
          picx.FieldRotation = FieldRotationEnum.Deg_270;
          picx.PrintMode = FieldPrintModeEnum.Negative;
          break;

        default:
          return false;
      }

      int verticalPosition;
      if ( !int.TryParse( item.VerticalPosition, out verticalPosition ) )
      {
        return false;
      }
      picx.VerticalPosition = verticalPosition;

      int horizontalPosition;
      if ( !int.TryParse( item.HorizontalPosition, out horizontalPosition ) )
      {
        return false;
      }
      picx.HorizontalPosition = horizontalPosition;

      // LogoNumber keeps the raw string; it is not parsed as a number.
      picx.LogoNumber = item.CommonData;

      return true;
    }

    /// <summary>
    /// Barcode records follow the same pattern, but the meaning of Height and of the two Width
    /// digits depends on the barcode type read from Choice. That is why the type switch must run
    /// before the size switch at the end.
    /// </summary>
    private bool ParseBarcodeElement( BarcodeRectangle barx, PP54Rectangle item )
    {
      int fieldNumber;
      if ( !int.TryParse( item.Number, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out fieldNumber ) )
      {
        return false;
      }
      barx.FieldNumber = fieldNumber;

      // Accepted type codes are 0, 1, 3 to 8 and V; anything else, including 2, fails the record.
      switch ( item.Choice )
      {
        case "0":
          barx.BarcodeType = BarcodeTypeEnum.CodeInterleaved2of5IncludingCheckDigit;
          break;
        case "1":
          barx.BarcodeType = BarcodeTypeEnum.CodeInterleaved2of5;
          break;
        case "3":
          barx.BarcodeType = BarcodeTypeEnum.Code39;
          break;
        case "4":
          barx.BarcodeType = BarcodeTypeEnum.DataMatrix2D;
          break;
        case "5":
          barx.BarcodeType = BarcodeTypeEnum.QRcode2D;
          break;
        case "6":
          barx.BarcodeType = BarcodeTypeEnum.PDF4172D;
          break;
        case "7":
          barx.BarcodeType = BarcodeTypeEnum.Code128IncludingCheckDigit;
          break;
        case "8":
          barx.BarcodeType = BarcodeTypeEnum.Code39IncludingCheckDigit;
          break;
        case "V":
          barx.BarcodeType = BarcodeTypeEnum.Aztec2D;
          break;
        default:
          return false;
      }
       
      // Only the normal-print orientation codes are accepted for barcodes: 1, 3, 5, 7, A, C, E, G,
      // I, K, M and O. A negative code such as "2" fails the record, and PrintMode is never set
      // here.
      switch ( item.Orientation )
      {
        case "1":
          barx.FieldAlign = FieldAlignEnum.Left;
          barx.FieldRotation = FieldRotationEnum.Normal;
          break;
        case "3":
          barx.FieldAlign = FieldAlignEnum.Left;
          barx.FieldRotation = FieldRotationEnum.Deg_90;
          break;
        case "5":
          barx.FieldAlign = FieldAlignEnum.Left;
          barx.FieldRotation = FieldRotationEnum.Deg_180;
          break;
        case "7":
          barx.FieldAlign = FieldAlignEnum.Left;
          barx.FieldRotation = FieldRotationEnum.Deg_270;
          break;

        case "A":
          barx.FieldAlign = FieldAlignEnum.Center;
          barx.FieldRotation = FieldRotationEnum.Normal;
          break;
        case "C":
          barx.FieldAlign = FieldAlignEnum.Center;
          barx.FieldRotation = FieldRotationEnum.Deg_90;
          break;
        case "E":
          barx.FieldAlign = FieldAlignEnum.Center;
          barx.FieldRotation = FieldRotationEnum.Deg_180;
          break;
        case "G":
          barx.FieldAlign = FieldAlignEnum.Center;
          barx.FieldRotation = FieldRotationEnum.Deg_270;
          break;

        case "I":
          barx.FieldAlign = FieldAlignEnum.Right;
          barx.FieldRotation = FieldRotationEnum.Normal;
          break;
        case "K":
          barx.FieldAlign = FieldAlignEnum.Right;
          barx.FieldRotation = FieldRotationEnum.Deg_90;
          break;
        case "M":
          barx.FieldAlign = FieldAlignEnum.Right;
          barx.FieldRotation = FieldRotationEnum.Deg_180;
          break;
        case "O":
          barx.FieldAlign = FieldAlignEnum.Right;
          barx.FieldRotation = FieldRotationEnum.Deg_270;
          break;

        default:
          return false;
      }

      int verticalPosition;
      if ( !int.TryParse( item.VerticalPosition, out verticalPosition ) )
      {
        return false;
      }
      barx.VerticalPosition = verticalPosition;

      int horizontalPosition;
      if ( !int.TryParse( item.HorizontalPosition, out horizontalPosition ) )
      {
        return false;
      }
      barx.HorizontalPosition = horizontalPosition;

      // Height is a bar height for the five linear types and for PDF417, but a symbol size code
      // for DataMatrix, QR and Aztec. Example: a Code 39 record with Height "10" and Width "32"
      // gives bar height 10, magnification 3 and bars ratio 2.
      switch ( barx.BarcodeType )
      {
        case BarcodeTypeEnum.CodeInterleaved2of5IncludingCheckDigit:
          // height, magnification and barsratio are declared in this first case and reused by
          // later cases, as are errorcorrection and pointsize further down. This works because all
          // switch sections share one scope, so removing a case that declares them breaks the
          // cases that follow.
          int height;
          if ( !int.TryParse( item.Height, out height ) )
          {
            return false;
          }
          barx.BarcodeHeight = height;

          int magnification;
          // Width holds two characters; the parser refuses shorter records. The first digit is read
          // as magnification or error correction, the second as bars ratio or point size.
          if ( !int.TryParse( item.Width.Substring( 0, 1 ), out magnification ) )
          {
            return false;
          }
          barx.BarcodeMagnification = ( BarcodeMagnificationEnum )magnification;
          
          int barsratio;
          if ( !int.TryParse( item.Width.Substring( 1, 1 ), out barsratio ) )
          {
            return false;
          }
          barx.BarcodeBarsRatio = ( BarcodeBarsRatioEnum )barsratio;
          break;
        case BarcodeTypeEnum.CodeInterleaved2of5:
          if ( !int.TryParse( item.Height, out height ) )
          {
            return false;
          }
          barx.BarcodeHeight = height;

          if ( !int.TryParse( item.Width.Substring( 0, 1 ), out magnification ) )
          {
            return false;
          }
          barx.BarcodeMagnification = ( BarcodeMagnificationEnum )magnification;
          
          if ( !int.TryParse( item.Width.Substring( 1, 1 ), out barsratio ) )
          {
            return false;
          }
          barx.BarcodeBarsRatio = ( BarcodeBarsRatioEnum )barsratio;
          break;
        case BarcodeTypeEnum.Code39:
          if ( !int.TryParse( item.Height, out height ) )
          {
            return false;
          }
          barx.BarcodeHeight = height;

          if ( !int.TryParse( item.Width.Substring( 0, 1 ), out magnification ) )
          {
            return false;
          }
          barx.BarcodeMagnification = ( BarcodeMagnificationEnum )magnification;

          if ( !int.TryParse( item.Width.Substring( 1, 1 ), out barsratio ) )
          {
            return false;
          }
          barx.BarcodeBarsRatio = ( BarcodeBarsRatioEnum )barsratio;
          break;
        case BarcodeTypeEnum.DataMatrix2D:
          int datamatrixsize;
          if ( !int.TryParse( item.Height, out datamatrixsize ) )
          {
            return false;
          }
          barx.BarcodeDatamatrixSize = ( BarcodeDatamatrixSizeEnum )datamatrixsize;

          int errorcorrection;
          if ( !int.TryParse( item.Width.Substring( 0, 1 ), out errorcorrection ) )
          {
            return false;
          }
          barx.BarcodeDatamatrixErrorCorrection = ( BarcodeDatamatrixErrorCorrectionEnum )errorcorrection;
          
          int pointsize;
          if ( !int.TryParse( item.Width.Substring( 1, 1 ), out pointsize ) )
          {
            return false;
          }
          barx.BarcodePointSize = ( BarcodePointSizeEnum )pointsize;
          break;
        case BarcodeTypeEnum.QRcode2D:
          int qrcodesize;
          if ( !int.TryParse( item.Height, out qrcodesize ) )
          {
            return false;
          }
          barx.BarcodeQRCodeSize = ( BarcodeQRCodeSizeEnum )qrcodesize;

          if ( !int.TryParse( item.Width.Substring( 0, 1 ), out errorcorrection ) )
          {
            return false;
          }
          barx.BarcodeQRCodeErrorCorrection = ( BarcodeQRCodeErrorCorrectionEnum )errorcorrection;

          if ( !int.TryParse( item.Width.Substring( 1, 1 ), out pointsize ) )
          {
            return false;
          }
          barx.BarcodePointSize = ( BarcodePointSizeEnum )pointsize;
          break;
        case BarcodeTypeEnum.PDF4172D:
          if ( !int.TryParse( item.Height, out height ) )
          {
            return false;
          }
          barx.BarcodeHeight = height;

          if ( !int.TryParse( item.Width.Substring( 0, 1 ), out errorcorrection ) )
          {
            return false;
          }
          barx.BarcodePDF417ErrorCorrection = ( BarcodePDF417ErrorCorrectionEnum )errorcorrection;

          if ( !int.TryParse( item.Width.Substring( 1, 1 ), out pointsize ) )
          {
            return false;
          }
          barx.BarcodePointSize = ( BarcodePointSizeEnum )pointsize;
          break;
        case BarcodeTypeEnum.Code128IncludingCheckDigit:
          if ( !int.TryParse( item.Height, out height ) )
          {
            return false;
          }
          barx.BarcodeHeight = height;

          if ( !int.TryParse( item.Width.Substring( 0, 1 ), out magnification ) )
          {
            return false;
          }
          barx.BarcodeMagnification = ( BarcodeMagnificationEnum )magnification;

          if ( !int.TryParse( item.Width.Substring( 1, 1 ), out barsratio ) )
          {
            return false;
          }
          barx.BarcodeBarsRatio = ( BarcodeBarsRatioEnum )barsratio;
          break;
        case BarcodeTypeEnum.Code39IncludingCheckDigit:
          if ( !int.TryParse( item.Height, out height ) )
          {
            return false;
          }
          barx.BarcodeHeight = height;

          if ( !int.TryParse( item.Width.Substring( 0, 1 ), out magnification ) )
          {
            return false;
          }
          barx.BarcodeMagnification = ( BarcodeMagnificationEnum )magnification;
          
          if ( !int.TryParse( item.Width.Substring( 1, 1 ), out barsratio ) )
          {
            return false;
          }
          barx.BarcodeBarsRatio = ( BarcodeBarsRatioEnum )barsratio;
          break;
        case BarcodeTypeEnum.Aztec2D:
          int aztecsize;
          if ( !int.TryParse( item.Height, out aztecsize ) )
          {
            return false;
          }
          barx.BarcodeAztecSize = ( BarcodeAztecSizeEnum )aztecsize;

          if ( !int.TryParse( item.Width.Substring( 0, 1 ), out errorcorrection ) )
          {
            return false;
          }
          barx.BarcodeAztecErrorCorrection = ( BarcodeAztecErrorCorrectionEnum )errorcorrection;

          if ( !int.TryParse( item.Width.Substring( 1, 1 ), out pointsize ) )
          {
            return false;
          }
          barx.BarcodePointSize = ( BarcodePointSizeEnum )pointsize;
          break;

        default:
          return false;
      }

      // CommonData becomes the barcode content unchanged.
      barx.BarcodeValue = item.CommonData;

      return true;
    }

    /// <summary>
    /// Maps the record Type to a control: L gives a logo, C text and B a barcode. A control joins
    /// the grid and Infos.controlList only after its parse succeeds, and ReDrawElementObject runs
    /// once it is a child of MainGrid. An unknown Type adds nothing and still returns true, so that
    /// record is skipped without failing the load.
    /// </summary>
    private bool AddItemInCanvas( PP54Rectangle item )
    {
      switch ( item.Type )
      {
        case "L":
          LogoRectangle picx = new LogoRectangle( MainGrid, ref ctrlProperties, measureUnit );
          if ( !ParseLogoElement( picx, item ) )
          {
            return false;
          }
          MainGrid.Children.Add( picx );
          picx.ReDrawElementObject();
          Infos.controlList.Add( picx );
          break;
        case "C":
          TextRectangle txtx = new TextRectangle( MainGrid, ref ctrlProperties, measureUnit );
          if ( !ParseTextElement( txtx, item ) )
          {
            return false;
          }
          MainGrid.Children.Add( txtx );
          txtx.ReDrawElementObject();
          Infos.controlList.Add( txtx );
          break;
        case "B":
          BarcodeRectangle barx = new BarcodeRectangle( MainGrid, ref ctrlProperties, measureUnit );
          if ( !ParseBarcodeElement( barx, item ) )
          {
            return false;
          }
          MainGrid.Children.Add( barx );
          barx.ReDrawElementObject();
          Infos.controlList.Add( barx );
          break;
      }
      return true;
    }

    /// <summary>
    /// Returns true as soon as two fields share a FieldNumber, whatever their kinds, because all
    /// three kinds go into one HashSet and Add returns false for a value already present. Example:
    /// a text field 3 and a logo field 3 give true. An empty grid gives false.
    /// </summary>
    private bool ExistsFieldNumberDuplicate()
    {
      HashSet<int> fieldNumbers = new HashSet<int>();

      foreach ( UIElement x in MainGrid.Children ) {
        if ( x is LogoRectangle ) {
          if ( !fieldNumbers.Add( ( ( LogoRectangle )x ).FieldNumber ) ) {
            return true;
          }
        }
        if ( x is TextRectangle ) {
          if ( !fieldNumbers.Add( ( ( TextRectangle )x ).FieldNumber ) ) {
            return true;
          }
        }
        if ( x is BarcodeRectangle ) {
          if ( !fieldNumbers.Add( ( ( BarcodeRectangle )x ).FieldNumber ) ) {
            return true;
          }
        }
      }

      return false;
    }

    /// <summary>
    /// Finds the lowest field number, counting up from 1, that no field uses, rescanning all
    /// children for each candidate. Example: fields 1, 2 and 4 give 3, and an empty grid gives 1.
    /// </summary>
    private int CalculateFieldNumber()
    {
      int fieldNumber = 1;

      bool again = true;
      bool samenumberfound = false;
      while ( again ) {
        foreach ( UIElement x in MainGrid.Children ) {
          if ( x is IXControl ) {
            if ( x is LogoRectangle ) {
              if ( ( ( LogoRectangle )x ).FieldNumber == fieldNumber ) {
                samenumberfound = true;
              }
            } else if ( x is TextRectangle ) {
              if ( ( ( TextRectangle )x ).FieldNumber == fieldNumber ) {
                samenumberfound = true;
              }
            } else if ( x is BarcodeRectangle ) {
              if ( ( ( BarcodeRectangle )x ).FieldNumber == fieldNumber ) {
                samenumberfound = true;
              }
            }
          }
        }

        // A match moves on to the next candidate and resets the flag for the next scan; a full
        // scan with no match ends the search.
        if ( samenumberfound ) {
          ++fieldNumber;
          samenumberfound = false;
        } else {
          again = false;
        }
      }

      return fieldNumber;
    }

    /// <summary>
    /// Creates a new field of the dropped kind at the drop point, measured relative to MainGrid.
    /// Each kind runs the same steps: pick a free field number, add the field to the grid, place it
    /// at the point with Positioning.SetAutoGridPosition, register it in Infos.controlList, then
    /// select it and deselect the others.
    /// </summary>
    private void DropItem( ItemDragDropType itemType, DragEventArgs e )
    {
      Point position = e.GetPosition( MainGrid );
      double x = position.X;
      double y = position.Y;

      // check 255 items
      if ( ctrlProperties.listViewItems.Items.Count == 255 ) {
        MessageBox.Show( "Maximum number of elements reached", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning );
        return;
      }

      if ( itemType == ItemDragDropType.ITEM_TYPE_IMAGE ) {
        LogoRectangle xx = new LogoRectangle( MainGrid, ref ctrlProperties, measureUnit );
        xx.FieldNumber = CalculateFieldNumber();
        MainGrid.Children.Add( xx );
        Positioning.SetAutoGridPosition( xx, MainGrid, x, y );
        Infos.controlList.Add( xx );
        xx.SelectThisDeselectOthers();
      }
      else
      if ( itemType == ItemDragDropType.ITEM_TYPE_TEXT ) {
        TextRectangle xx = new TextRectangle( MainGrid, ref ctrlProperties, measureUnit );
        xx.FieldNumber = CalculateFieldNumber();
        MainGrid.Children.Add( xx );
        Positioning.SetAutoGridPosition( xx, MainGrid, x, y );
        Infos.controlList.Add( xx );
        xx.SelectThisDeselectOthers();
      }
      else
      if ( itemType == ItemDragDropType.ITEM_TYPE_BARCODE ) {
        BarcodeRectangle xx = new BarcodeRectangle( MainGrid, ref ctrlProperties, measureUnit );
        xx.FieldNumber = CalculateFieldNumber();
        MainGrid.Children.Add( xx );
        Positioning.SetAutoGridPosition( xx, MainGrid, x, y );
        Infos.controlList.Add( xx );
        xx.SelectThisDeselectOthers();
      }
    }

    /// <summary>
    /// Acts only on drags carrying an ItemDragDropType value. If reading that value throws, it is
    /// treated as invalid and nothing is created. The drop is marked handled in every case.
    /// </summary>
    protected override void OnDrop( DragEventArgs e )
    {
      base.OnDrop( e );

      ItemDragDropType itemType = ItemDragDropType.ITEM_TYPE_INVALID;
      Type format = typeof( ItemDragDropType );

      if ( e.Data.GetDataPresent( format ) ) {
        try {
          itemType = ( ItemDragDropType )e.Data.GetData( format );
        }
        catch ( Exception ) {
          itemType = ItemDragDropType.ITEM_TYPE_INVALID;
        }

        if ( itemType != ItemDragDropType.ITEM_TYPE_INVALID ) {
          // crea l'oggetto con gli attributi appropriati...
          DropItem( itemType, e );
        }
      }

      e.Handled = true;
    }
    /// <summary>
    /// Shows no drop effect for any other data. With the payload present, Control held alone shows
    /// Copy and anything else shows Move. The comparison is exact, so Control together with another
    /// key shows Move. Both effects lead to the same DropItem.
    /// </summary>
    protected override void OnDragOver( DragEventArgs e )
    {
      base.OnDragOver( e );
      e.Effects = DragDropEffects.None;
      Type format = typeof( ItemDragDropType );
      if ( e.Data.GetDataPresent( format ) ) {
        if ( e.KeyStates == DragDropKeyStates.ControlKey ) {
          e.Effects = DragDropEffects.Copy;
        } else {
          e.Effects = DragDropEffects.Move;
        }
      }

      e.Handled = true;
    }

    #region Main Window Events
    /// <summary>
    /// Runs when the control loads and again from AutoSize. It measures the chrome around
    /// ScrollViewer1 and caps the control at the grid limit plus that chrome plus room for scroll
    /// bars, then calls ScrollViewer1_ScrollChanged to drop the bar room where no bar shows.
    /// Example: grid MaxWidth 400, winxborder 20 and bar width 17 give MaxWidth 437, or 420 with no
    /// vertical bar.
    /// </summary>
    private void Window_Loaded( object sender, RoutedEventArgs e )
    {
      double scrollViewerSizeWidth = -1;
      double scrollViewerSizeHeight = -1;

      FrameworkElement scrollViewer = ScrollViewer1;
      if ( scrollViewer != null ) {
        scrollViewerSizeWidth = scrollViewer.ActualWidth;
        scrollViewerSizeHeight = scrollViewer.ActualHeight; 
        winxborder = ActualWidth - scrollViewerSizeWidth;
        winyborder = ActualHeight - scrollViewerSizeHeight;

        MaxHeight = MainGrid.MaxHeight + winyborder + baryborder;
        MaxWidth = MainGrid.MaxWidth + winxborder + barxborder;

        ScrollViewer1_ScrollChanged( null, null );
      }

      /* imposta le dimensioni in funzione del parametro ottenuto in input */
      if ( createNewFlag ) {
        // Runs once per new canvas. A side requested as NaN (ReqWidth or ReqHeight of -1) loses
        // its limit on both the grid and the control, and the grid's size on that side goes to NaN
        // so it sizes to content.
        createNewFlag = false;
        if ( ReqHeight == -1 ) {
          MainGrid.MaxHeight = double.PositiveInfinity;
          MainGrid.Height = double.NaN;
          MaxHeight = MainGrid.MaxHeight;
        }
        if ( ReqWidth == -1 ) {
          MainGrid.MaxWidth = double.PositiveInfinity;
          MainGrid.Width = double.NaN;
          MaxWidth = MainGrid.MaxWidth;
        }
      }

      // After the file-name constructor, the current content is taken as saved, so closing right
      // away gives no warning. Clearing openFileName keeps later calls, such as the one from
      // AutoSize, out of this branch; those go to Infos.ResetCounters instead.
      if ( openFileName != null ) {
        savedCanvasInfo = new CanvasInfo( this );
        Select();
        openFileName = null;
      }
      else {
        Infos.ResetCounters();
      }
    }

    /// <summary>
    /// Also called with null arguments from Window_Loaded, and it reads neither argument. A
    /// horizontal bar takes height and a vertical bar takes width, so each bar's visibility decides
    /// whether its thickness is added to the matching maximum.
    /// </summary>
    private void ScrollViewer1_ScrollChanged( object sender, ScrollChangedEventArgs e )
    {
      if ( ScrollViewer1.ComputedHorizontalScrollBarVisibility == Visibility.Visible ) {
        MaxHeight = MainGrid.MaxHeight + winyborder + baryborder;
      } else {
        MaxHeight = MainGrid.MaxHeight + winyborder;
      }
      if ( ScrollViewer1.ComputedVerticalScrollBarVisibility == Visibility.Visible ) {
        MaxWidth = MainGrid.MaxWidth + winxborder + barxborder;
      } else {
        MaxWidth = MainGrid.MaxWidth + winxborder;
      }
    }
    #endregion

    #region Create Layout from Grid
    private void CreateObjectToSave( ref PP54LayoutData ppld )
    {
      // Reads the number and version bound in the main window. Convert.ToInt32 then gives
      // two-digit text, so "7" becomes "07" and 12 stays "12"; a non-numeric value throws.
      ppld.Number = Convert.ToInt32( ( ( MainWindow )Application.Current.MainWindow ).LayoutFieldLayoutNumberDataBind.LayoutNumber ).ToString( "00" ); 
      ppld.Version = Convert.ToInt32( ( ( MainWindow )Application.Current.MainWindow ).LayoutFieldLayoutVersionDataBind.LayoutVersion ).ToString( "00" );

      // "mm" selects the hash separator and "dot" the at separator. Any other unit leaves
      // SeparatorType unchanged.
      if ( ( ( MainWindow )Application.Current.MainWindow ).LayoutFieldLayoutMeasureUnitDataBind.LayoutMeasureUnit == "mm" ) {
        ppld.SeparatorType = SeparatorTypeEnum.Hash;
      } else if ( ( ( MainWindow )Application.Current.MainWindow ).LayoutFieldLayoutMeasureUnitDataBind.LayoutMeasureUnit == "dot" ) {
        ppld.SeparatorType = SeparatorTypeEnum.At;
      }

      // Fields are written in MainGrid.Children order, each with the separator chosen above; other
      // kinds of children are skipped.
      foreach ( var item in MainGrid.Children ) {
        PP54Rectangle ppr;
        if ( item is TextRectangle ) {
          ppr = new PP54Rectangle( ( TextRectangle )item, ppld.SeparatorType );
          ppld.AddElement( ppr );
        }

        if ( item is LogoRectangle ) {
          ppr = new PP54Rectangle( ( LogoRectangle )item, ppld.SeparatorType );
          ppld.AddElement( ppr );
        }

        if ( item is BarcodeRectangle ) {
          ppr = new PP54Rectangle( ( BarcodeRectangle )item, ppld.SeparatorType );
          ppld.AddElement( ppr );
        }
      }
    }

    /// <summary>
    /// Builds the layout text before showing the dialog. On cancel it returns without writing and
    /// leaves CurrentLayoutFileName and the snapshot unchanged. On success WriteAllText replaces
    /// any existing file, and then the path and snapshot are updated, so later saves go to that
    /// path and the canvas counts as unchanged.
    /// </summary>
    private void SaveAsLayoutFile()
    {
      PP54LayoutData ppld = new PP54LayoutData();

      CreateObjectToSave( ref ppld );

      SaveFileDialog saveFileDialog = new SaveFileDialog();

      saveFileDialog.Filter = "Layout file (*.lyt)|*.lyt";

      bool? result = saveFileDialog.ShowDialog();
      if ( result.GetValueOrDefault() && result.HasValue ) {
        System.IO.File.WriteAllText( saveFileDialog.FileName, ppld.CreatePrinterTextFile() );
      } else {
        return;
      }

      CurrentLayoutFileName = saveFileDialog.FileName;
      savedCanvasInfo = new CanvasInfo( this );
    }

    /// <summary>
    /// Writes to CurrentLayoutFileName without a dialog, so callers must make sure the path is not
    /// null. If WriteAllText throws, the snapshot stays as it was and the canvas still counts as
    /// changed.
    /// </summary>
    private void SaveLayoutFile()
    {
      PP54LayoutData ppld = new PP54LayoutData();

      CreateObjectToSave( ref ppld );
      System.IO.File.WriteAllText( CurrentLayoutFileName, ppld.CreatePrinterTextFile() );
      savedCanvasInfo = new CanvasInfo( this );
    } 

    /// <summary>
    /// Refuses to save while two fields share a field number. A canvas with no path goes through
    /// Save As; otherwise the existing file is overwritten in place.
    /// </summary>
    public void PerformSave()
    {
      if ( ExistsFieldNumberDuplicate() ) {
        MessageBox.Show( "Invalid data: some elements has same Field Number value", "Error", MessageBoxButton.OK, MessageBoxImage.Error );
        return;
      }

      if ( CurrentLayoutFileName is null ) {
        SaveAsLayoutFile();
      } else {
        SaveLayoutFile();
      }
    }

    /// <summary>
    /// Always asks for a path, even when CurrentLayoutFileName is already set.
    /// </summary>
    private void PerformSaveAs()
    {
      SaveAsLayoutFile();
    }

    public void PerformOptionsPageSetup()
    {

    }

    private void ItemOptionsPageSetup_Click( object sender, RoutedEventArgs e )
    {
      PerformOptionsPageSetup();
    }

    /// <summary>
    /// True when there is no snapshot yet or the content differs from it.
    /// </summary>
    public bool CheckSaveNeeded()
    {
      bool saveNeeded = false;
      if ( savedCanvasInfo == null || !savedCanvasInfo.IsEqual( this ) ) {
        saveNeeded = true;
      }
      return saveNeeded;
    }

    /// <summary>
    /// Returns true without asking when forceClose is set or the content matches the snapshot.
    /// Changed content brings up a Yes/No prompt, and No keeps the canvas open. While that prompt
    /// is up, checkCloseInProgress makes any other CheckClose on changed content return false
    /// instead of opening a second prompt; the flag is reset once the answer is in.
    /// </summary>
    private bool CheckClose()
    {
      bool canClose = true;
      if ( !forceClose ) {
        bool isChanged = false;
        if ( savedCanvasInfo == null || !savedCanvasInfo.IsEqual( this ) ) {
          isChanged = true;
        }
        if ( isChanged ) {
          if ( !checkCloseInProgress ) {
            checkCloseInProgress = true;
            MessageBoxResult res = MessageBox.Show( "Data will be lost.\nSure to continue?", "Closing Canvas", MessageBoxButton.YesNo, MessageBoxImage.Warning );
            if ( res == MessageBoxResult.No ) {
              canClose = false;
            }
            checkCloseInProgress = false;
          }
          else {
            canClose = false;
          }
        }
      }
      return canClose;
    }

    public bool DoClose()
    {
      // CheckClose asks here. If the answer allows closing, forceClose is set before Close, so the
      // CheckClose inside Canvas1_Closing passes without a second prompt; forceClose stays true
      // afterwards.
      bool closed = CheckClose();
      if ( closed ) {
        forceClose = true;
        Close();
      }
      return closed;
    }

    /// <summary>
    /// Closes without any prompt, so unsaved changes are discarded.
    /// </summary>
    public void ForceClose()
    {
      forceClose = true;
      Close();
    }

    #endregion

    /// <summary>
    /// Close also calls this directly with a null sender. When closing is accepted, it closes the
    /// properties window, if there is one, and marks the canvas closed. When refused, it sets
    /// e.Cancel and leaves both untouched.
    /// </summary>
    private void Canvas1_Closing( object sender, System.ComponentModel.CancelEventArgs e )
    {
			// Questo evento arriva anche se si fa "Close" via codice, quindi controlla se si può chiudere
			bool closeit = CheckClose();
      if ( !closeit ) {
        e.Cancel = true;
        return;
      }

      if ( ctrlProperties != null ) {
          ctrlProperties.Close(); //CtrlProperties window
      }
      IsClosed = true;
    }

    /// <summary>
    /// A UserControl has no Close of its own, so this one builds a CancelEventArgs and runs
    /// Canvas1_Closing itself. If that cancels, the fields stay; otherwise every child is removed
    /// from MainGrid, one at a time from the front.
    /// </summary>
    public void Close()
    {
      System.ComponentModel.CancelEventArgs closingArgs = new System.ComponentModel.CancelEventArgs();
      Canvas1_Closing( null, closingArgs );
      if ( closingArgs.Cancel ) {
        return;
      }
      while ( MainGrid.Children.Count > 0 ) {
        MainGrid.Children.RemoveAt( 0 );
      }
    }

    private void ItemClose_Click( object sender, RoutedEventArgs e )
    {
      // The menu close goes through the same prompt as any other close.
      Close();
    }

    private void Canvas1_KeyDown( object sender, KeyEventArgs e )
    {
      // Only the Delete key is handled, and the loop checks each child in turn for a selected
      // field.
      if ( e.Key == Key.Delete ) {
        for ( int i = 0; i < MainGrid.Children.Count; i++ ) {
          if ( MainGrid.Children[ i ] is IXControl ) {
            FrameworkElement fe = MainGrid.Children[ i ] as FrameworkElement;
            if ( ( fe as IXControl ).IsSelected() ) {
              // The field is deselected first, which hides its guide lines and highlight, then it
              // leaves both Infos.controlList and the grid. The method returns after the first
              // selected child, so only one element is deleted per key press.
              ( fe as IXControl ).Deselect();
              Infos.controlList.Remove( fe );
              MainGrid.Children.Remove( fe );

              // After a deletion, the properties panel is pointed at the grid with the type Grid,
              // not Empty as Select uses.
              ctrlProperties.Model = MainGrid;
              ctrlProperties.SetType( ControlPropertiesType.Grid );
              return;
            }
          }
        }           
      }
    }

    // Canvas MouseUp
    private void Canvas1_MouseUp( object sender, MouseButtonEventArgs e )
    {
      // The press flag is kept before it is cleared below. A left release after a left press on
      // this control, when MainGrid_MouseUp did not record these args, deselects every field and
      // selects the canvas. A release bubbling up from MainGrid carries the same args object and
      // does nothing here.
      bool mouseTmp = _mouseWasDown;

      if ( e.ChangedButton == MouseButton.Left ) {
        _mouseWasDown = false; // this mean Canvas1_MouseUp is called AFTER MainGrid_MouseUp

        if ( gridMouseUpEvent == null || !gridMouseUpEvent.Equals( e ) ) {
          // ElementRectangle items will select them self, the MainGrid should now deselect them all
          if ( mouseTmp ) {
            // Remuve Select from Controls;
            foreach ( UIElement x in MainGrid.Children ) {
              if ( x is IXControl ) {
                // Elimina la selezione degli controlli
                ( x as IXControl ).Deselect();
              }
            }
            Select();
          }
        }
      }
    }

    private void MainGrid_MouseUp( object sender, MouseButtonEventArgs e )
    {
      // Records the release, so Canvas1_MouseUp recognises the same event when it bubbles up.
      // Clearing _mouseWasDown here also means Canvas1_MouseUp sees no press for that release.
      if ( e.ChangedButton == MouseButton.Left ) {
        _mouseWasDown = false;
        gridMouseUpEvent = e;
      }
    }

    private void Canvas1_PreviewMouseDown( object sender, MouseButtonEventArgs e )
    {
      // The preview event runs on the way down, before any child field handles the press, so every
      // left press inside this control sets the flag.
      if ( e.ChangedButton == MouseButton.Left ) {
        _mouseWasDown = true;
      }
    }
  }
}
