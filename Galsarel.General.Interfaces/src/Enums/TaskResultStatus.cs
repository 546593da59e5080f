/*
 * Outcome of a task, with Aborted as the zero default value.
 */
namespace Galsarel.General.Interfaces.Enums
{
    public enum TaskResultStatus : int { Aborted = 0, Success = 1, Failed = 2, Warning = 3, Unknown = 4 }
}
