namespace ContributorAdminConsoleConnector.Classes
{
    /// <summary>
    /// TwoWay is first, so it is the default value (0) of any SyncDirection field that is never
    /// set.
    /// </summary>
    public enum SyncDirection
    {
        TwoWay,
        UploadOnly
    }
}
