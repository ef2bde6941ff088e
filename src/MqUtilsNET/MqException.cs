using System;

namespace MqUtilsNET
{
	public class MqException : Exception
	{
		public MqException(string message, Exception innerException) : base(message, innerException)
		{
		}

		/// <summary>
		/// The exception itself when it already is an MqException, else one that wraps it.
		/// </summary>
		public static MqException Wrap(Exception e)
		{
			MqException mqException = e as MqException;
			if (mqException == null)
			{
				mqException = new MqException(e.Message, e);
			}
			return mqException;
		}
	}
}
