using System;

namespace Common
{
    /// <summary>
    /// Marks a settings class (a SingleFileObject with a static I) as a page of the settings
    /// window.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class ConfigAttribute : Attribute
    {
    }
}
