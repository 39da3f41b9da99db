using System;
using System.Collections.Concurrent;
using System.Reflection;

namespace Common
{
    /// <summary>
    /// The attribute of type TAttribute on each member of the enum TEnum, read by reflection once
    /// per member and then served from the cache.
    /// </summary>
    public class EnumAttributesCache<TEnum, TAttribute> where TEnum : struct, Enum where TAttribute : Attribute
    {
        private readonly ConcurrentDictionary<TEnum, TAttribute> _attributes = new ConcurrentDictionary<TEnum, TAttribute>();

        /// <summary>
        /// The member's attribute, or null when the member has none or the value names no member.
        /// </summary>
        public TAttribute GetValue(TEnum value)
        {
            return _attributes.GetOrAdd(value, v => typeof(TEnum).GetField(v.ToString())?.GetCustomAttribute<TAttribute>());
        }
    }
}
