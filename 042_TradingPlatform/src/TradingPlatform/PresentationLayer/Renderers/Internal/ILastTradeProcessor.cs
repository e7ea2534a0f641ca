/*
 * A disposable, customizable consumer of Last trades. Updated passes the processor itself, so one
 * handler can serve several processors.
 */
using System;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers.Internal
{
    interface ILastTradeProcessor : IDisposable, ICustomizable
    {
        event Action<ILastTradeProcessor> Updated;
        void ProcessLast(Last last);
        void Reset();
    }
}
