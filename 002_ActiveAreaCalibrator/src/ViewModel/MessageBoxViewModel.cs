/*
 * Holds the bindable text and background for the on-screen message box. Each setter raises a
 * change notification so the view refreshes. The parameterless form shows empty text on a
 * transparent background.
 */
using System;
using System.Windows.Media;

using GeneralAlgorithmPlatform.DesignPattern.MVVM;

namespace ActiveAreaCalibrator.ViewModel
{
	internal class MessageBoxViewModel : BindableClass
	{
		private string _message;
		public string Message
		{
			get { return _message; }
			set { _message = value; NotifyPropertyChanged("Message"); }
		}

		private Brush _background;
		public Brush Background
		{
			get { return _background; }
			set { _background = value; NotifyPropertyChanged("Background"); }
		}

		public MessageBoxViewModel(String message, Brush background)
		{
			Message = message;
			Background = background;
		}

		public MessageBoxViewModel()
			: this(String.Empty, Brushes.Transparent)
		{
		}
	}
}
