using System.Collections.Generic;
using GeneralAlgorithmPlatform.Exceptions;

namespace GeneralAlgorithmPlatform
{
	/// <summary>
	/// Shared store that a Scheduler hands to each of its tasks; values are kept by a string key.
	/// </summary>
	public class Context
	{
		private readonly Dictionary<string, object> values = new Dictionary<string, object>();

		/// <summary>
		/// Reading a key that was never set gives null. A null key throws
		/// GapContextKeyNullException.
		/// </summary>
		public object this[string key]
		{
			get
			{
				if (key == null)
				{
					throw new GapContextKeyNullException();
				}

				object value;
				values.TryGetValue(key, out value);
				return value;
			}
			set
			{
				if (key == null)
				{
					throw new GapContextKeyNullException();
				}

				values[key] = value;
			}
		}

		public void Clear()
		{
			values.Clear();
		}
	}
}
