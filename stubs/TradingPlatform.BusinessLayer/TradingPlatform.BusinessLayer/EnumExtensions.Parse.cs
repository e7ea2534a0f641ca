// Stand-in for the trading platform's API: the enum value whose [Description] text (or name) a text is.
using System;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public static partial class EnumExtensions
    {
        public static bool TryParseDescription<T>(this string description, ref T value) where T : struct, Enum
        {
            foreach (T candidate in Enum.GetValues<T>().Where(c => c.GetDescription() == description))
            {
                value = candidate;
                return true;
            }
            return false;
        }
    }
}
