/*
 * Holds the position, size and brush of one corner marker for data binding. Each setter raises a
 * change notification named after its property so the view redraws. A null fill becomes
 * transparent, and the parameterless constructor makes a zero-size transparent marker at the
 * origin.
 */
using System.Windows.Media;

using GeneralAlgorithmPlatform.DesignPattern.MVVM;

namespace ActiveAreaCalibrator.ViewModel
{
	internal class ActiveCornerViewModel : BindableClass
	{
		private int _x;
		public int X
		{
			get { return _x; }
			set { _x = value; NotifyPropertyChanged("X"); }
		}

		private int _y;
		public int Y
		{
			get { return _y; }
			set { _y = value; NotifyPropertyChanged("Y"); }
		}

		private int _width;
		public int Width
		{
			get { return _width; }
			set { _width = value; NotifyPropertyChanged("Width"); }
		}

		private int _height;
		public int Height
		{
			get { return _height; }
			set { _height = value; NotifyPropertyChanged("Height"); }
		}

		private Brush _fill;
		public Brush Fill
		{
			get { return _fill; }
			set { _fill = value; NotifyPropertyChanged("Fill"); }
		}

		public ActiveCornerViewModel(int x, int y, int width, int height, Brush fill = null)
		{
			X = x; Y = y; Width = width; Height = height;
			Fill = (fill != null) ? fill : Brushes.Transparent;
		}

		public ActiveCornerViewModel()
			: this(0, 0, 0, 0)
		{
		}
	}
}
