namespace ActiveAreaCalibrator.Event
{
    using System.Windows.Input;
    using Microsoft.Practices.Composite.Events;
    using Microsoft.Practices.Composite.Presentation.Events;

    /// <summary>
    /// Throws whenever any key got up.
    /// </summary>
    public class KeyUpEvent : CompositePresentationEvent<KeyEventArgs>
    {
        /// <summary>
        /// This is a private aggregator used only to create the shared key-up event.
        /// </summary>
        private static readonly EventAggregator _eventAggregator = new EventAggregator();
        /// <summary>
        /// Resolved once, so publishers and subscribers use the same object.
        /// </summary>
        private static readonly KeyUpEvent _event = _eventAggregator.GetEvent<KeyUpEvent>();

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static KeyUpEvent Instance
        {
            get
            {
                return _event;
            }
        }
    }
}
