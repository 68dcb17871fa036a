namespace ActiveAreaCalibrator.Event
{
    using Microsoft.Practices.Composite.Events;
    using Microsoft.Practices.Composite.Presentation.Events;

    /// <summary>
    /// The device got connected to computer event.
    /// </summary>
    public class DeviceConnectionEvent : CompositePresentationEvent<uint>
    {
        /// <summary>
        /// Each event class owns a private aggregator, so this event is shared only through
        /// Instance and never through an aggregator held elsewhere.
        /// </summary>
        private static readonly EventAggregator _eventAggregator = new EventAggregator();
        /// <summary>
        /// GetEvent is called once during static initialisation, so every caller of Instance
        /// receives the same event object.
        /// </summary>
        private static readonly DeviceConnectionEvent _event = _eventAggregator.GetEvent<DeviceConnectionEvent>();

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static DeviceConnectionEvent Instance
        {
            get
            {
                return _event;
            }
        }
    }
}
