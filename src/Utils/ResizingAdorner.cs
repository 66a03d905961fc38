using PP54LayoutEditor.CustomControls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace PP54LayoutEditor.Utils
{

	/// <summary>
	/// Places four corner thumbs on the adorned element. Each drag pins the opposite corner by
	/// switching the element's alignment, then restores the saved alignment when the drag ends.
	/// </summary>
	public class ResizingAdorner : Adorner
	{
		private Thumb topLeft,
			topRight,
			bottomLeft,
			bottomRight;

		private Grid parentGrid;

		/// <summary>
		/// Incremented on every top-left drag delta and shared by all instances, since it is
		/// static.
		/// </summary>
		private static int counterTL = 0;

		private VisualCollection visualChildren;

		private Thickness savedMargin = new Thickness();

		private HorizontalAlignment savedHAlignement = HorizontalAlignment.Left;
		private VerticalAlignment savedVAlignement = VerticalAlignment.Top;

		public ResizingAdorner(UIElement adornedElement, Grid grid) : base(adornedElement)
		{
			// Save the way to the parent grid (useful if you want to resize an element in a canvas)
			parentGrid = grid;

			visualChildren = new VisualCollection(this);

			// This adorned is applied to a textblock or an image or a video only by the application at the creation
			// Avoid static text block that will be not resizable
			if (AdornedElement is IXControl)
			{
				IXControl adornedElementTag = AdornedElement as IXControl;
				// The rotation is sorted into quarter-turn bands. Within each band the start
				// handlers are remapped so that the corner anchored is the one visually opposite
				// the grabbed thumb. The size handlers attached below stay tied to each thumb's
				// own name.
				if (adornedElementTag.Rotation >= -45 && adornedElementTag.Rotation < 45 ||
					adornedElementTag.Rotation >= 315 && adornedElementTag.Rotation <= 360 ||
					(adornedElementTag.Rotation < -315 && adornedElementTag.Rotation >= -360))
				{

					// Each thumb's field is null at this point, so each BuildAdornerCorner call
					// creates exactly one thumb.
					BuildAdornerCorner(ref topLeft, Cursors.SizeNWSE);
					BuildAdornerCorner(ref topRight, Cursors.SizeNESW);
					BuildAdornerCorner(ref bottomLeft, Cursors.SizeNESW);
					BuildAdornerCorner(ref bottomRight, Cursors.SizeNWSE);

					topLeft.DragStarted += new DragStartedEventHandler(HandleTopLeftStarted);
					bottomLeft.DragStarted += new DragStartedEventHandler(HandleBottomLeftStarted);
					bottomRight.DragStarted += new DragStartedEventHandler(HandleBottomRightStarted);
					topRight.DragStarted += new DragStartedEventHandler(HandleTopRightStarted);
				}
				else if ((adornedElementTag.Rotation >= 45 && adornedElementTag.Rotation < 135) || (adornedElementTag.Rotation >= -315 && adornedElementTag.Rotation < -225))
				{

					// For a quarter turn, the cursors swap diagonals so they match the on-screen
					// direction of each corner.
					BuildAdornerCorner(ref topLeft, Cursors.SizeNESW);
					BuildAdornerCorner(ref topRight, Cursors.SizeNWSE);
					BuildAdornerCorner(ref bottomLeft, Cursors.SizeNWSE);
					BuildAdornerCorner(ref bottomRight, Cursors.SizeNESW);

					topLeft.DragStarted += new DragStartedEventHandler(HandleTopRightStarted);
					bottomLeft.DragStarted += new DragStartedEventHandler(HandleTopLeftStarted);
					bottomRight.DragStarted += new DragStartedEventHandler(HandleBottomLeftStarted);
					topRight.DragStarted += new DragStartedEventHandler(HandleBottomRightStarted);
				}
				else if (adornedElementTag.Rotation >= 135 && adornedElementTag.Rotation < 225 || (adornedElementTag.Rotation >= -225 && adornedElementTag.Rotation < -135))
				{

					BuildAdornerCorner(ref topLeft, Cursors.SizeNWSE);
					BuildAdornerCorner(ref topRight, Cursors.SizeNESW);
					BuildAdornerCorner(ref bottomLeft, Cursors.SizeNESW);
					BuildAdornerCorner(ref bottomRight, Cursors.SizeNWSE);

					topLeft.DragStarted += new DragStartedEventHandler(HandleBottomRightStarted);
					bottomLeft.DragStarted += new DragStartedEventHandler(HandleTopRightStarted);
					bottomRight.DragStarted += new DragStartedEventHandler(HandleTopLeftStarted);
					topRight.DragStarted += new DragStartedEventHandler(HandleBottomLeftStarted);
				}
				else if (adornedElementTag.Rotation >= 225 && adornedElementTag.Rotation < 315 || (adornedElementTag.Rotation >= -135 && adornedElementTag.Rotation < -45))
				{

					BuildAdornerCorner(ref topLeft, Cursors.SizeNESW);
					BuildAdornerCorner(ref topRight, Cursors.SizeNWSE);
					BuildAdornerCorner(ref bottomLeft, Cursors.SizeNWSE);
					BuildAdornerCorner(ref bottomRight, Cursors.SizeNESW);

					topLeft.DragStarted += new DragStartedEventHandler(HandleBottomLeftStarted);
					bottomLeft.DragStarted += new DragStartedEventHandler(HandleBottomRightStarted);
					bottomRight.DragStarted += new DragStartedEventHandler(HandleTopRightStarted);
					topRight.DragStarted += new DragStartedEventHandler(HandleTopLeftStarted);
				}
				else
				{
					// A rotation outside -360..360 falls through to here. The thumbs are drawn but
					// get no drag handlers, because the guard below also rejects that rotation.
					BuildAdornerCorner(ref topLeft, Cursors.SizeNWSE);
					BuildAdornerCorner(ref topRight, Cursors.SizeNESW);
					BuildAdornerCorner(ref bottomLeft, Cursors.SizeNESW);
					BuildAdornerCorner(ref bottomRight, Cursors.SizeNWSE);
				}

				// Size and completion handlers are attached only when the rotation lies in
				// -360..360, the same range the bands above cover.
				if (adornedElementTag.Rotation >= -360 && adornedElementTag.Rotation <= 360)
				{
					topLeft.DragDelta += new DragDeltaEventHandler(HandleTopLeft);
					topLeft.DragCompleted += new DragCompletedEventHandler(HandleResizeCompleted);
					bottomLeft.DragDelta += new DragDeltaEventHandler(HandleBottomLeft);
					bottomLeft.DragCompleted += new DragCompletedEventHandler(HandleResizeCompleted);
					bottomRight.DragDelta += new DragDeltaEventHandler(HandleBottomRight);
					bottomRight.DragCompleted += new DragCompletedEventHandler(HandleResizeCompleted);
					topRight.DragDelta += new DragDeltaEventHandler(HandleTopRight);
					topRight.DragCompleted += new DragCompletedEventHandler(HandleResizeCompleted);

				}  
			}
            else
				
            {
				// An element that is not an IXControl gets visible but inert thumbs, with no drag
				// handlers attached.
				BuildAdornerCorner(ref topLeft, Cursors.SizeNWSE);
				BuildAdornerCorner(ref topRight, Cursors.SizeNESW);
				BuildAdornerCorner(ref bottomLeft, Cursors.SizeNESW);
				BuildAdornerCorner(ref bottomRight, Cursors.SizeNWSE);
			}
		}

		/// <summary>
		/// Dragging right or down grows the element, so both changes are added.
		/// </summary>
		private void HandleBottomRight(object sender, DragDeltaEventArgs args)
		{
			FrameworkElement adornedElement = AdornedElement as FrameworkElement;
			Thumb cornerThumb = sender as Thumb;

			// Returns without resizing if the element is not a FrameworkElement or the sender is
			// not a Thumb.
			if (adornedElement == null || cornerThumb == null)
			{
				return;
			}

			// Ensure that the Width and Height are properly initialized after the resize.
			EnforceSize(adornedElement);

			// Change the size by the amount the user drags the mouse, as long as it's larger 
			// than the width or height of an adorner, respectively.
			if (adornedElement is System.Windows.Controls.Image && (adornedElement as System.Windows.Controls.Image).Stretch == Stretch.Uniform)
			{
				// With Uniform stretch, Width may not match the drawn size, so the rendered size
				// is the base. Each result is clamped to the thumb size and rounded to a whole
				// pixel. For example, 120.6 + 4 gives 125.
				adornedElement.Width = Convert.ToInt32(Math.Max(adornedElement.RenderSize.Width + args.HorizontalChange, cornerThumb.DesiredSize.Width));
				adornedElement.Height = Convert.ToInt32(Math.Max(args.VerticalChange + adornedElement.RenderSize.Height, cornerThumb.DesiredSize.Height));
			}
			else
			{
				adornedElement.Width = Convert.ToInt32(Math.Max(adornedElement.Width + args.HorizontalChange, cornerThumb.DesiredSize.Width));
				adornedElement.Height = Convert.ToInt32(Math.Max(args.VerticalChange + adornedElement.Height, cornerThumb.DesiredSize.Height));
			}
		}

		/// <summary>
		/// A left edge drag inverts the horizontal change: moving left by 5 (change -5) widens the
		/// element by 5.
		/// </summary>
		private void HandleBottomLeft(object sender, DragDeltaEventArgs args)
		{
			FrameworkElement adornedElement = AdornedElement as FrameworkElement;
			Thumb cornerThumb = sender as Thumb;

			if (adornedElement == null || cornerThumb == null)
				return;

			// Ensure that the Width and Height are properly initialized after the resize.
			EnforceSize(adornedElement);

			// Change the size by the amount the user drags the mouse, as long as it's larger 
			// than the width or height of an adorner, respectively.
			if (adornedElement is System.Windows.Controls.Image && (adornedElement as System.Windows.Controls.Image).Stretch == Stretch.Uniform)
			{
				adornedElement.Width = Convert.ToInt32(Math.Max(adornedElement.RenderSize.Width - args.HorizontalChange, cornerThumb.DesiredSize.Width));
				adornedElement.Height = Convert.ToInt32(Math.Max(args.VerticalChange + adornedElement.RenderSize.Height, cornerThumb.DesiredSize.Height));
			}
			else
			{
				adornedElement.Width = Convert.ToInt32(Math.Max(adornedElement.Width - args.HorizontalChange, cornerThumb.DesiredSize.Width));
				adornedElement.Height = Convert.ToInt32(Math.Max(args.VerticalChange + adornedElement.Height, cornerThumb.DesiredSize.Height));
			}
		}

		/// <summary>
		/// A top edge drag inverts the vertical change: moving up by 5 (change -5) adds 5 to the
		/// height.
		/// </summary>
		private void HandleTopRight(object sender, DragDeltaEventArgs args)
		{
			FrameworkElement adornedElement = AdornedElement as FrameworkElement;
			Thumb cornerThumb = sender as Thumb;

			if (adornedElement == null || cornerThumb == null)
				return;

			// Ensure that the Width and Height are properly initialized after the resize.
			EnforceSize(adornedElement);

			// Change the size by the amount the user drags the mouse, as long as it's larger 
			// than the width or height of an adorner, respectively.
			if (adornedElement is System.Windows.Controls.Image && (adornedElement as System.Windows.Controls.Image).Stretch == Stretch.Uniform)
			{
				adornedElement.Width = Convert.ToInt32(Math.Max(adornedElement.RenderSize.Width + args.HorizontalChange, cornerThumb.DesiredSize.Width));
				adornedElement.Height = Convert.ToInt32(Math.Max(adornedElement.RenderSize.Height - args.VerticalChange, cornerThumb.DesiredSize.Height));
			}
			else
			{
				adornedElement.Width = Convert.ToInt32(Math.Max(adornedElement.Width + args.HorizontalChange, cornerThumb.DesiredSize.Width));
				adornedElement.Height = Convert.ToInt32(Math.Max(adornedElement.Height - args.VerticalChange, cornerThumb.DesiredSize.Height));
			}
		}

		/// <summary>
		/// Both changes are inverted because the dragged corner is the element's origin. The
		/// bottom-right stays fixed through the alignment set when the drag starts.
		/// </summary>
		private void HandleTopLeft(object sender, DragDeltaEventArgs args)
		{
			FrameworkElement adornedElement = AdornedElement as FrameworkElement;
			Thumb cornerThumb = sender as Thumb;

			if (adornedElement == null || cornerThumb == null)
				return;

			// Ensure that the Width and Height are properly initialized after the resize.
			EnforceSize(adornedElement);

			counterTL++;

			// Change the size by the amount the user drags the mouse, as long as it's larger 
			// than the width or height of an adorner, respectively.
			if (adornedElement is System.Windows.Controls.Image && (adornedElement as System.Windows.Controls.Image).Stretch == Stretch.Uniform)
			{
				adornedElement.Width = Convert.ToInt32(Math.Max(adornedElement.RenderSize.Width - args.HorizontalChange, cornerThumb.DesiredSize.Width));
				adornedElement.Height = Convert.ToInt32(Math.Max(adornedElement.RenderSize.Height - args.VerticalChange, cornerThumb.DesiredSize.Height));
			}
			else
			{
				adornedElement.Width = Convert.ToInt32(Math.Max(adornedElement.Width - args.HorizontalChange, cornerThumb.DesiredSize.Width));
				adornedElement.Height = Convert.ToInt32(Math.Max(adornedElement.Height - args.VerticalChange, cornerThumb.DesiredSize.Height));
			}

		}

		/// <summary>
		/// A value of -1 keeps that side's current margin, so -1 itself can never be set as a
		/// margin through this method.
		/// </summary>
		private void changeMargin(FrameworkElement elem, int left, int top, int right, int bottom)
		{
			Thickness myMargin = elem.Margin;

			double t, l, b, r;

			t = (top == -1) ? myMargin.Top : top;
			l = (left == -1) ? myMargin.Left : left;
			r = (right == -1) ? myMargin.Right : right;
			b = (bottom == -1) ? myMargin.Bottom : bottom;

			Thickness newMargin = new Thickness(l, t, r, b);
			elem.Margin = newMargin;
		}

		private void HandleTopLeftStarted(object sender, DragStartedEventArgs args)
		{
			FrameworkElement adornedElement = AdornedElement as FrameworkElement;
			Thumb cornerThumb = sender as Thumb;

			if (adornedElement == null || cornerThumb == null)
				return;

			// Save the init position
			savedMargin = adornedElement.Margin;
			savedHAlignement = adornedElement.HorizontalAlignment;
			savedVAlignement = adornedElement.VerticalAlignment;

			// The position must be read before the alignment or margin changes, since either
			// change moves the element.
			Point elemPos = adornedElement.TranslatePoint(new Point(0, 0), parentGrid);

			Positioning.SetFullGridPosition(adornedElement, parentGrid, elemPos.X, elemPos.Y);
			
			// Right/Bottom alignment keeps the bottom-right corner fixed while the top-left corner
			// is dragged.
			adornedElement.HorizontalAlignment = HorizontalAlignment.Right;
			adornedElement.VerticalAlignment = VerticalAlignment.Bottom;

			// The left and top margins are zeroed, and the right and bottom margins set by
			// SetFullGridPosition stay as the anchor.
			changeMargin(adornedElement, 0, 0, -1, -1);
		}

		private void HandleBottomLeftStarted(object sender, DragStartedEventArgs args)
		{
			FrameworkElement adornedElement = AdornedElement as FrameworkElement;
			Thumb cornerThumb = sender as Thumb;

			if (adornedElement == null || cornerThumb == null)
			{
				return;
			}

			// Save the init position
			savedMargin = adornedElement.Margin;
			savedHAlignement = adornedElement.HorizontalAlignment;
			savedVAlignement = adornedElement.VerticalAlignment;

			// VERY IMPORTANT: getting the absolute position of the element before any change
			Point elemPos = adornedElement.TranslatePoint(new Point(0, 0), parentGrid);

			// Try to keep the element at his position by fixing its coordinates temporarly
			Positioning.SetFullGridPosition(adornedElement, parentGrid, elemPos.X, elemPos.Y);
			
			// Right/Top alignment keeps the top-right corner fixed. The left and bottom margins
			// are zeroed below.
			adornedElement.HorizontalAlignment = HorizontalAlignment.Right;
			adornedElement.VerticalAlignment = VerticalAlignment.Top;

			// Reset the margins
			changeMargin(adornedElement, 0, -1, -1, 0);
		}

		private void HandleTopRightStarted(object sender, DragStartedEventArgs args)
		{
			FrameworkElement adornedElement = AdornedElement as FrameworkElement;
			Thumb cornerThumb = sender as Thumb;

			if (adornedElement == null || cornerThumb == null)
			{
				return;
			}

			// Save the init position
			savedMargin = adornedElement.Margin;
			savedHAlignement = adornedElement.HorizontalAlignment;
			savedVAlignement = adornedElement.VerticalAlignment;

			// VERY IMPORTANT: getting the absolute position of the element before any change
			Point elemPos = adornedElement.TranslatePoint(new Point(0, 0), parentGrid);

			// Try to keep the element at his position by fixing its coordinates temporarly
			Positioning.SetFullGridPosition(adornedElement, parentGrid, elemPos.X, elemPos.Y);
			
			// Left/Bottom alignment keeps the bottom-left corner fixed. The top and right margins
			// are zeroed below.
			adornedElement.HorizontalAlignment = HorizontalAlignment.Left;
			adornedElement.VerticalAlignment = VerticalAlignment.Bottom;

			// Reset the margins
			changeMargin(adornedElement, -1, 0, 0, -1);
		}

		private void HandleBottomRightStarted(object sender, DragStartedEventArgs args)
		{
			FrameworkElement adornedElement = AdornedElement as FrameworkElement;
			Thumb cornerThumb = sender as Thumb;

			if (adornedElement == null || cornerThumb == null)
			{
				return;
			}

			// Save the init position
			savedMargin = adornedElement.Margin;
			savedHAlignement = adornedElement.HorizontalAlignment;
			savedVAlignement = adornedElement.VerticalAlignment;

			// VERY IMPORTANT: getting the absolute position of the element before any change
			Point elemPos = adornedElement.TranslatePoint(new Point(0, 0), parentGrid);

			// Try to keep the element at his position by fixing its coordinates temporarly
			Positioning.SetFullGridPosition(adornedElement, parentGrid, elemPos.X, elemPos.Y);
			// Left/Top alignment keeps the top-left corner fixed, so growth goes right and down.
			adornedElement.HorizontalAlignment = HorizontalAlignment.Left;
			adornedElement.VerticalAlignment = VerticalAlignment.Top;

			// Reset the margins
			changeMargin(adornedElement, -1, -1, 0, 0);
		}

		/// <summary>
		/// Runs at the end of any corner drag. It restores the alignment saved at the start,
		/// keeping the element where it now sits.
		/// </summary>
		private void HandleResizeCompleted(object sender, DragCompletedEventArgs args)
		{
			FrameworkElement adornedElement = AdornedElement as FrameworkElement;
			Thumb cornerThumb = sender as Thumb;

			if (adornedElement == null || cornerThumb == null)
			{
				return;
			}
			if (adornedElement is System.Windows.Controls.Image && (adornedElement as System.Windows.Controls.Image).Stretch == Stretch.Uniform)
			{
				// A Uniform image may render smaller than its requested box, so the stored size is
				// set to what was actually drawn.
				adornedElement.Width = Convert.ToInt32(adornedElement.ActualWidth);
				adornedElement.Height = Convert.ToInt32(adornedElement.ActualHeight);
			}

			
			// Positions are recomputed for the saved alignment before that alignment is applied
			// back to the element.
			Positioning.SetAutoGridPosition(adornedElement, parentGrid,savedHAlignement, savedVAlignement);
			adornedElement.HorizontalAlignment = savedHAlignement;
			adornedElement.VerticalAlignment = savedVAlignement;
		}



		protected override Size ArrangeOverride(Size finalSize)
		{
			FrameworkElement adornedElement = AdornedElement as FrameworkElement;
			// desiredWidth and desiredHeight are the width and height of the element that's being adorned.  
			// These will be used to place the ResizingAdorner at the corners of the element.
			double desiredWidth, desiredHeight;

			// DO NOT USE THE ELEMENT WIDTH AND HEIGHT TO AVOID "NaN" ERROR!!!!!!!!!!
			if (this.AdornedElement is System.Windows.Controls.Image && (this.AdornedElement as System.Windows.Controls.Image).Stretch == Stretch.Uniform)
			{
				desiredWidth = this.AdornedElement.RenderSize.Width;
				desiredHeight = this.AdornedElement.RenderSize.Height;
			}
			else
			{
				// Width is NaN while the element is auto-sized, so the measured ActualWidth is
				// used instead.
				if ((adornedElement.Width).Equals(Double.NaN))
					desiredWidth = adornedElement.ActualWidth;
				else
					desiredWidth = adornedElement.Width;

				if (adornedElement.Height.Equals(Double.NaN))
					desiredHeight = adornedElement.ActualHeight;
				else
					desiredHeight = adornedElement.Height;
			}

			// adornerWidth & adornerHeight are used for placement as well.
			double adornerWidth = this.RenderSize.Width;
			double adornerHeight = this.RenderSize.Height;

			{
				// adorner.Arrange places the adorners around the element that's being resized just by metrics (for the most part), not turning/angles.
				// This sets the four corners of the adorner to the outer corners of the element.
				topLeft.Arrange(new Rect(-adornerWidth / 2, -adornerHeight / 2, adornerWidth, adornerHeight));
				// Each thumb is centered on its corner. With desiredWidth 200, the top-right rect
				// starts at 200 minus half the adorner width.
				topRight.Arrange(new Rect(desiredWidth - adornerWidth / 2, -adornerHeight / 2, adornerWidth, adornerHeight));
				bottomLeft.Arrange(new Rect(-adornerWidth / 2, desiredHeight - adornerHeight / 2, adornerWidth, adornerHeight));
				bottomRight.Arrange(new Rect(desiredWidth - adornerWidth / 2, desiredHeight - adornerHeight / 2, adornerWidth, adornerHeight));

				return finalSize;
			}
		}

		private void BuildAdornerCorner(ref Thumb cornerThumb, Cursor customizedCursor)
		{
			// An existing thumb is kept, so repeated calls never add duplicate visual children.
			if (cornerThumb != null) return;

			cornerThumb = new Thumb();

			// Set some arbitrary visual characteristics.
			cornerThumb.Cursor = customizedCursor;
			cornerThumb.Height = cornerThumb.Width = 10;
			cornerThumb.Opacity = 0.40;
			cornerThumb.Background = new SolidColorBrush(Colors.MediumBlue);

			// Adding the thumb to visualChildren is what makes it render, through GetVisualChild.
			visualChildren.Add(cornerThumb);
		}

		private void EnforceSize(FrameworkElement adornedElement)
		{

			// Auto (NaN) sizes are replaced by whole-pixel actual sizes. Otherwise the delta
			// arithmetic would produce NaN.
			if (adornedElement.Width.Equals(Double.NaN))
				adornedElement.Width = Convert.ToInt32(adornedElement.ActualWidth);
			if (adornedElement.Height.Equals(Double.NaN))
			{
				adornedElement.Height = Convert.ToInt32(adornedElement.ActualHeight);
				// Turns off AutoHeight so the control keeps the height set by the resize.
				if (adornedElement is IXControl)
					(adornedElement as IXControl).AutoHeight = false;
			}
		}

		// VisualChildrenCount and GetVisualChild expose the visualChildren collection
		// so that the corner thumbs are rendered.
		protected override int VisualChildrenCount
		{
			get { return visualChildren.Count; }
		}

		protected override Visual GetVisualChild(int index)
		{
			return visualChildren[index];
		}

	}// End class ResizingAdorner
}
