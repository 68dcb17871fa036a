/*
 * Attached properties that forward a Window's KeyDown and KeyUp events to commands, passing the
 * KeyEventArgs as the command parameter. Each property's change callback keeps one static handler
 * attached while the value is an ICommand. The handler fetches the command from the sending window
 * on every event, so the latest assignment is the one that runs. Elements that are not Windows get
 * no handler.
 */
using System.Windows;
using System.Windows.Input;

namespace GeneralAlgorithmPlatform.DesignPattern.MVVM.Behaviour
{
    /// <summary>
    /// 실행 가능한 Command을 구성해주는 이벤트 핸들러
    /// 현재는 KeyDown/KeyUp만 가능
    /// </summary>
    public class WindowKeyBehaviour
    {
        /// <summary>
        /// The metadata supplies only a change callback, so the default value is null and no
        /// handler exists until a command is set.
        /// </summary>
        public static readonly DependencyProperty KeyDownCommandProperty = DependencyProperty.RegisterAttached("KeyDownCommand", typeof(ICommand), typeof(WindowKeyBehaviour), new PropertyMetadata(new PropertyChangedCallback(OnKeyDownCommandChanged)));
        public static readonly DependencyProperty KeyUpCommandProperty = DependencyProperty.RegisterAttached("KeyUpCommand", typeof(ICommand), typeof(WindowKeyBehaviour), new PropertyMetadata(new PropertyChangedCallback(OnKeyUpCommandChanged)));

        #region Key Down Command
        public static void SetKeyDownCommand(DependencyObject dobj, ICommand value)
        {
            dobj.SetValue(KeyDownCommandProperty, value);
        }

        public static ICommand GetKeyDownCommand(DependencyObject dobj)
        {
            return (ICommand)dobj.GetValue(KeyDownCommandProperty);
        }

        /// <summary>
        /// The command set last runs for each KeyDown, receiving the KeyEventArgs. The handler is
        /// removed before it is added again, so assigning the property again leaves one handler,
        /// and clearing it leaves none.
        /// </summary>
        private static void OnKeyDownCommandChanged(DependencyObject dobj, DependencyPropertyChangedEventArgs args)
        {
            Window window = dobj as Window;
            if (window != null)
            {
                window.KeyDown -= Window_KeyDown;
                if (args.NewValue is ICommand)
                {
                    window.KeyDown += Window_KeyDown;
                }
            }
        }

        private static void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // CanExecute is not checked, and the command gets the same KeyEventArgs instance, with
            // the key and source element.
            GetKeyDownCommand((DependencyObject)sender).Execute(e);
        }
        #endregion

        #region Key Up Command

        public static void SetKeyUpCommand(DependencyObject dobj, ICommand value)
        {
            dobj.SetValue(KeyUpCommandProperty, value);
        }

        public static ICommand GetKeyUpCommand(DependencyObject dobj)
        {
            return (ICommand)dobj.GetValue(KeyUpCommandProperty);
        }

        /// <summary>
        /// Follows the KeyDown rules: setting null detaches the KeyUp handler, and any number of
        /// reassignments leave one.
        /// </summary>
        private static void OnKeyUpCommandChanged(DependencyObject dobj, DependencyPropertyChangedEventArgs args)
        {
            Window window = dobj as Window;
            if (window != null)
            {
                window.KeyUp -= Window_KeyUp;
                if (args.NewValue is ICommand)
                {
                    window.KeyUp += Window_KeyUp;
                }
            }
        }

        private static void Window_KeyUp(object sender, KeyEventArgs e)
        {
            // Runs on every KeyUp regardless of CanExecute, passing the event args through
            // unchanged.
            GetKeyUpCommand((DependencyObject)sender).Execute(e);
        }
        #endregion
    }
}
