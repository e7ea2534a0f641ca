// Stand-in for the trading platform's API: calls a one-argument callback so that its exception is logged, not thrown.
using System;

namespace TradingPlatform.BusinessLayer
{
    public static partial class ActionExtensions
    {
        public static void InvokeSafely<T>(this Action<T> action, T argument)
        {
            try
            {
                action?.Invoke(argument);
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex);
            }
        }
    }
}
