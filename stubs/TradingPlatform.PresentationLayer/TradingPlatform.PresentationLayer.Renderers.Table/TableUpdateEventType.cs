// Stand-in for the trading platform's API: which updates of its items a table column follows.
using System;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    [Flags]
    public enum TableUpdateEventType
    {
        None = 0,
        ItemDataChanged = 1,
    }
}
