namespace Galsarel.Hermes.Interfaces.Enums
{
    /// <summary>
    /// Kinds of sync work; values follow declaration order starting at zero.
    /// </summary>
    public enum SyncType : int
    {
        BackgroundSync,
        AccountSync,
        ItemSync,
        AddItems,
        Navigation,
        Refresh,
        PrepareViews,

        // Other names: the kind of sync each operation starts.
        Account = AccountSync,
        Manual = Refresh,
        View_Analyze = PrepareViews,
    }
}
