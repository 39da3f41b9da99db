using System.Collections.Generic;
using System.Reflection;
using ZenreVex.Common;
using ZenreVex.Poker;

namespace ZenreVex.Model
{
    partial class DisplayOptions
    {
        /// <summary>
        /// Writes every option of this instance that differs from Default into target and leaves
        /// target's other options as they are. Lists and ranges are copied, so later edits to
        /// either instance do not reach the other.
        /// </summary>
        public void CopyNonDefaultValuesTo(DisplayOptions target)
        {
            foreach (FieldInfo field in typeof(DisplayOptions).GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (IsDefaultValue(field))
                    continue;

                object value = field.GetValue(this);
                switch (value)
                {
                    case Range range:
                        value = range.Clone();
                        break;
                    case List<int> ids:
                        value = new List<int>(ids);
                        break;
                    case List<Rooms> rooms:
                        value = new List<Rooms>(rooms);
                        break;
                }

                field.SetValue(target, value);
            }
        }
    }
}
