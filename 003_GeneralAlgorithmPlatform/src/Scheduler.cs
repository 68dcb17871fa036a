using System;
using System.Collections.Generic;
using GeneralAlgorithmPlatform.Exceptions;

namespace GeneralAlgorithmPlatform
{
	/// <summary>
	/// Scheduler Class
	/// </summary>
	public class Scheduler : IDisposable
	{
		/// <summary>
		/// Shared Resource
		/// </summary>
		public Context Context;

		/// <summary>
		/// Task Container
		/// </summary>
		List<Task> TaskPool;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="task">Task. Non-null object is needed</param>
		public Scheduler(Task task)
		{
			if (task == null)
			{
				throw new GapTaskPoolNullException();
			}

			// Each scheduler gets its own new Context, shared by every task in its pool.
			this.Context = new Context();
			TaskPool = new List<Task>();
			TaskPool.Add(task);
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="tasks">Tasks. Non-null object is needed</param>
		public Scheduler(List<Task> tasks)
		{
			if (tasks == null)
			{
				throw new GapTaskPoolNullException();
			}

			this.Context = new Context();
			// The caller's list is kept by reference, so later changes to it affect which tasks
			// run.
			TaskPool = tasks;
		}

		#region Disposable

		private bool _disposed = false;

		~Scheduler()
		{
			this.Dispose(false);
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				// Context.Clear runs only from Dispose, not from the finalizer.
				if (disposing)
				{
					// release managed resource
					this.Context.Clear();
				}

				_disposed = true;
			}
		}
		#endregion

		public void Initialize()
		{
			// Tasks run in list order, and each phase finishes for all tasks before the next phase
			// is called.
			foreach (var task in TaskPool)
			{
				task.Initialize(this.Context);
			}
		}

		public void Terminate()
		{
			foreach (var task in TaskPool)
			{
				task.Terminate(this.Context);
			}
		}

		public void Execute()
		{
			foreach (var task in TaskPool)
			{
				task.Execute(this.Context);
			}
		}
	}
}
