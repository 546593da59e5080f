using System.Windows.Media;

namespace Galsarel.Hermes.Interfaces
{
    /// <summary>The notification tile that counts the sync issues.</summary>
    public interface INoteSyncIssues
    {
        ImageSource Icon { get; set; }
        string Status { get; set; }
    }
}
