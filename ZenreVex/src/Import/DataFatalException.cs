using System;

namespace ZenreVex.Import
{
    /// <summary>
    /// The stored statistics can't be read or written: going on would spoil them, so an import
    /// stops at it rather than passing over the hand.
    /// </summary>
    public class DataFatalException : Exception
    {
        public DataFatalException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
