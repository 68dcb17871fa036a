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
        /// Each attached property runs its callback on every value change. That callback subscribes
        /// a handler, and nothing here unsubscribes it.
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
        /// Only a UserControl given an ICommand value is wired. A null value or any other element
        /// type is ignored.
        /// </summary>
        private static void OnLoadedCommandChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            UserControl userControl = obj as UserControl;
            if (userControl != null && e.NewValue is ICommand)
            {
                // The lambda captures e, so it runs the command that was set at this moment.
                // Setting the property again adds a second handler, and the old one still fires.
                // Execute receives null, and CanExecute is not checked.
                userControl.Loaded += (o, args) => (e.NewValue as ICommand).Execute(null);
            }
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
        /// Follows the same rules as the Loaded case. The command set at this moment runs on every
        /// Unloaded event, with a null parameter.
        /// </summary>
        private static void OnUnloadedCommandChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            UserControl userControl = obj as UserControl;
            if (userControl != null && e.NewValue is ICommand)
            {
                userControl.Unloaded += (o, args) => (e.NewValue as ICommand).Execute(null);
            }
        }
        #endregion
    }
}
