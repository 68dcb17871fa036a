/*
 * Republishes window key-down and key-up events as application-wide events, so other view models
 * such as MainControlViewModel can react to keys without referencing the window.
 */
using System.Windows.Input;

using GeneralAlgorithmPlatform.DesignPattern.MVVM;

using ActiveAreaCalibrator.Event;

namespace ActiveAreaCalibrator.ViewModel
{
	internal class MainWindowViewModel : WindowViewModel
	{
		public MainWindowViewModel()
			: base(true, false)
		{
			InitializeDataBindings();
			InitializeCommandBindings();
		}

		protected override void Window_KeyDown(KeyEventArgs args)
		{
			KeyDownEvent.Instance.Publish(args);
		}

		protected override void Window_KeyUp(KeyEventArgs args)
		{
			KeyUpEvent.Instance.Publish(args);
		}
	}
}
