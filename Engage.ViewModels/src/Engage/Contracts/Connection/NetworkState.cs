namespace Engage.Contracts.Connection
{
    /// <summary>
    /// Current networking state
    /// </summary>
    public enum NetworkState
    {
        /// <summary>
        /// Unknown networking state.
        /// </summary>
        Unknown,
        /// <summary>
        /// Currently connected using wifi.
        /// </summary>
        ConnectedWifi,
        /// <summary>
        /// Currently connected using Data, i.e. cell phone data/lte/3g/etc.
        /// </summary>
        ConnectedData,
        /// <summary>
        /// Unable to connect, no network connectivity?
        /// </summary>
        Disconnected,
    }
}
