/*
 * Kinds of task request, such as migration, search, shutdown and navigation; Migrate is zero.
 */
namespace Galsarel.General.Interfaces.Enums
{
    public enum TaskType 
    {
        Migrate, 
        AbortSearch, 
        PerformSearch, 
        Cancel, 
        Shutdown, 
        AccessDenied, 
        NavigateToSharePointItem, 
        NavigateToOutlookItem, 
        AbortTask,
        Authenticate,
        ColumnDefaults
    }
}
