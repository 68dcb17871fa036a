/*
 * Base view model that toggles a background job on and off. Its constructor runs the binding
 * setup, then builds a FlowController from the overridable Start, Stop and Process methods.
 * StartStop switches between controller.Start and controller.Stop and keeps the state in IsStart
 * under a lock. Process can poll IsCancelled to see that a stop was requested.
 */
namespace GeneralAlgorithmPlatform.DesignPattern.MVVM
{
    public abstract class FlowControlViewModel : UserControlViewModel
    {
        public FlowControlViewModel()
        {
            InitializeDataBindings();
            InitializeCommandBindings();

            controller = new FlowController(Start, Stop, Process);
        }

        protected override void UserControl_Loaded()
        {
            base.UserControl_Loaded();
        }

        protected override void UserControl_Unloaded()
        {
            base.UserControl_Unloaded();
        }

        #region Flow Control
        protected virtual bool Start()
        {
            return true;
        }

        protected virtual void Stop()
        {
            
        }

        protected virtual void Process()
        {
            
        }

        protected bool IsCancelled()
        {
            return controller.IsCancelled();
        }

        protected void StartStop()
        {
            StartStop(false);
        }

        protected void StartStop(bool cancelled)
        {
            if (!IsStart)
            {
                // IsStart stays false when the Start override returns false, so the next StartStop
                // tries to start again.
                IsStart = controller.Start();
            }
            else
            {
                // Cleared before stopping. Passing cancelled as true makes the controller skip
                // cancelling and waiting for the task, though it still runs Stop.
                IsStart = false;
                
                controller.Stop(cancelled);
            }
        }

        private bool IsStart
        {
            get
            {
                lock (locker)
                {
                    return _isStart;
                }
            }
            set
            {
                lock (locker)
                {
                    _isStart = value;
                }
            }
        }
        #endregion

        #region Private Members
        private readonly FlowController controller;

        private bool _isStart = false;

        private readonly object locker = new object();
        #endregion
    }
}
