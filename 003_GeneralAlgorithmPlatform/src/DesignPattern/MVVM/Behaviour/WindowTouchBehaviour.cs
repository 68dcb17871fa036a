/*
 * Attached properties that route a Window's TouchDown, TouchMove and TouchUp events to commands.
 * Each change callback detaches the static handler for its event and re-attaches it only for an
 * ICommand value, so a window never holds duplicate handlers and clearing the property detaches
 * it. The handlers do not pass the raw event args. They convert them with GetTouchPoint relative
 * to the sending window, so commands receive a TouchPoint whose Position is in window coordinates.
 */
using System.Windows;
using System.Windows.Input;

namespace GeneralAlgorithmPlatform.DesignPattern.MVVM.Behaviour
{
    /// <summary>
    /// 실행 가능한 Command을 구성해주는 이벤트 핸들러
    /// 현재는 TouchDown/TouchMove/TouchUp만 가능
    /// </summary>
    public static class WindowTouchBehaviour
    {
        /// <summary>
        /// The default is null, so no TouchDown handler exists until a command is set.
        /// </summary>
        public static readonly DependencyProperty TouchDownCommandProperty = DependencyProperty.RegisterAttached("TouchDownCommand", typeof(ICommand), typeof(WindowTouchBehaviour), new PropertyMetadata(null, OnTouchDownCommandChanged));
        public static void SetTouchDownCommand(DependencyObject obj, ICommand value)
        {
            obj.SetValue(TouchDownCommandProperty, value);
        }
        public static ICommand GetTouchDownCommand(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(TouchDownCommandProperty);
        }
        /// <summary>
        /// Targets that are not Windows fail the null check and are left unwired.
        /// </summary>
        private static void OnTouchDownCommandChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            Window window = obj as Window;
            if (window != null)
            {
                // One handler per window, which runs the command set last; clearing the value
                // removes it.
                window.TouchDown -= Window_TouchDown;
                if (e.NewValue is ICommand)
                {
                    window.TouchDown += Window_TouchDown;
                }
            }
        }
        private static void Window_TouchDown(object sender, TouchEventArgs e)
        {
            // The cast to Window holds because this private handler is attached only after the
            // as-Window check succeeds; CanExecute is not consulted.
            GetTouchDownCommand((DependencyObject)sender).Execute(e.GetTouchPoint((Window)sender));
        }

        public static readonly DependencyProperty TouchMoveCommandProperty = DependencyProperty.RegisterAttached("TouchMoveCommand", typeof(ICommand), typeof(WindowTouchBehaviour), new PropertyMetadata(null, OnTouchMoveCommandChanged));
        public static void SetTouchMoveCommand(DependencyObject obj, ICommand value)
        {
            obj.SetValue(TouchMoveCommandProperty, value);
        }
        public static ICommand GetTouchMoveCommand(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(TouchMoveCommandProperty);
        }
        /// <summary>
        /// Uses the same detach-then-attach steps as TouchDown. Repeated assignments, even of the
        /// same command, leave one TouchMove handler.
        /// </summary>
        private static void OnTouchMoveCommandChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            Window window = obj as Window;
            if (window != null)
            {
                window.TouchMove -= Window_TouchMove;
                if (e.NewValue is ICommand)
                {
                    window.TouchMove += Window_TouchMove;
                }
            }
        }
        private static void Window_TouchMove(object sender, TouchEventArgs e)
        {
            // Fires for every TouchMove with a window-relative TouchPoint.
            GetTouchMoveCommand((DependencyObject)sender).Execute(e.GetTouchPoint((Window)sender));
        }

        public static readonly DependencyProperty TouchUpCommandProperty = DependencyProperty.RegisterAttached("TouchUpCommand", typeof(ICommand), typeof(WindowTouchBehaviour), new PropertyMetadata(null, OnTouchUpCommandChanged));
        public static void SetTouchUpCommand(DependencyObject obj, ICommand value)
        {
            obj.SetValue(TouchUpCommandProperty, value);
        }
        public static ICommand GetTouchUpCommand(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(TouchUpCommandProperty);
        }
        /// <summary>
        /// TouchUp wiring follows the same rules as TouchDown and TouchMove.
        /// </summary>
        private static void OnTouchUpCommandChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            Window window = obj as Window;
            if (window != null)
            {
                window.TouchUp -= Window_TouchUp;
                if (e.NewValue is ICommand)
                {
                    window.TouchUp += Window_TouchUp;
                }
            }
        }
        private static void Window_TouchUp(object sender, TouchEventArgs e)
        {
            // The Position passed here is where the touch lifted, in the window's coordinate
            // space.
            GetTouchUpCommand((DependencyObject)sender).Execute(e.GetTouchPoint((Window)sender));
        }
    }
}
