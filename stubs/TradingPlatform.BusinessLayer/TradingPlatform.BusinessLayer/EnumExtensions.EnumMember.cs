// Stand-in for the trading platform's API: an enum value's serialized name (its EnumMember value, else its name).
using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace TradingPlatform.BusinessLayer
{
    public static partial class EnumExtensions
    {
        public static string GetEnumMember(this Enum value) =>
            value.GetType().GetField(value.ToString())?.GetCustomAttribute<EnumMemberAttribute>()?.Value ?? value.ToString();
    }
}
