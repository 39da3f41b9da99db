using System;

namespace Common
{
    /// <summary>
    /// Marks a settings class whose page has no view of its own: the settings window builds one
    /// editor per public property of its view model.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class AutoViewAttribute : Attribute
    {
    }
}
