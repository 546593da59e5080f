namespace Engage.ViewModels
{
    /// <summary>
    /// A delegate for handling an open request
    /// </summary>
    public delegate void OpenRequestedHandler(object sender, OpenRequestedEventArgs args);
}
