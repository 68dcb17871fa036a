namespace ActiveAreaCalibrator.Event
{
    using GeneralAlgorithmPlatform.Win32;
    using Microsoft.Practices.Composite.Events;
    using Microsoft.Practices.Composite.Presentation.Events;

    /// <summary>
    /// Throws whenever a touchscreen device reports.
    /// </summary>
    public class DigitizerEvent : CompositePresentationEvent<HybridDigitizerData>
    {
        /// <summary>
        /// This is a private aggregator used only to create the shared digitizer event.
        /// </summary>
        private static readonly EventAggregator _eventAggregator = new EventAggregator();
        /// <summary>
        /// Resolved once, so every report is published on a single shared event.
        /// </summary>
        private static readonly DigitizerEvent _event = _eventAggregator.GetEvent<DigitizerEvent>();

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static DigitizerEvent Instance
        {
            get
            {
                return _event;
            }
        }
    }
}
