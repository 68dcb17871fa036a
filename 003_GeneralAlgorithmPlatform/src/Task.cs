namespace GeneralAlgorithmPlatform
{
	/// <summary>
	/// Only Execute must be implemented; Initialize and Terminate do nothing unless overridden.
	/// </summary>
	public abstract class Task : ITask
	{
		/// <summary>
		/// Called once per Scheduler.Execute with the scheduler's shared context.
		/// </summary>
		public abstract void Execute(Context context);

		/// <summary>
		/// By overriding this method, Initialize() method of derived class will be able to be called
		/// when Scheduler Initialize() is called.
		/// </summary>
		/// <param name="context"></param>
		public virtual void Initialize(Context context)
		{
			
		}

		/// <summary>
		/// By overriding this method, Terminate() method of derived class will be able to be called
		/// when Scheduler Terminate() is called.
		/// </summary>
		/// <param name="context"></param>
		public virtual void Terminate(Context context)
		{
			
		}
	}
}
