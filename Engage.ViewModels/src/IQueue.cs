/*
 * Task queue: creates ITask instances and accepts them for queuing.
 */
namespace Engage.ViewModels
{
    public interface IQueue
    {
        ITask CreateTask();
        void AddTask(ITask task);
    }
}
