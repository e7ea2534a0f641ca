// Stand-in for the trading platform's API: calls a delegate with its arguments so that its exception is logged, not thrown
// to the caller.
using System;

namespace TradingPlatform.BusinessLayer
{
    public static partial class DelegateExtensions
    {
        public static void InvokeSafely(this Delegate handler, params object[] args)
        {
            try
            {
                handler?.DynamicInvoke(args);
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex.InnerException ?? ex);
            }
        }
    }
}
