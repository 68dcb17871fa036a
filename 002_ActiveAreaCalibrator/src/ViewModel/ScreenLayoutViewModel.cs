/*
 * Builds a scaled preview of the touch screen and its active area for the primary display, plus
 * four corner markers placed around the centre of the display. Everything is computed once in the
 * constructor, and MainControlViewModel replaces the whole object rather than updating it.
 */
using System.Collections.ObjectModel;
using System.Windows.Media;

using GeneralAlgorithmPlatform.DesignPattern.MVVM;

namespace ActiveAreaCalibrator.ViewModel
{
	internal class ScreenLayoutViewModel : BindableClass
	{
		private int _screenWidth;
		public int ScreenWidth
		{
			get { return _screenWidth; }
			set { _screenWidth = value; NotifyPropertyChanged("ScreenWidth"); }
		}

		private int _screenHeight;
		public int ScreenHeight
		{
			get { return _screenHeight; }
			set { _screenHeight = value; NotifyPropertyChanged("ScreenHeight"); }
		}

		private int _activeWidth;
		public int ActiveWidth
		{
			get { return _activeWidth; }
			set { _activeWidth = value; NotifyPropertyChanged("ActiveWidth"); }
		}

		private int _activeHeight;
		public int ActiveHeight
		{
			get { return _activeHeight; }
			set { _activeHeight = value; NotifyPropertyChanged("ActiveHeight"); }
		}

		private ObservableCollection<ActiveCornerViewModel> _activeCorners;
		public ObservableCollection<ActiveCornerViewModel> ActiveCorners
		{
			get { return _activeCorners; }
			set { _activeCorners = value; NotifyPropertyChanged("ActiveCorners"); }
		}

		private MessageBoxViewModel _messageBox;
		public MessageBoxViewModel MessageBox
		{
			get { return _messageBox; }
			set { _messageBox = value; NotifyPropertyChanged("MessageBox"); }
		}

		public ScreenLayoutViewModel(int resolutionWidth, int resolutionHeight, int screenWidth, int screenHeight, int activeWidth, int activeHeight)
		{
			// The preview width is a fraction of the display width: 1/5 from 1500 pixels up, 1/3
			// from 1000, and 1/2 below that. For example, 1920 gives 384.
			int rate = 5;
			if (resolutionWidth < 1500) rate = 3;
			if (resolutionWidth < 1000) rate = 2;

			int width = resolutionWidth / rate;
			ScreenWidth = (int)((float)screenWidth / (float)screenWidth * width);
			// Heights are divided by screenWidth as well, which keeps the aspect ratio. A 1000×600
			// screen with an 800×500 active area at width 384 gives a height of 230, an active
			// width of 307 and an active height of 192.
			ScreenHeight = (int)((float)screenHeight / (float)screenWidth * width);
			ActiveWidth = (int)((float)activeWidth / (float)screenWidth * width);
			ActiveHeight = (int)((float)activeHeight / (float)screenWidth * width);

			ActiveCorners = new ObservableCollection<ActiveCornerViewModel>();
			for (int index = 0; index < 4; index++)
			{
				ActiveCorners.Add(new ActiveCornerViewModel(0, 0, 10, 10, Brushes.Red));
			}

			// Each 10×10 marker is offset 12 pixels up and left from its corner of an active
			// rectangle centred on the display. With a 1920×1080 display and a 307×192 active
			// area, corner 0 sits at (960 − 153 − 12, 540 − 96 − 12) = (795, 432).
			ActiveCorners[0].X = (resolutionWidth / 2) - (ActiveWidth / 2) - 12;
			ActiveCorners[0].Y = (resolutionHeight / 2) - (ActiveHeight / 2) - 12;
			ActiveCorners[1].X = (resolutionWidth / 2) + (ActiveWidth / 2) - 12;
			ActiveCorners[1].Y = (resolutionHeight / 2) - (ActiveHeight / 2) - 12;
			ActiveCorners[2].X = (resolutionWidth / 2) + (ActiveWidth / 2) - 12;
			ActiveCorners[2].Y = (resolutionHeight / 2) + (ActiveHeight / 2) - 12;
			ActiveCorners[3].X = (resolutionWidth / 2) - (ActiveWidth / 2) - 12;
			ActiveCorners[3].Y = (resolutionHeight / 2) + (ActiveHeight / 2) - 12;
		}

		public ScreenLayoutViewModel()
			: this(0, 0, 0, 0, 0, 0)
		{
		}
	}
}
