using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Common
{
    public static class ReflectionExtensions
    {
        /// <summary>
        /// The public instance fields of the type that carry the attribute, in declaration order.
        /// </summary>
        public static IEnumerable<FieldInfo> GetFieldsWithAttribute<TAttribute>(this Type type) where TAttribute : Attribute
        {
            return type.GetFields(BindingFlags.Public | BindingFlags.Instance).Where(x => x.HasCustomAttribute<TAttribute>());
        }

        public static bool HasCustomAttribute<TAttribute>(this MemberInfo member) where TAttribute : Attribute
        {
            return member.IsDefined(typeof(TAttribute), true);
        }
    }
}
