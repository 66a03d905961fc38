using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using PP54LayoutEditor.DataValues;
using PP54LayoutEditor.DataType;
using System.Windows.Data;
using System.Windows.Input;

namespace PP54LayoutEditor
{
    /// <summary>
    /// Logica di interazione per MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
		/// <summary>
		/// Static so it outlives one layout: CreateNew and Window_Closing read it to decide whether
		/// unsaved changes must be offered for saving first.
		/// </summary>
		public static MyCanvas canvas;

		public int CanvasHeight;
		public int CanvasWidth;
		
		/// <summary>
		/// Index of the palette entry last chosen in listView1; -1 means none, so no drag starts.
		/// </summary>
		private int itemSelected;

		private SolidColorBrush colorBrushSelected;
		private SolidColorBrush colorBrushNotSelected;

		public LayoutNumberData LayoutFieldLayoutNumberDataBind { get; set; }
		public LayoutVersionData LayoutFieldLayoutVersionDataBind { get; set; }
		public LayoutMeasureUnitData LayoutFieldLayoutMeasureUnitDataBind { get; set; }

		/// <summary>
		/// Initialization of binding for layout fields
		/// </summary>
		private void InitLayoutFieldPropertiesBind()
		{
			textBoxValueLayoutNumber.SetBinding(TextBox.TextProperty, new Binding("LayoutNumber")
				{
					Source = LayoutFieldLayoutNumberDataBind,
					Mode = BindingMode.TwoWay,
					UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
				});
			textBoxValueLayoutVersion.SetBinding(TextBox.TextProperty, new Binding("LayoutVersion")
			{
				Source = LayoutFieldLayoutVersionDataBind,
				Mode = BindingMode.TwoWay,
				UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
			});
			textBoxValueLayoutMeasureUnit.SetBinding(TextBox.TextProperty, new Binding("LayoutMeasureUnit")
			{
				Source = LayoutFieldLayoutMeasureUnitDataBind,
				Mode = BindingMode.TwoWay,
				UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
			});

		}

		/// <summary>
		/// Constructor class
		/// </summary>
		public MainWindow()
		{
			LayoutFieldLayoutNumberDataBind = new LayoutNumberData();
			LayoutFieldLayoutVersionDataBind = new LayoutVersionData();
			LayoutFieldLayoutMeasureUnitDataBind = new LayoutMeasureUnitData();

			// Page size in pixels handed to every MyCanvas built by TryToOpenLayout.
			this.CanvasWidth = 608;
			this.CanvasHeight = 990;

			colorBrushNotSelected = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF1D70B7"));
			colorBrushSelected = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFFFF"));
			
			// The brushes are built before InitializeComponent, and the bindings after it, because
			// SetBinding needs the named text boxes to exist.
			this.InitializeComponent();
			
			InitLayoutFieldPropertiesBind();
			this.itemSelected = -1;

			// The window opens straight into the new or open dialog; cancelling it there closes
			// the window.
			this.CreateNew(true);
		}


		/// <summary>
		/// Item Selected changed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void listView1_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Only the chosen entry's text turns white and the others return to the default blue;
			// -1 resets all three.
			this.itemSelected = this.listView1.SelectedIndex;
			if (itemSelected == 0)
			{
				this.ImageTextBlock.Foreground = colorBrushSelected;
			}
			else
			{
				this.ImageTextBlock.Foreground = colorBrushNotSelected;
			}

			if (itemSelected == 1)
			{
				this.TextTextBlock.Foreground = colorBrushSelected;
			}
			else
			{
				this.TextTextBlock.Foreground = colorBrushNotSelected;
			}

			if (itemSelected == 2)
			{
				this.BarcodeTextBlock.Foreground = colorBrushSelected;
			}
			else
			{
				this.BarcodeTextBlock.Foreground = colorBrushNotSelected;
			}
		}

		/// <summary>
		/// Try to open the referenced layout
		/// </summary>
		/// <param name="CreateLayout"></param>
		private bool TryToOpenLayout(bool CreateLayout)
		{
			// Dialog for open with file selection
			OpenCreateLayout OpenLayoutDialog = new OpenCreateLayout(CreateLayout);
			OpenLayoutDialog.ShowDialog();
			if (OpenLayoutDialog.DialogResult == false)
			{
				// Cancelling the dialog closes the whole window, not just the dialog. Returning
				// true stops the retry loop in CreateNew.
				this.Close();
				return true;
			}

			// Set layout data in binding layout fields
			LayoutFieldLayoutNumberDataBind.LayoutNumber = LayoutProperties.LayoutNumber.ToString();
			LayoutFieldLayoutVersionDataBind.LayoutVersion = LayoutProperties.LayoutVersion.ToString();
			// Hash maps to millimetres and At to dots; any other separator leaves the previous
			// unit text in place.
			switch (LayoutProperties.LayoutMeasureUnit)
			{
				case SeparatorTypeEnum.Hash:
					LayoutFieldLayoutMeasureUnitDataBind.LayoutMeasureUnit= "mm";
					break;
				case SeparatorTypeEnum.At:
					LayoutFieldLayoutMeasureUnitDataBind.LayoutMeasureUnit= "dot";
					break;
			}

			// Perform open with layout data loading
			if (OpenLayoutDialog.RadioCreateLayout.IsChecked == true)
			{
				// A new layout gets an empty canvas; otherwise the canvas is filled from the
				// fields parsed by the dialog.
				canvas = new MyCanvas(CanvasWidth, CanvasHeight, ref this.controlPropertiesPanel, LayoutFieldLayoutMeasureUnitDataBind);
			}
			else
			{
				canvas = new MyCanvas(CanvasWidth, CanvasHeight, OpenLayoutDialog.ppld.Data, OpenLayoutDialog.filename, ref this.controlPropertiesPanel, LayoutFieldLayoutMeasureUnitDataBind);
			}
			
			// Set layout and then win form
			SetMainCanvas(ref canvas);
			// The loop in CreateNew runs while this returns false, so the dialog is shown again
			// until a layout is loaded or the user cancels.
			return canvas.LayoutOpened;
		}

		/// <summary>
		/// Create a new layout or open a layout
		/// </summary>
		/// <param name="CreateLayout"></param>
		private void CreateNew(bool CreateLayout)
		{
			bool allowAction = true;

			// The question is skipped when there is no canvas yet, as on first start, or when the
			// canvas reports itself closed.
			if (canvas != null && canvas.IsClosed == false)
			{
				bool saveNeeded = canvas.CheckSaveNeeded();
				if (saveNeeded)
				{
					MessageBoxResult saveLayout = MessageBox.Show("Data will be lost.\nDo you want to save?", "Save file", MessageBoxButton.YesNoCancel, MessageBoxImage.Exclamation);
					if (saveLayout == MessageBoxResult.Yes)
					{
						canvas.PerformSave();
					}
					else if (saveLayout == MessageBoxResult.No)
					{
					}
					else
					{
						// Cancel keeps the current layout: no dialog is shown and nothing is
						// replaced.
						allowAction = false;
					}
				} 
			}

			if (allowAction == true)
			{
				while (TryToOpenLayout(CreateLayout) == false) ;
			}
		}

		/// <summary>
		/// Set the layout 
		/// </summary>
		/// <param name="canvas"></param>
		public void SetMainCanvas(ref MyCanvas canvas)
		{
			// Only one canvas is kept in the panel. The loop breaks right after Remove, because
			// changing the collection during foreach would throw on the next step.
			foreach (UIElement child in this.DockPanelCanvas.Children)
			{
				if (child is MyCanvas)
				{
					this.DockPanelCanvas.Children.Remove(child);
					break;
				}
			}

			this.DockPanelCanvas.Children.Add(canvas);
			canvas.HorizontalAlignment = HorizontalAlignment.Center;
			canvas.VerticalAlignment = VerticalAlignment.Top;
			
			
			// Forces a layout pass so the new canvas is measured and shown before control returns.
			canvas.UpdateLayout();
			this.DockPanelCanvas.UpdateLayout();
		}

		/// <summary>
		/// Return the type of object class to be created based on type listview item selected
		/// </summary>
		/// <param name="selection"></param>
		/// <returns></returns>
		private object getObjectItemFromSelection(int selection)
		{
			// Maps a palette index to the drag payload type: 0 image, 1 text, 2 barcode. Any other
			// index gives null, and no drag starts.
			object ret = null;
			if (selection == 0)
			{
				ret = ItemDragDropType.ITEM_TYPE_IMAGE;
			}
			else if (selection == 1)
			{
				ret = ItemDragDropType.ITEM_TYPE_TEXT;
			}
			else if (selection == 2)
			{
				ret = ItemDragDropType.ITEM_TYPE_BARCODE;
			}
			else
			{
				ret = null;
			}
			return ret;
		}

		/// <summary>
		/// Mouse move for implement drag n' drop
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void listView1_MouseMove(object sender, MouseEventArgs e)
		{
			// Calls the window's own OnMouseMove rather than the list's.
			base.OnMouseMove(e);

			if (e.LeftButton == MouseButtonState.Pressed && this.itemSelected != -1)
			{
				
				object ItemData= getObjectItemFromSelection(this.itemSelected);
				if (ItemData != null)
				{
					DataObject data = new DataObject(typeof(ItemDragDropType), ItemData);
					// Blocks until the drop ends or is cancelled. Only then are the selection and
					// colours reset, so the same entry can be dragged again.
					DragDrop.DoDragDrop(listView1, data, DragDropEffects.Copy | DragDropEffects.Move);

					this.itemSelected = -1;
					listView1.SelectedIndex = -1;
				}
			}
		}

		/// <summary>
		/// Lost focus of list selection
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void listView1_LostFocus(object sender, RoutedEventArgs e)
		{
			// Clearing the selection fires SelectionChanged, which restores every entry's colour.
			this.listView1.SelectedIndex = -1;
		}

		/// <summary>
		/// Menu Item New
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MenuItemNew_Click(object sender, RoutedEventArgs e)
		{
			this.CreateNew(true);
		}

		/// <summary>
		/// Menu Item Open
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ItemOpenFile_Click(object sender, RoutedEventArgs e)
		{
			this.CreateNew(false);
		}

		/// <summary>
		/// Menu Item save
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ItemSave_Click(object sender, RoutedEventArgs e)
		{
			// canvas is assigned before the window is shown, because the constructor only returns
			// once a layout is loaded or the window is closing.
			canvas.PerformSave();
		}

		/// <summary>
		/// Menu Item Exit
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ItemExit_Click(object sender, RoutedEventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Menu Item About
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MenuItemAbout_Click(object sender, RoutedEventArgs e)
		{
			var AboutBoxDialog = new PP54LayoutEditor.About();
			AboutBoxDialog.ShowDialog();
		}

		/// <summary>
		/// Window closing
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Window_Closing(object sender, CancelEventArgs e)
		{
			if (canvas != null && canvas.IsClosed == false)
			{
				bool saveNeeded = canvas.CheckSaveNeeded();
				if (saveNeeded)
				{
					MessageBoxResult saveLayout = MessageBox.Show("Data will be lost.\nDo you want to save?", "Save file", MessageBoxButton.YesNoCancel, MessageBoxImage.Exclamation);
					if (saveLayout == MessageBoxResult.Yes)
					{
						canvas.PerformSave();
					}
					else if (saveLayout == MessageBoxResult.No)
					{
					}
					else
					{
						// Cancel keeps the window open. Yes saves and then lets the close go on.
						e.Cancel = true;
					}
				}
			}
		}
    }
}
