// Stand-in for the trading platform's API: calls a callback so that its exception is logged, not thrown to the caller.
using System;

namespace TradingPlatform.BusinessLayer
{
    public static partial class ActionExtensions
    {
        public static void InvokeSafely(this Action action)
        {
            try
            {
                action?.Invoke();
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex);
            }
        }
    }
}
