/*
 * Serializable exception that both Scheduler constructors throw when given a null task or a null
 * task list.
 */
using System;
using System.Runtime.Serialization;

namespace GeneralAlgorithmPlatform.Exceptions
{
	[Serializable]
	public class GapTaskPoolNullException : Exception, ISerializable
	{
		public GapTaskPoolNullException()
		{
		}

		public GapTaskPoolNullException(string message)
			: base(message)
		{
		}
	}
}
