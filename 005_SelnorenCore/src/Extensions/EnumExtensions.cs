using System;
using System.Reflection;

namespace Selnoren.Core.Extensions
{
    public static class EnumExtensions
    {
        /// <summary>
        /// Finds the attribute type for a given <see cref="Enum"/>, for example:
        /// <c>((Change)this.Change).GetAttribute&lt;ChangeImageAttribute&gt;()</c>
        /// </summary>
        public static T GetAttribute<T>(this Enum value)
            where T : Attribute
        {
            var type = value.GetType();
            // ToString gives the member name only for a single defined value; combined flags or
            // undefined numbers yield no matching field, so the method returns null rather than
            // throwing.
            var memInfo = type.GetField(value.ToString());
            if (memInfo == null)
                return null;
            // Returns null when the field exists but carries no attribute of type T.
            return memInfo.GetCustomAttribute<T>();
        }
    }
}
