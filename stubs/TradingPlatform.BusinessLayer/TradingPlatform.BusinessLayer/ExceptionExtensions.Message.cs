// Stand-in for the trading platform's API: the same message chain under the name that the chart's screens call.
using System;

namespace TradingPlatform.BusinessLayer
{
    public static partial class ExceptionExtensions
    {
        public static string GetMessageRecursive(this Exception exception) => exception.GetFullMessageRecursive();
    }
}
