/*
 * Holds a row and column pair and raises PropertyChanged with the property's name whenever either
 * value actually changes, so bound views can refresh.
 */
using System.ComponentModel;

namespace PP54LayoutEditor.CustomControls
{
	public class PropertyModel : INotifyPropertyChanged
	{
		private int row;
		private int column;
		public PropertyModel()
		{
			
		}

		public int Row
		{
			get => row;
			set
			{
				// Assigning the current value is ignored, so no event fires.
				if (row != value)
				{
					row = value;
					OnPropertyChanged("Row");
				}
			}
		}
		public int Column
		{
			get => column;
			set
			{
				if (Column != value)
				{
					column = value;
					OnPropertyChanged("Column");
				}
			}
		}
		public event PropertyChangedEventHandler PropertyChanged;
			private void OnPropertyChanged(string info)
			{
				// With no subscribers, nothing is raised.
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
			}
	}
}
