/*
 * Applies the sync interval, storage limit and Wi-Fi-only sync preference.
 */
namespace Engage.ViewModels
{
    public interface ISyncSettingsHandler : IHandler
    {
        void SetSyncInterval(int interval);
        void SetStorageLimit(int limit);
        void SetSyncOverWiFIOnly(bool value);
    }
}
