namespace Engage.ViewModels
{
    /// <summary>
    /// Defined to allow for generic task cancellation behavior.
    /// </summary>
    public interface ICancellationToken
    {
        /// <summary>
        /// True if Cancel has been invoked.
        /// Allows the task to be gracefully terminated when this value is true.
        /// </summary>
        bool Cancelled { get; }

        /// <summary>
        /// Enables an implementing classes to request that it's cancelled.
        /// This implies that consumers must respect the cancellation request and act accordingly.
        /// </summary>
        void Cancel();
    }
}
