/*
 * Window view model base whose commands a view binds to the WindowBehaviour, WindowKeyBehaviour
 * and WindowTouchBehaviour attached properties. Each command forwards to an overridable Window_*
 * hook. The constructor stores the key and touch flags before calling the initialisers, because
 * InitializeCommandBindings reads them to decide whether the key and touch commands are created at
 * all. When a flag is false those commands stay null, so binding them sets a null value and the
 * behaviours attach no handler.
 */
using GeneralAlgorithmPlatform.DesignPattern.MVVM.Behaviour;
using System.Windows;
using System.Windows.Input;

namespace GeneralAlgorithmPlatform.DesignPattern.MVVM
{
    public abstract class WindowViewModel : ViewModel
    {
        public WindowViewModel(bool listenKeyEvents = false, bool listenTouchEvents = false)
        {
            this.listenKeyEvents = listenKeyEvents;
            this.listenTouchEvents = listenTouchEvents;

            // These virtual calls run overrides before any derived constructor body, so an
            // override must not rely on fields set there.
            InitializeDataBindings();
            InitializeCommandBindings();
        }

        #region Events
        //  Window 이벤트 정의
        protected virtual void Window_Loaded() { }
        /// <summary>
        /// Setting args.args.Cancel to true keeps the window open, since the CancelEventArgs comes
        /// straight from Window.Closing.
        /// </summary>
        protected virtual void Window_Closing(WindowClosingEventArgs args) { }
        protected virtual void Window_KeyDown(KeyEventArgs args) { }
        protected virtual void Window_KeyUp(KeyEventArgs args) { }
        /// <summary>
        /// Touch hooks receive a TouchPoint already made relative to the window by
        /// WindowTouchBehaviour.
        /// </summary>
        protected virtual void Window_TouchDown(TouchPoint args) { }
        protected virtual void Window_TouchMove(TouchPoint args) { }
        protected virtual void Window_TouchUp(TouchPoint args) { }
        #endregion

        #region Bindings
        protected override void InitializeDataBindings()
        {
            base.InitializeDataBindings();
        }

        protected override void InitializeCommandBindings()
        {
            base.InitializeCommandBindings();

            // Loaded ignores its parameter, which WindowBehaviour passes as null. Closing receives
            // the wrapped close arguments.
            this._windowLoadedCommand = new DelegateCommand<RoutedEventArgs>(args => Window_Loaded(), args => true);
            this._windowClosingCommand = new DelegateCommand<WindowClosingEventArgs>(args => Window_Closing(args), args => true);
            if (listenKeyEvents)
            {
                // The CanExecute predicate returns listenKeyEvents, which is true inside this
                // branch, and the behaviours do not call CanExecute.
                this._windowKeyDownCommand = new DelegateCommand<KeyEventArgs>(args => Window_KeyDown(args), args => listenKeyEvents);
                this._windowKeyUpCommand = new DelegateCommand<KeyEventArgs>(args => Window_KeyUp(args), args => listenKeyEvents);
            }

            if (listenTouchEvents)
            {
                this._windowTouchDownCommand = new DelegateCommand<TouchPoint>(args => Window_TouchDown(args), args => listenTouchEvents);
                this._windowTouchMoveCommand = new DelegateCommand<TouchPoint>(args => Window_TouchMove(args), args => listenTouchEvents);
                this._windowTouchUpCommand = new DelegateCommand<TouchPoint>(args => Window_TouchUp(args), args => listenTouchEvents);
            }
        }
        #endregion

        #region Command Members
        public DelegateCommand<RoutedEventArgs> WindowLoadedCommand            { get { return _windowLoadedCommand; } }
        public DelegateCommand<WindowClosingEventArgs> WindowClosingCommand        { get { return _windowClosingCommand; } }
        /// <summary>
        /// Null unless the view model was constructed with listenKeyEvents true.
        /// </summary>
        public DelegateCommand<KeyEventArgs> WindowKeyDownCommand            { get { return _windowKeyDownCommand; } }
        public DelegateCommand<KeyEventArgs> WindowKeyUpCommand            { get { return _windowKeyUpCommand; } }
        /// <summary>
        /// Null unless listenTouchEvents was true at construction.
        /// </summary>
        public DelegateCommand<TouchPoint> WindowTouchDownCommand        { get { return _windowTouchDownCommand; } }
        public DelegateCommand<TouchPoint> WindowTouchMoveCommand        { get { return _windowTouchMoveCommand; } }
        public DelegateCommand<TouchPoint> WindowTouchUpCommand            { get { return _windowTouchUpCommand; } }
        #endregion

        #region Private Members
        private readonly bool listenKeyEvents;
        private readonly bool listenTouchEvents;

        private DelegateCommand<RoutedEventArgs> _windowLoadedCommand;
        private DelegateCommand<WindowClosingEventArgs> _windowClosingCommand;
        private DelegateCommand<KeyEventArgs> _windowKeyDownCommand;
        private DelegateCommand<KeyEventArgs> _windowKeyUpCommand;
        private DelegateCommand<TouchPoint> _windowTouchDownCommand;
        private DelegateCommand<TouchPoint> _windowTouchMoveCommand;
        private DelegateCommand<TouchPoint> _windowTouchUpCommand;
        #endregion
    }
}
