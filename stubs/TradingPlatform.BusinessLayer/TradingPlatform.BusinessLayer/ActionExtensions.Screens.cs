// Stand-in for the trading platform's API: calls a two-argument callback so that its exception is logged, not thrown.
using System;

namespace TradingPlatform.BusinessLayer
{
    public static partial class ActionExtensions
    {
        public static void InvokeSafely<T1, T2>(this Action<T1, T2> action, T1 first, T2 second)
        {
            try
            {
                action?.Invoke(first, second);
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex);
            }
        }
    }
}
