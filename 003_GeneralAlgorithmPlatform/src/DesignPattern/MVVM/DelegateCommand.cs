using System;
using System.Windows.Input;

namespace GeneralAlgorithmPlatform.DesignPattern.MVVM
{
    /// <summary>
    /// T 형식의 값을 기반으로 ICommand 명령을 수행하는 Command Pattern이다.
    /// 특정 액션과 그에 따른 동작 상황을 체크하는 함수를 전달해서 객체를 생성한다.
    /// 생성된 객체가 가진 Execute를 통해 명령을 수행한다.
    /// 한번 사용하는 일회용 또는 수시로 명령의 속성을 변경해야하는 경우에 사용.
    /// 자주 바뀌지 않는다면 별도로 클래스를 상속받아 제작하는 것도 나쁘지 않다.
    /// </summary>
    public class DelegateCommand<T> : ICommand where T : class
    {
        private readonly Action<T> _execute = null;
        private readonly Predicate<T> _canExecute = null;

        public DelegateCommand(Action<T> execute) : this(execute, null) { }

        public DelegateCommand(Action<T> execute, Predicate<T> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        /// <summary>
        /// A null canExecute means always executable. The parameter is cast to T, so a mismatched
        /// type throws InvalidCastException, while null passes through.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return _canExecute == null ? true : _canExecute((T)parameter);
        }

        public void Execute(object parameter)
        {
            // The cast to T throws on a wrong type. A null execute delegate throws
            // NullReferenceException here, because the constructor does not check it.
            _execute((T)parameter);
        }

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Raises CanExecuteChanged only when called explicitly. Nothing here hooks
        /// CommandManager.RequerySuggested.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            if (CanExecuteChanged != null)
                CanExecuteChanged(this, EventArgs.Empty);
        }
    }
}
