namespace ActiveAreaCalibrator.Event
{
    using System.Windows.Input;
    using Microsoft.Practices.Composite.Events;
    using Microsoft.Practices.Composite.Presentation.Events;

    /// <summary>
    /// Throws whenever any key got pressed.
    /// </summary>
    public class KeyDownEvent : CompositePresentationEvent<KeyEventArgs>
    {
        /// <summary>
        /// This is a private aggregator used only to create the single shared key-down event.
        /// </summary>
        private static readonly EventAggregator _eventAggregator = new EventAggregator();
        /// <summary>
        /// Resolved once, so all users of Instance share one event.
        /// </summary>
        private static readonly KeyDownEvent _event = _eventAggregator.GetEvent<KeyDownEvent>();

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static KeyDownEvent Instance
        {
            get
            {
                return _event;
            }
        }
    }
}
