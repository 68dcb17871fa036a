/*
 * Attached properties that let a Window run commands on its Loaded and Closing events. Setting a
 * property runs its change callback, which detaches the shared static handler and re-attaches it
 * only when the new value is an ICommand, so a window holds at most one handler per event. When
 * the event fires, the handler reads the current command back from the sending window and executes
 * it: Loaded with a null parameter, and Closing with a WindowClosingEventArgs that wraps the
 * sender and its CancelEventArgs. Targets that are not Windows are ignored.
 */
using System.Windows;
using System.Windows.Input;

namespace GeneralAlgorithmPlatform.DesignPattern.MVVM.Behaviour
{
    /// <summary>
    /// 실행 가능한 Command을 구성해주는 이벤트 핸들러
    /// 현재는 Loaded/Closing만 가능
    /// </summary>
    public class WindowBehaviour
    {
        /// <summary>
        /// Both properties keep one handler on the window while a command is set. Reassigning a
        /// command replaces the one that runs, and clearing it removes the handler.
        /// </summary>
        public static readonly DependencyProperty LoadedCommandProperty = DependencyProperty.RegisterAttached("LoadedCommand", typeof(ICommand), typeof(WindowBehaviour), new PropertyMetadata(new PropertyChangedCallback(OnLoadedCommandChanged)));
        public static readonly DependencyProperty ClosingCommandProperty = DependencyProperty.RegisterAttached("ClosingCommand", typeof(ICommand), typeof(WindowBehaviour), new PropertyMetadata(new PropertyChangedCallback(OnClosingCommandChanged)));

        #region Loaded
        public static void SetLoadedCommand(DependencyObject obj, ICommand value)
        {
            obj.SetValue(LoadedCommandProperty, value);
        }

        public static ICommand GetLoadedCommand(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(LoadedCommandProperty);
        }

        private static void OnLoadedCommandChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            Window window = obj as Window;
            if (window != null)
            {
                window.Loaded -= Window_Loaded;
                if (e.NewValue is ICommand)
                {
                    window.Loaded += Window_Loaded;
                }
            }
        }

        /// <summary>
        /// The command is looked up when the event fires, so one static handler serves every window
        /// and always runs the latest assignment; CanExecute is not consulted.
        /// </summary>
        private static void Window_Loaded(object sender, RoutedEventArgs e)
        {
            GetLoadedCommand((DependencyObject)sender).Execute(null);
        }
        #endregion

        #region Closing
        public static void SetClosingCommand(DependencyObject obj, ICommand value)
        {
            obj.SetValue(ClosingCommandProperty, value);
        }

        public static ICommand GetClosingCommand(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(ClosingCommandProperty);
        }

        private static void OnClosingCommandChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            Window window = obj as Window;
            if (window != null)
            {
                window.Closing -= Window_Closing;
                if (e.NewValue is ICommand)
                {
                    window.Closing += Window_Closing;
                }
            }
        }

        /// <summary>
        /// The wrapper holds the same CancelEventArgs instance that Closing raised, so a command
        /// that sets Cancel on it keeps the window open.
        /// </summary>
        private static void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            GetClosingCommand((DependencyObject)sender).Execute(new WindowClosingEventArgs(sender, e));
        }
        #endregion        
    }

    /// <summary>
    /// Carries the Closing sender and its CancelEventArgs as one object, because ICommand.Execute
    /// takes a single parameter.
    /// </summary>
    public class WindowClosingEventArgs
    {
        public WindowClosingEventArgs(object sender, System.ComponentModel.CancelEventArgs args)
        {
            this.sender = sender;
            this.args = args;
        }

        public object sender;
        public System.ComponentModel.CancelEventArgs args;
    }
}
