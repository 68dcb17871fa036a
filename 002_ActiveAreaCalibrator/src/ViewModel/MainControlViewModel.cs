/*
 * Drives the calibration run. It reacts to device connection events, loads device settings, lays
 * out a scaled picture of the screen and its active area, and feeds single-touch digitizer reports
 * to a CalibrationProcessor. The processor reports back through the message and corner-colour
 * callbacks. Start, Process and Stop are flow hooks, and Process blocks until the processor
 * finishes or the run is cancelled. A finished run commits settings to the device and shuts the
 * application down. Escape or the abort command ends the run and shuts down.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

using Microsoft.Practices.Composite.Presentation.Events;

using GeneralAlgorithmPlatform.DesignPattern.MVVM;
using GeneralAlgorithmPlatform.Win32;

using ActiveAreaCalibrator.Device;
using ActiveAreaCalibrator.Event;
using ActiveAreaCalibrator.Model;

using Forms = System.Windows.Forms;

namespace ActiveAreaCalibrator.ViewModel
{
	internal class MainControlViewModel : FlowControlViewModel
	{
		/// <summary>
		/// 65535 / 2 is 32767 in integer division, so the logical range is 32768 on each axis.
		/// </summary>
		private const int LogicalScreenWidth = ushort.MaxValue / 2 + 1;
		private const int LogicalScreenHeight = ushort.MaxValue / 2 + 1;

		private readonly int ScreenResolutionWidth;
		private readonly int ScreenResolutionHeight;

		private int LogicalActiveWidth;
		private int LogicalActiveHeight;
		private int LogicalActiveHorizontalOffset;
		private int LogicalActiveVerticalOffset;
		private readonly CalibrationProcessor processor;
		
		public MainControlViewModel()
		{
			ScreenResolutionWidth = Forms.Screen.PrimaryScreen.Bounds.Width;
			ScreenResolutionHeight = Forms.Screen.PrimaryScreen.Bounds.Height;

			InitializeDataBindings();
			InitializeCommandBindings();

			processor = new CalibrationProcessor(ShowMessage, UpdateActiveCorner);

			// Connection events are delivered on the UI thread, where their handlers replace the
			// bound ScreenLayout. Registering before DeviceSingleton.Instance.Initialize lets
			// events published from that point on reach these handlers.
			DeviceConnectionEvent.Instance.Subscribe(OnDeviceConnected, ThreadOption.UIThread);
			DeviceDisconnectionEvent.Instance.Subscribe(OnDeviceDisconnected, ThreadOption.UIThread);
			KeyDownEvent.Instance.Subscribe(KeyDown);
			DigitizerEvent.Instance.Subscribe(DigitizerUpdate);

			DeviceSingleton.Instance.Initialize();
		}

		protected override bool Start()
		{
			processor.Reset();
			Initialize();
			processor.Start();

			return true;
		}

		protected override void Process()
		{
			// Spins without sleeping until the run is cancelled or the processor finishes, so it
			// occupies a thread for the whole run.
			while (!IsCancelled() && !processor.IsFinished()) { }

			if (!IsCancelled() && processor.IsFinished())
			{
				// When the run ends on its own rather than by cancellation, StartStop is run on
				// the UI thread through the dispatcher.
				App.Current.Dispatcher.Invoke(new Action(() => StartStop()));
			}
		}

		protected override void Stop()
		{
			processor.Stop();
			
			// Settings are committed and the application closed only when calibration has
			// completed. A stop after cancellation just halts the processor.
			if (processor.IsFinished())
			{
				Initialize();

				DeviceSingleton.Instance.CommitSettings();
				App.Current.Shutdown();
			}
		}

		private void Initialize()
		{
			DeviceSingleton.Instance.LoadSettings();

			var inputScreenWidth = DeviceSingleton.Instance.ScreenWidth;
			var inputScreenHeight = DeviceSingleton.Instance.ScreenHeight;
			var inputActiveWidth = DeviceSingleton.Instance.ActiveAreaWidth;
			var inputActiveHeight = DeviceSingleton.Instance.ActiveAreaHeight;
			var inputActiveHorizontalOffset = DeviceSingleton.Instance.ActiveAreaHorizontalOffset;
			var inputActiveVerticalOffset = DeviceSingleton.Instance.ActiveAreaVerticalOffset;

			// Converts device units to the 32768 logical range. For example, an active width of
			// 800 on a screen width of 1000 gives (int)(0.8 × 32768) = 26214, and an offset of 100
			// gives 3276.
			LogicalActiveWidth = (int)(inputActiveWidth / (double)inputScreenWidth * LogicalScreenWidth);
			LogicalActiveHeight = (int)(inputActiveHeight / (double)inputScreenHeight * LogicalScreenHeight);
			LogicalActiveHorizontalOffset = (int)(inputActiveHorizontalOffset / (double)inputScreenWidth * LogicalScreenWidth);
			LogicalActiveVerticalOffset = (int)(inputActiveVerticalOffset / (double)inputScreenHeight * LogicalScreenHeight);

			LayoutScreen();
		}

		private void Abort()
		{
			if (!IsCancelled())
			{
				StartStop();
			}

			// Shutdown runs whether or not a run was active.
			App.Current.Shutdown();
		}

		private void OnDeviceConnected(UInt32 deviceId)
		{
			DeviceSingleton.Instance.LoadSettings();
			DeviceSingleton.Instance.LoadDefaultCalibrationSettings();

			StartStop();
		}

		private void OnDeviceDisconnected(UInt32 deviceId)
		{
			if (!IsCancelled())
			{
				StartStop();
			}

			// The layout is replaced by one built from zero dimensions.
			ClearScreen();
		}

		private void KeyDown(KeyEventArgs args)
		{
			switch (args.Key)
			{
				case Key.Escape:
					{
						Abort();
						break;
					}
			}
		}

		private void DigitizerUpdate(HybridDigitizerData digitizer)
		{
			// Reports with more or fewer than one touch are ignored, so multi-finger contact never
			// reaches the processor.
			if (digitizer.rawDigitizer.touchCount == 1)
			{
				var inputLogicalActiveWidth = DeviceSingleton.Instance.LogicalActiveWidth;
				var inputLogicalActiveHeight = DeviceSingleton.Instance.LogicalActiveHeight;
				var inputActiveWidth = DeviceSingleton.Instance.ActiveAreaWidth;
				var inputActiveHeight = DeviceSingleton.Instance.ActiveAreaHeight;

				// Scales from the device's logical active range to active-area units. For example,
				// raw x 16384 with a logical width of 32768 and an active width of 800 gives 400.
				var logicalTouchX = (int)Math.Round((float)digitizer.rawDigitizer.touch[0].x / (float)inputLogicalActiveWidth * inputActiveWidth);
				var logicalTouchY = (int)Math.Round((float)digitizer.rawDigitizer.touch[0].y / (float)inputLogicalActiveHeight * inputActiveHeight);
				var tipSwitch = digitizer.rawDigitizer.touch[0].tipSwitch;

				processor.ProcessTouch(new ActiveAreaCalibrator.Model.Touch(logicalTouchX, logicalTouchY, tipSwitch));
			}
		}

		private void LayoutScreen()
		{
			var inputScreenWidth = DeviceSingleton.Instance.ScreenWidth;
			var inputScreenHeight = DeviceSingleton.Instance.ScreenHeight;
			var inputActiveWidth = DeviceSingleton.Instance.ActiveAreaWidth;
			var inputActiveHeight = DeviceSingleton.Instance.ActiveAreaHeight;
			
			ScreenLayout = new ScreenLayoutViewModel(ScreenResolutionWidth, ScreenResolutionHeight, inputScreenWidth, inputScreenHeight, inputActiveWidth, inputActiveHeight);
		}

		private void ClearScreen()
		{
			ScreenLayout = new ScreenLayoutViewModel();
		}

		private void UpdateActiveCorner(int index, Brush fill)
		{
			// The index follows the layout's corner order: 0 top-left, 1 top-right, 2
			// bottom-right, 3 bottom-left. Unlike ShowMessage, this call does not go through the
			// dispatcher.
			ScreenLayout.ActiveCorners[index].Fill = fill;
		}

		private void ShowMessage(String message, Brush fill)
		{
			// Invoke is synchronous, so the caller waits until the UI thread has replaced the
			// message box.
			App.Current.Dispatcher.Invoke(new Action(() => ScreenLayout.MessageBox = new MessageBoxViewModel(message, fill)));
		}

		protected override void InitializeDataBindings()
		{
			base.InitializeDataBindings();
		}

		private ScreenLayoutViewModel _screenLayout;
		public ScreenLayoutViewModel ScreenLayout
		{
			get { return _screenLayout; }
			set { _screenLayout = value; NotifyPropertyChanged("ScreenLayout"); }
		}

		protected override void InitializeCommandBindings()
		{
			base.InitializeCommandBindings();

			_abortCommand = new DelegateCommand<Object>(obj => Abort(), obj => true);
		}

		private DelegateCommand<Object> _abortCommand;
		public DelegateCommand<Object> AbortCommand
		{
			get { return _abortCommand; }
		}
	}
}
