using System;

namespace ZenreVex.ParseAndProcess
{
	/// <summary>
	/// A hand that was read but whose actions do not add up (an unknown player, a street out of
	/// order); keeps the hand history for the log.
	/// </summary>
	public class HandProcessingException : Exception
	{
		public HandProcessingException(string message, string hh, Exception innerException = null) : base(message, innerException)
		{
			Hh = hh;
		}

		public string Hh { get; }

		public override string ToString()
		{
			return $"{Message}\nHh\n{Hh}\n\nStackTrace\n{StackTrace}\n\nInnerStackTrace\n{InnerException}";
		}
	}
}
