using System;

namespace ManagerActorFramework
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// The enum member with this value, or defaultValue when the enum defines none.
        /// </summary>
        public static TEnum ToEnum<TEnum>(this int value, TEnum defaultValue) where TEnum : struct, Enum
        {
            return Enum.IsDefined(typeof(TEnum), value) ? (TEnum)Enum.ToObject(typeof(TEnum), value) : defaultValue;
        }
    }
}
