// Stand-in for the trading platform's API: raising an event so that a failing handler doesn't stop the others.
using System;

namespace TradingPlatform.BusinessLayer.Utils
{
    public static partial class EventHandlerExtensions
    {
        public static void InvokeSafely<T>(this EventHandler<T> handler, object sender, T args)
        {
            if (handler == null)
                return;
            foreach (EventHandler<T> single in handler.GetInvocationList())
            {
                try
                {
                    single(sender, args);
                }
                catch (Exception e)
                {
                    Core.Instance.Loggers.Log(e);
                }
            }
        }
    }
}
