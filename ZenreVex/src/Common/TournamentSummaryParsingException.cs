/*
 * Exception for summary parsing failures that carries the summary text and prints it between the
 * message and the stack traces.
 */
using System;

namespace ZenreVex.Common
{
    public class TournamentSummaryParsingException : Exception
    {
        public string SummaryTest { get; set; }

        public override string ToString()
        {
            // The inner exception is interpolated whole, so its own message and stack trace
            // appear.
            return $"{Message}\nHh\n{SummaryTest}\n" +
                $"\nStackTrace\n{StackTrace}" +
                $"\n\nInnerStackTrace\n{InnerException}";
        }
    }
}
