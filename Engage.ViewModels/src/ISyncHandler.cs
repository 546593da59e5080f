/*
 * Handler that starts and stops sync and opens settings.
 */
namespace Engage.ViewModels
{
    public interface ISyncHandler : IHandler
    {
        void StartSync();
        void StopSync();
        void ShowSettings();
    }
}
