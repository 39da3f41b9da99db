using System;

namespace Common
{
    /// <summary>
    /// Event data that carries one value.
    /// </summary>
    public class SingleValueEventArgs<T> : EventArgs
    {
        public SingleValueEventArgs(T value)
        {
            Value = value;
        }

        public T Value { get; }
    }
}
