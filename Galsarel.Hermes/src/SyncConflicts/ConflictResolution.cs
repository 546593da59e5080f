namespace Galsarel.Hermes.SyncConflicts
{
	/// <summary>
	/// Pending is zero, so a default value reads as not yet resolved.
	/// </summary>
	public enum ConflictResolution
	{
		Pending = 0,
		OverwriteRemoteItem,
		RenameRemoteItem,
		RenameLocalItem,
		Resolved,
		Cancelled,

		// A cleared choice: the conflict is not resolved yet.
		None = Pending,
	}
}
