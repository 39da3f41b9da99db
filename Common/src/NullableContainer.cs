/*
 * Wraps any value, including null, in a non-null object that compares by the wrapped value and
 * prints as it.
 */
using System;
using System.Runtime.CompilerServices;

namespace Common
{
    public class NullableContainer : IEquatable<NullableContainer>
    {
        public readonly object Value;

        public NullableContainer(object value)
        {
            Value = value;
        }

        public bool IsNull
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return Value == null;
            }
        }

        #region IEquatable
        /// <summary>
        /// Two containers that both hold null are equal, since object.Equals(null, null) is true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Equals(NullableContainer other)
        {
            // Compares Value by value equality; a null other is unequal.
            return other != null && object.Equals(Value, other.Value);
        }

        #endregion

        /// <summary>
        /// Returns null rather than an empty string when Value is null.
        /// </summary>
        public override string ToString()
        {
            return Value?.ToString();
        }
    }
}
