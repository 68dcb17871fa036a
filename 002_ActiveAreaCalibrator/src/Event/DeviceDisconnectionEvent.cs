namespace ActiveAreaCalibrator.Event
{
    using Microsoft.Practices.Composite.Events;
    using Microsoft.Practices.Composite.Presentation.Events;

    /// <summary>
    /// The device got disconnected to computer event.
    /// </summary>
    public class DeviceDisconnectionEvent : CompositePresentationEvent<uint>
    {
        /// <summary>
        /// This is a private aggregator that exists only to create the one shared disconnection
        /// event.
        /// </summary>
        private static readonly EventAggregator _eventAggregator = new EventAggregator();
        /// <summary>
        /// The event is resolved once, so subscribers and the publisher in DeviceSingleton share
        /// the same instance.
        /// </summary>
        private static readonly DeviceDisconnectionEvent _event = _eventAggregator.GetEvent<DeviceDisconnectionEvent>();

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static DeviceDisconnectionEvent Instance
        {
            get
            {
                return _event;
            }
        }
    }
}
