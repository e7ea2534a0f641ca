// Stand-in for the trading platform's API: a short text form of a Guid (its 32 hex digits).
using System;

namespace TradingPlatform.BusinessLayer.Utils.Extensions
{
    public static partial class GuidExtensions
    {
        public static string ToShortString(this Guid guid) => guid.ToString("N");
    }
}
