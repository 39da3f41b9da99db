using System;

namespace ZenreVex.ParseAndProcess
{
	/// <summary>
	/// A hand history (or tournament summary) text that could not be read; keeps the text for the log.
	/// </summary>
	public class HandParsingException : Exception
	{
		public HandParsingException(string message, string hh, Exception innerException = null) : base(message, innerException)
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
