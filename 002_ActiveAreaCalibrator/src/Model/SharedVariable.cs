/*
 * Wraps one value so that every read and write takes the same private lock, which gives threads a
 * consistent view of it.
 */
namespace ActiveAreaCalibrator.Model
{
	internal class SharedVariable<T>
	{
		private readonly object _locker;
		private T _value;

		public SharedVariable(T value)
		{
			_locker = new object();

			lock (_locker)
			{
				_value = value;
			}
		}

		public T Value
		{
			get { lock (_locker) { return _value; } }
			set { lock (_locker) { _value = value; } }
		}
	}
}
