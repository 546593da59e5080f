/*
 * Runs authentication tasks one at a time on a single dedicated STA background thread, fed by a
 * producer–consumer queue. Callers enqueue a task under lock(this) and then lock(_tasks), and
 * pulse the queue monitor; ThreadProc waits on that monitor, dequeues each task and calls Process
 * on each IAuthenticationTask. Initialize creates the queue, the exception list and the thread
 * together, and the Async methods call it on demand, so the first enqueue starts the thread.
 * Shutdown posts a Shutdown task and joins the thread, which keeps putting off the stop while
 * Authenticate tasks remain queued.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;

using ContributorAdminConsoleConnector.Abstractions;
using ContributorAdminConsoleConnector.Managers;
using ContributorAdminConsoleConnector.Classes;

namespace ContributorAdminConsoleConnector.Providers.AuthenticationProviders.SharePoint
{
    class AuthenticationWorker
    {
        #region Data
        /// <summary>
        /// Null until Initialize succeeds, and null again after Shutdown; every public method uses
        /// it as the "started" flag.
        /// </summary>
        private Thread _thread;
        /// <summary>
        /// Guarded by its own monitor, which is also the object ThreadProc waits on and the
        /// enqueuers pulse.
        /// </summary>
        private Queue<IWorkerTask> _tasks;
        private List<TaskException> _exceptions;
        private int _managedThreadId;
        private class TaskException
        {
            public readonly Guid SearchGuid;
            public readonly Exception Ex;

            public TaskException(Exception ex, Guid searchGuid)
            {
                this.SearchGuid = searchGuid;
                this.Ex = ex;
            }
        }
        #endregion

        #region Events
        public
        event CommonTypes.TaskCompleteHandler TaskComplete;
        #endregion

        #region Construction
        public AuthenticationWorker()
        {
        }
        #endregion

        #region WorkerThread Interface
        public bool Initialize()
        {
            // lock(this) serializes Initialize with Shutdown and the enqueue methods, so two
            // callers cannot both see a null _thread and start two threads.
            lock (this)
            {
                if (_thread != null)
                    return false; // already initialized

                try
                {
                    _tasks = new Queue<IWorkerTask>();
                    _exceptions = new List<TaskException>();
                    _thread = new Thread(new ThreadStart(ThreadProc));
                    // Apartment state must be set before Start; once the thread is running it can
                    // no longer be changed.
                    _thread.SetApartmentState(ApartmentState.STA);
                    _thread.Name = "Authentication thread";
                    _thread.Priority = ThreadPriority.Normal;
                    _thread.Start();
                    _managedThreadId = _thread.ManagedThreadId;
                    return true;
                }
                catch
                {
                    // Resetting to null lets a later call retry from scratch, which replaces the
                    // queue and the list created above.
                    _thread = null;
                    return false;
                }
            }
        }

        public bool Shutdown()
        {
            lock (this)
            {
                if (_thread == null)
                    return false; // not yet initialized

                lock (_tasks)
                {
                    _tasks.Enqueue(new WorkerTask(CommonTypes.TaskType.Shutdown));
                    // Pulse must be called while holding the _tasks monitor, otherwise it throws
                    // SynchronizationLockException.
                    System.Threading.Monitor.Pulse(_tasks);
                }

                // The join happens while lock(this) is still held. ThreadProc never takes that
                // lock, so it can finish, while other callers of this worker block until the
                // thread has exited.
                _thread.Join();
                // With _thread null again, the next AsyncAddAuthenticationTask starts a fresh
                // thread and a fresh queue.
                _thread = null;
                return true; // shutdown completed
            }
        }

        public void AsyncAddAuthenticationTask(IWorkerTask task)
        {
            lock (this)
            {
                // Starting on demand means callers need not call Initialize first.
                if (_thread == null)
                    Initialize();

                lock (_tasks)
                {
                    Debug.WriteLine("AuthenticationWorker: AsyncAddAuthenticationTask : called");
                    _tasks.Enqueue(task);
                    System.Threading.Monitor.Pulse(_tasks);
                }
            }
        }

        public bool AsyncAbort(CommonTypes.TaskType taskType)
        {
            lock (this)
            {
                if (_thread == null)
                    Initialize();

                lock (_tasks)
                {
                    // The abort request is only a queued WorkerTask of the given type; ThreadProc
                    // acts on it only if it is Shutdown or an IAuthenticationTask.
                    _tasks.Enqueue(new WorkerTask(taskType));
                    System.Threading.Monitor.Pulse(_tasks);
                }
                return true;
            }
        }

        public bool AsyncAbortTask(IWorkerTask task)
        {
            lock (this)
            {
                if (_thread == null)
                    Initialize();

                lock (_tasks)
                {
                    _tasks.Enqueue(task);
                    System.Threading.Monitor.Pulse(_tasks);
                }
                return true;
            }
        }
        /// <summary>
        /// Unlike the public enqueue methods, this does not start the thread; it returns false when
        /// the worker is not initialized.
        /// </summary>
        private bool InternalPostMessage(IWorkerTask task)
        {
            lock (this)
            {
                if (_thread == null)
                    return false; // not yet initialized

                lock (_tasks)
                {
                    _tasks.Enqueue(task);
                    System.Threading.Monitor.Pulse(_tasks);
                }
                return true; // command posted
            }
        }
        private void ThreadProc()
        {
            while (true)
            {
                IWorkerTask task = null;

                // Only this thread waits on _tasks, so each Pulse wakes it; the second Count check
                // covers a wake with nothing queued.
                lock (_tasks)
                {
                    if (_tasks.Count == 0)
                        Monitor.Wait(_tasks);
                    if (_tasks.Count == 0)
                        continue; // sanity
                    task = _tasks.Dequeue();
                }

                if (task == null)
                    continue; // sanity

                if (task.Type == CommonTypes.TaskType.Shutdown)
                {
                    // Scans for a pending Authenticate task. Example: the queue [Shutdown, Auth]
                    // has Shutdown dequeued, Auth is found and Shutdown is re-enqueued, giving
                    // [Auth, Shutdown]. Auth is then processed, the next Shutdown finds nothing,
                    // and the loop ends so that Join returns.
                    bool authenticationFound = false;
                    foreach (IWorkerTask t in _tasks)
                    {
                        if (t.Type == CommonTypes.TaskType.Authenticate)
                        {
                            authenticationFound = true;
                            break;
                        }
                    }
                    // Leaving the loop ends the thread; any queued tasks of other types are
                    // dropped.
                    if (!authenticationFound)
                        break;
                    lock (_tasks)
                    {
                        _tasks.Enqueue(new WorkerTask(CommonTypes.TaskType.Shutdown));
                        continue;
                    }
                }

                // Tasks of any other kind are dequeued and discarded. Process(false) asks for
                // inline work, but a task may still use its own thread, so this loop can move on
                // before that task finishes.
                if (task is IAuthenticationTask)
                    task.Process(false);
           }
        }
        private void AbortTask(IAuthenticationTask task)
        {
            task.Abort();
        }
        #endregion
        #region Manage Authentication Task
        /// <summary>
        /// Raises TaskComplete tagged as an Authenticate result, and only when a handler is
        /// attached.
        /// </summary>
        private void AuthenticationCompleted(ITaskResult result)
        {
            if (TaskComplete != null)
                TaskComplete(result, CommonTypes.TaskType.Authenticate);
        }
        #endregion

        #region Queries
        public bool HasExceptions
        {
            // True once any TaskException is in the list that Initialize creates.
            get { return _exceptions.Count > 0; }
        }
        public void ReportExceptions()
        {
            if (_exceptions.Count == 0)
                return;
        }
        #endregion
    }
}
