namespace Engage.ViewModels
{
    /// <summary>
    /// A delegate for handling a share request
    /// </summary>
    public delegate void ShareRequestedHandler(object sender, ShareRequestedEventArgs args);
}
