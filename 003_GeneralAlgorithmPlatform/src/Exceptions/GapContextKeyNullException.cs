/*
 * Serializable exception type with a default constructor and one that takes a message.
 */
using System;
using System.Runtime.Serialization;

namespace GeneralAlgorithmPlatform.Exceptions
{
	[Serializable]
	public class GapContextKeyNullException : Exception, ISerializable
	{
		public GapContextKeyNullException()
		{
		}

		public GapContextKeyNullException(string message)
			: base(message)
		{
		}
	}
}
