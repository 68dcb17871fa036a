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
        /// The KeyDown and KeyUp commands are attached only to a Window. Any other element type is
        /// ignored.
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
        /// The command captured in args runs for each KeyDown, receiving the KeyEventArgs.
        /// Assigning the property again leaves the earlier handler in place, so both commands then
        /// run.
        /// </summary>
        private static void OnKeyDownCommandChanged(DependencyObject dobj, DependencyPropertyChangedEventArgs args)
        {
            Window window = dobj as Window;
            if (window != null && args.NewValue is ICommand)
            {
                window.KeyDown += (o, e) => (args.NewValue as ICommand).Execute(e);
            }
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
        /// Mirrors the KeyDown wiring. The KeyEventArgs is passed to the command, which must
        /// therefore accept KeyEventArgs or a compatible class type.
        /// </summary>
        private static void OnKeyUpCommandChanged(DependencyObject dobj, DependencyPropertyChangedEventArgs args)
        {
            Window window = dobj as Window;
            if (window != null && args.NewValue is ICommand)
            {
                window.KeyUp += (o, e) => (args.NewValue as ICommand).Execute(e);
            }
        }
        #endregion
    }
}
