// Stand-in for the trading platform's API: helpers on enum values.
using System;
using System.ComponentModel;
using System.Reflection;

namespace TradingPlatform.BusinessLayer
{
    public static partial class EnumExtensions
    {
        /// <summary>The value's [Description] text, or its name where it has none.</summary>
        public static string GetDescription(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            return field?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? value.ToString();
        }
    }
}
