/*
 * View model base for a UserControl. It exposes Loaded and Unloaded commands, which a view can
 * bind to UserControlBehaviour's attached properties, and these run the overridable
 * UserControl_Loaded and UserControl_Unloaded hooks.
 */
using System.Windows;
using System.Windows.Controls;

namespace GeneralAlgorithmPlatform.DesignPattern.MVVM
{
    public abstract class UserControlViewModel : ViewModel
    {
        protected override void InitializeDataBindings()
        {
            base.InitializeDataBindings();
        }

        protected override void InitializeCommandBindings()
        {
            base.InitializeCommandBindings();

            // Both commands ignore their parameter, which UserControlBehaviour passes as null.
            // They stay null until a subclass constructor, such as FlowControlViewModel's, calls
            // InitializeCommandBindings.
            _userControlLoadedCommand = new DelegateCommand<RoutedEventArgs>(s => UserControl_Loaded(), s => true);
            _userControlUnloadedCommand = new DelegateCommand<RoutedEventArgs>(s => UserControl_Unloaded(), s => true);
        }

        #region Events 
        protected virtual void UserControl_Loaded() { }
        protected virtual void UserControl_Unloaded() { }
        #endregion

        #region Command Members
        public DelegateCommand<RoutedEventArgs> UserControlLoadedCommand
        {
            get { return _userControlLoadedCommand; }
        }

        public DelegateCommand<RoutedEventArgs> UserControlUnloadedCommand
        {
            get { return _userControlUnloadedCommand; }
        }
        #endregion

        #region Private Members
        protected DelegateCommand<RoutedEventArgs> _userControlLoadedCommand;
        protected DelegateCommand<RoutedEventArgs> _userControlUnloadedCommand;
        #endregion
    }
}
