/*
 * Async reachability checks for an address, plus synchronous checks for connectivity, Wi-Fi, and
 * the Wi-Fi-only sync preference.
 */
using System.Threading.Tasks;

namespace Engage.ViewModels.Abstractions
{
    public interface INetworkStatusProvider
    {
        Task<bool> IsAddressReachable(string address);
        Task<bool> IsAddressImmediatelyReachable(string address);
        bool ShouldSyncOverWifiOnly();
        bool IsNetworkConnected();
        bool IsWiFiConnected();
    }
}
