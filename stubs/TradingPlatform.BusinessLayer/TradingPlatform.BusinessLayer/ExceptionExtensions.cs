// Stand-in for the trading platform's API: an exception's message with those of the exceptions inside it.
using System;
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public static partial class ExceptionExtensions
    {
        public static string GetFullMessageRecursive(this Exception exception)
        {
            var messages = new List<string>();
            for (var e = exception; e != null; e = e.InnerException)
                messages.Add(e.Message);
            return string.Join(" ", messages);
        }
    }
}
