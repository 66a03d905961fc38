using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace PP54LayoutEditor.CustomControls
{
	/// <summary>
	/// Hilfsfunktionen zur Positionierung von Elementen
	/// </summary>
	internal class Positioning
	{
		//Die Default-Dimensions eines Element
		public const int DefaultHeight = 80, DefaultWidth = 160, DefaultWidthBarcode = 180;

		/// <summary>
		/// Setzt eine Position relativ zum ersten übergeordneten Grid eines Elementes und setzt dazu die Auto-Ausrichtung des Elementes
		/// </summary>
		/// <param name="elem">Das anzupassende Element</param>
		/// <param name="parentGrid">Das übergeordnete Grid (Dann entspricht 0,0 der linken oberen Ecke des Grids)</param>
		/// <param name="posX">Die X-Position des Elementes im Grid DIP</param>
		/// <param name="posY">Die Y-Position des Elementes im Grid DIP</param>
		public static void SetAutoGridPosition(FrameworkElement elem, Grid parentGrid, double posX, double posY)
		{

			elem.Margin = new Thickness(posX, posY, 0, 0);

			// The alignment rules apply only to IXControl elements; other elements keep the plain
			// Left/Top margin.
			if (elem is IXControl)
			{
				SetAutoAlignPosition(elem, false);
			}
		}

		/// <summary>
		/// Setzt eine Position relativ zum ersten übergeordneten Grid eines Elementes und setzt dazu die Auto-Ausrichtung des Elementes
		/// </summary>
		/// <param name="elem">Das anzupassende Element</param>
		/// <param name="parentGrid">Das übergeordnete Grid (Dann entspricht 0,0 der linken oberen Ecke des Grids)</param>
		public static void SetAutoGridPosition(FrameworkElement elem, Grid parentGrid, bool alignIfCentered = false)
		{
			//Remember aktual margin (e.g. linebreaks), as it could have been restored by the element aligning
			var origMargin = elem.Margin;

			// The alignment the element already has is reused, so only the margins are recomputed.
			SetAutoGridPositionGeneric(elem, parentGrid, elem.HorizontalAlignment, elem.VerticalAlignment, alignIfCentered);

			// With a centred element, aligning can clear a margin the element had on purpose; it
			// is restored when the centred offset has not moved.
			if (!alignIfCentered)
				TryRestoreMarginIfCentered(elem, origMargin);			
		}

		/// <summary>
		/// Setzt eine Position relativ zum ersten übergeordneten Grid eines Elementes und setzt dazu die Auto-Ausrichtung des Elementes
		/// </summary>
		/// <param name="elem">Das anzupassende Element</param>
		/// <param name="parentGrid">Das übergeordnete Grid (Dann entspricht 0,0 der linken oberen Ecke des Grids)</param>
		/// <param name="halign">Die gewünschte Horizontale Ausrichtung</param>
		/// <param name="valign">Die gewünschte vertikale Ausrichtung</param>
		public static void SetAutoGridPosition(FrameworkElement elem, Grid parentGrid, HorizontalAlignment halign, VerticalAlignment valign)
		{
			bool alignIfCentered = true;
			SetAutoGridPositionGeneric(elem, parentGrid, halign, valign, alignIfCentered);	
		}

		/// <summary>
		/// TranslatePoint gives the current rendered offset to the grid, so the element must
		/// already be laid out inside parentGrid.
		/// </summary>
		private static void SetAutoGridPositionGeneric(FrameworkElement elem, Grid parentGrid, HorizontalAlignment halign, VerticalAlignment valign, bool alignIfCentered = false)
		{
			//Position relativ zum Grid holen
			Point p = elem.TranslatePoint(new Point(0, 0), parentGrid);

			double width, height;
			// A Width of NaN means Auto; the rendered ActualWidth is used instead, which is 0
			// before the first layout pass.
			if (elem.Width.Equals(double.NaN))
				width = elem.ActualWidth;
			else
				width = elem.Width;

			if (elem.Height.Equals(double.NaN))
				height = elem.ActualHeight;
			else
				height = elem.Height;

			//um Rotation zu berücksichtigen, alle "Eckpunkte" holen und das minimum X/Y und maximum X/Y nehmen, da es hier auch zu den Ecken durch Rotation zu ändert
			if (elem is IXControl && ((elem as IXControl).Rotation != 0))
			{
				Point tr, bl, br;
				// The other three corners are mapped as well, because under a rotation the corner
				// at local 0,0 need not be the top-left one on the grid; the bounding box of all
				// four corners gives the visible extent.
				tr = elem.TranslatePoint(new Point(width, 0), parentGrid);
				bl = elem.TranslatePoint(new Point(0, height), parentGrid);
				br = elem.TranslatePoint(new Point(width, height), parentGrid);

				double left = Min4(p.X, tr.X, bl.X, br.X);
				double right = Max4(p.X, tr.X, bl.X, br.X);

				double top = Min4(p.Y, tr.Y, bl.Y, br.Y);
				double bottom = Max4(p.Y, tr.Y, bl.Y, br.Y);

				//Wenn Rotiert nehmen wir die neue Position als unsere Position
				elem.Margin = new Thickness(left, top, 0, 0);
			}
			else
			{
				// Right and Bottom are reset to 0 here; SetAutoAlignPosition below rebuilds them
				// from the alignment.
				elem.Margin = new Thickness(p.X, p.Y, 0, 0);
			}

			if (elem is IXControl)
			{
				//Auto-Ausrichtung festlegen
				if (elem.HorizontalAlignment != halign)
					elem.HorizontalAlignment = halign;

				if (elem.VerticalAlignment != valign)
					elem.VerticalAlignment = valign;

				SetAutoAlignPosition(elem, alignIfCentered);
			}
		}

		/// <summary>
		/// Gibt unter vieren den größten Wert zurück
		/// </summary>
		public static double Max4(double d1, double d2, double d3, double d4)
		{
			double result = d1;

			result = (result > d2 ? result : d2);
			result = (result > d3 ? result : d3);
			result = (result > d4 ? result : d4);

			return result;
		}

		/// <summary>
		/// Gibt unter vieren den kleinsten Wert zurück
		/// </summary>
		public static double Min4(double d1, double d2, double d3, double d4)
		{
			double result = d1;

			result = (result < d2 ? result : d2);
			result = (result < d3 ? result : d3);
			result = (result < d4 ? result : d4);

			return result;
		}


		/// <summary>
		/// Try to determine if the margin has been restored or invalidated by the aligning algorithm
		/// </summary>
		private static void TryRestoreMarginIfCentered(FrameworkElement elem, Thickness origmargin)
		{
			if (elem.HorizontalAlignment == HorizontalAlignment.Center)
			{
				var margin = elem.Margin;
				// The horizontal offset Left minus Right, rounded to whole DIPs, is compared
				// before and after aligning; if it is unchanged the original Left/Right pair is
				// put back. Example: original 40/20 and now 20/0 give 20 both times, so 40/20 is
				// restored.
				if(Convert.ToInt32(margin.Left - elem.Margin.Right) == Convert.ToInt32(origmargin.Left - origmargin.Right))
				{
					elem.Margin = new Thickness(origmargin.Left, elem.Margin.Top, origmargin.Right, elem.Margin.Bottom);
				}
			}

			if (elem.VerticalAlignment == VerticalAlignment.Center)
			{
				var margin = elem.Margin;
				if (Convert.ToInt32(margin.Top - elem.Margin.Bottom) == Convert.ToInt32(origmargin.Top - origmargin.Bottom))
				{
					elem.Margin = new Thickness(elem.Margin.Left, origmargin.Top, elem.Margin.Right, origmargin.Bottom);
				}
			}
		}

		/// <summary>
		/// Setzt ein Element anhand seiner Auto-Ausrichtungs-Eigenschaften in eine Relation zum Grid-Rand
		/// </summary>
		public static void SetAutoAlignPosition(FrameworkElement elem, bool alignIfCentered = false)
		{
			Thickness newMargin = elem.Margin;

			//Für jede Ausrichtung einzeln den Rand auf 0 setzen
			switch (elem.HorizontalAlignment)
			{
				// Left alignment measures from the left edge, so only the opposite margin is
				// cleared; Right works the other way round.
				case HorizontalAlignment.Left:
					newMargin.Right = 0;
					break;
				case HorizontalAlignment.Right:
					newMargin.Left = 0;
					break;
				case HorizontalAlignment.Center:
					if (alignIfCentered)
					{
						newMargin.Left = newMargin.Right = 0;
					}
					else
					{
						// Only an element whose Left and Right margins round to the same whole DIP
						// is truly centred; then both are cleared, otherwise the offset is kept.
						// Example: 30.4 and 29.6 both round to 30 and are cleared.
						if (Convert.ToInt32(newMargin.Left) == Convert.ToInt32(newMargin.Right))
						{
							newMargin.Left = newMargin.Right = 0;
						}
					}
					break;
			}

			switch (elem.VerticalAlignment)
			{
				case VerticalAlignment.Top:
					newMargin.Bottom = 0;
					break;
				case VerticalAlignment.Bottom:
					newMargin.Top = 0;
                    break;
				case VerticalAlignment.Center:
					if (alignIfCentered)
					{
						newMargin.Top = newMargin.Bottom = 0;
					}
					else if (Convert.ToInt32(newMargin.Top) == Convert.ToInt32(newMargin.Bottom))
					{
						newMargin.Top = newMargin.Bottom = 0;
					}
					break;
			}

			elem.Margin = newMargin;
		}

		/// <summary>
		/// posX and posY are overwritten with the measured position before they are read, so the
		/// values passed in have no effect.
		/// </summary>
		public static void SetFullGridPosition(FrameworkElement elem, Grid parentGrid, double posX, double posY)
		{
			//Position relativ zum Grid holen. Das Ergebnis ist bei der Rotation verfälscht, dann wird das ganze nochmal unten gemacht
			//X,Y ist dabei der Wert reifenbezogen
			Point p = elem.TranslatePoint(new Point(0, 0), parentGrid);

			//Breite holen
			//width ist hier auch "Bruttowert", auch bei Rotation
			double width, height;
			if (elem.Width.Equals(double.NaN))
				width = elem.ActualWidth;
			else
				width = elem.Width;

			if (elem.Height.Equals(double.NaN))
				height = elem.ActualHeight;
			else
				height = elem.Height;

			//um Rotation zu berücksichtigen, alle "Eckpunkte" holen und das minimum X/Y und maximum X/Y nehmen, da es sich hier auch zu den Ecken durch Rotation ändert
			//auch das nochmal neu zurückholen, das Element wird unten noch anders verschoben, wenn Rotation <> 0 und wir brauchen die neue Position
			if (elem is IXControl && ((elem as IXControl).Rotation != 0))
			{

				Point tr, bl, br;
				tr = elem.TranslatePoint(new Point(width, 0), parentGrid);
				bl = elem.TranslatePoint(new Point(0, height), parentGrid);
				br = elem.TranslatePoint(new Point(width, height), parentGrid);

				double left = Min4(p.X, tr.X, bl.X, br.X);
				double right = Max4(p.X, tr.X, bl.X, br.X);

				double top = Min4(p.Y, tr.Y, bl.Y, br.Y);
				double bottom = Max4(p.Y, tr.Y, bl.Y, br.Y);

				//Wenn Rotiert nehmen wir die neue Position als unsere Position
				elem.Margin = new Thickness(left, top, 0, 0);

				// From here on the rotated bounding box replaces the element's own position and
				// size. Example: a 160x80 element turned by 90 degrees yields a box 80 wide and
				// 160 high.
				posX = left;
				posY = top;
				width = right - left;
				height = bottom - top;
			}
			else
			{

				posX = p.X;
				posY = p.Y;
			}


			//den Bottom-Margin setzen
			double bottomDistance = 0;
			for (int i = 0; i < parentGrid.RowDefinitions.Count; i++)
			{
				bottomDistance += parentGrid.RowDefinitions[i].ActualHeight;
			}

			// The grid's full height is the sum of the actual row heights, so the bottom margin is
			// the distance from the element's lower edge to the grid edge. Example: rows 300 and
			// 200, top 100, height 80 give 500 - 180 = 320. With no row definitions the sum is 0
			// and the margin is negative.
			double bottomMargin = bottomDistance - (posY + height);

			//den Right-Margin setzen
			double rightDistance = 0;
			for (int i = 0; i < parentGrid.ColumnDefinitions.Count; i++)
			{
				rightDistance += parentGrid.ColumnDefinitions[i].ActualWidth;
			}

			// Same rule for the width over the actual column widths. Example: columns totalling
			// 600, left 50, width 160 give a right margin of 390.
			double rightMargin = rightDistance - (posX + width);

			//Nun ein Thickness-Element anlegen und übergeben
			Thickness t = new Thickness(posX, posY, rightMargin, bottomMargin);//Die Parameter sind die Relationen nach links, oben, rechts, unten als Abstände in dip

			//Das alles im Element speichern
			elem.Margin = t;
		}

		/// <summary>
		/// Gibt von einem Grid-Element das erste übergeordnete MyCanvas-Element (einem Reifen) zurück
		/// </summary>
		public static FrameworkElement GetParentCanvasFromGrid(ref Grid grid)
		{
			//Das holt das erste Element vom Typ MyCanvas [also ein Reifen] vom aktuellen Grid
			FrameworkElement fe = null;

			//Nach oben gehen, bis wir ein FrameworkElement-Element gefunden haben, wobei es sich um ein MyCanvas [also ein Reifen] handelt
			DependencyObject dc = grid.Parent;

			// The walk follows logical parents only and stops at the first parent that is not a
			// FrameworkElement; the result is null if no MyCanvas is reached.
			while (dc != null)
			{
				if (dc is FrameworkElement && dc is MyCanvas)
				{
					fe = dc as FrameworkElement;
					break;
				}
				else if (!(dc is FrameworkElement))
					break;

				dc = ((FrameworkElement)dc).Parent;
			}

			return fe;
		}
	}
}
