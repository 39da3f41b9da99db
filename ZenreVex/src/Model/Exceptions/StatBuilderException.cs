using System;

namespace Model.Exceptions
{
    /// <summary>
    /// Thrown when StatBuilder steps come in an order that describes no stat, such as a position
    /// before any action.
    /// </summary>
    public class StatBuilderException : InvalidOperationException
    {
        public StatBuilderException(string message) : base(message)
        {
        }
    }
}
