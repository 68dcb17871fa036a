/*
 * Root view model. CommandBindings is created by InitializeCommandBindings and is null before it
 * runs, and a static helper asks WPF's CommandManager to re-query CanExecute states.
 */
using System.Windows.Input;

namespace GeneralAlgorithmPlatform.DesignPattern.MVVM
{
    public abstract class ViewModel : BindableClass
    {
        protected virtual void InitializeDataBindings() { }

        #region CommandBindings
        public CommandBindingCollection CommandBindings { get; protected set; }
        protected virtual void InitializeCommandBindings() { CommandBindings = new CommandBindingCollection(); }

        public static void InvalidateCommandRequerySuggested()
        {
            CommandManager.InvalidateRequerySuggested();
        }
        #endregion
    }
}
