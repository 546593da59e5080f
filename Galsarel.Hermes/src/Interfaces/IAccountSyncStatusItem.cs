using System;

namespace Galsarel.Hermes.Interfaces
{
    /// <summary>One account's line in the sync status list.</summary>
    public interface IAccountSyncStatusItem
    {
        int AccountId { get; }
        string AccountName { get; set; }
        bool IsSyncInProgress { get; set; }
        DateTime? LastSyncDateTime { get; set; }
        string LastSyncDisplay { get; }
    }
}
