using System;

namespace ZenreVex.Poker
{
    /// <summary>
    /// Window class name of a room's table window, used to find its tables among the open windows.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ClassNameAttribute : Attribute
    {
        public ClassNameAttribute(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }
}
