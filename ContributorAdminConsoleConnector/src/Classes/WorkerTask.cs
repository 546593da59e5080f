/*
 * Holds the state of one task of a given type: a GUID created at construction, a settable abort
 * flag, the online site the task targets, and an event that callers can wait on for completion.
 */
namespace ContributorAdminConsoleConnector.Classes
{
	using System;
	using System.Threading;
	using ContributorAdminConsoleConnector.Abstractions;

	internal class WorkerTask : IWorkerTask
	{
		private CommonTypes.TaskType _type;
		private Guid _taskGuid;
		private bool _aborted;

		public WorkerTask(CommonTypes.TaskType type)
		{
			_taskGuid = Guid.NewGuid();
			_type = type;
		}

		public event CommonTypes.TaskCompleteHandler TaskComplete
		{
			add { }
			remove { }
		}

		public void Abort()
		{
		}

		public void Dispose()
		{
		}

		public bool Aborted
		{
			get { return _aborted; }
			set { _aborted = value; }
		}

		public IOnlineSite OnlineSite { get; set; }

		public CommonTypes.TaskType Type
		{
			get { return _type; }
			set { _type = value; }
		}

		public Guid TaskGuid
		{
			get { return _taskGuid; }
			set { _taskGuid = value; }
		}

		/// <summary>
		/// The constructor leaves this null, so it must be assigned before anything calls WaitOne
		/// on it, as AuthenticationManager.Authenticate does.
		/// </summary>
		public ManualResetEvent ProcessComplete { get; set; }

		public void Process(bool async)
		{
		}

		public ITaskResult TaskResult
		{
			get { return null; }
		}
	}
}
