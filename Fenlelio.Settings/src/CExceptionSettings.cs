/*
 * An Exception subclass whose constructors pass a message, and optionally a wrapped cause, to the
 * base class.
 */
using System;
namespace Fenlelio.Settings
{
	public class CExceptionSettings : Exception
	{
		#region Public Constructors

		public CExceptionSettings(string Message) : base(Message)
		{
		}

		/// <summary>
		/// The wrapped exception stays reachable through InnerException.
		/// </summary>
		public CExceptionSettings (string Message, Exception InnerException) : base(Message, InnerException)
		{
		}

		#endregion Public Constructors
	}
}
