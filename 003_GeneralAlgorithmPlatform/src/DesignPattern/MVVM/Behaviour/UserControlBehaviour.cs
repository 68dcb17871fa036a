using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace GeneralAlgorithmPlatform.DesignPattern.MVVM.Behaviour
{
    /// <summary>
    /// 실행 가능한 Command을 구성해주는 이벤트 핸들러
    /// 현재는 Loaded/Unloaded만 가능
    /// </summary>
    public class UserControlBehaviour
    {
        /// <summary>
        /// Each attached property runs its callback on every value change. That callback keeps one
        /// handler on the control while a command is set, and removes it when the value is cleared.
        /// </summary>
        public static readonly DependencyProperty LoadedCommandProperty = DependencyProperty.RegisterAttached("LoadedCommand", typeof(ICommand), typeof(UserControlBehaviour), new PropertyMetadata(new PropertyChangedCallback(OnLoadedCommandChanged)));
        public static readonly DependencyProperty UnloadedCommandProperty = DependencyProperty.RegisterAttached("UnloadedCommand", typeof(ICommand), typeof(UserControlBehaviour), new PropertyMetadata(new PropertyChangedCallback(OnUnloadedCommandChanged)));

        #region Loaded
        public static void SetLoadedCommand(DependencyObject obj, ICommand value)
        {
            obj.SetValue(LoadedCommandProperty, value);
        }

        public static ICommand GetLoadedCommand(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(LoadedCommandProperty);
        }

        /// <summary>
        /// Only a UserControl is wired, and only while it has an ICommand value. Any other element
        /// type is ignored.
        /// </summary>
        private static void OnLoadedCommandChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            UserControl userControl = obj as UserControl;
            if (userControl != null)
            {
                // The handler is removed first, so setting the property again leaves one handler,
                // which runs the command set last.
                userControl.Loaded -= UserControl_Loaded;
                if (e.NewValue is ICommand)
                {
                    userControl.Loaded += UserControl_Loaded;
                }
            }
        }

        /// <summary>
        /// Execute receives null, and CanExecute is not checked.
        /// </summary>
        private static void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            GetLoadedCommand((DependencyObject)sender).Execute(null);
        }
        #endregion

        #region Unloaded
        public static void SetUnloadedCommand(DependencyObject obj, ICommand value)
        {
            obj.SetValue(UnloadedCommandProperty, value);
        }

        public static ICommand GetUnloadedCommand(DependencyObject obj)
        {
            return (ICommand)obj.GetValue(UnloadedCommandProperty);
        }

        /// <summary>
        /// Follows the same rules as the Loaded case. The command set last runs on every Unloaded
        /// event, with a null parameter.
        /// </summary>
        private static void OnUnloadedCommandChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            UserControl userControl = obj as UserControl;
            if (userControl != null)
            {
                userControl.Unloaded -= UserControl_Unloaded;
                if (e.NewValue is ICommand)
                {
                    userControl.Unloaded += UserControl_Unloaded;
                }
            }
        }

        private static void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            GetUnloadedCommand((DependencyObject)sender).Execute(null);
        }
        #endregion
    }
}
