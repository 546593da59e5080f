namespace Galsarel.Diagnostics.Client
{
    /// <summary>
    /// The measure a gesture carries; None reports the gesture without a count.
    /// </summary>
    public enum EngageGestureMetric
    {
        None,
    }
}
