// Stand-in for the trading platform's API: a Power Trades zone as a history item.
using System;
namespace TradingPlatform.BusinessLayer.PowerTrades
{
    public partial interface IPowerTradesHistoryItem : IHistoryItem
    {
        double MaxPrice { get; }

        double MinPrice { get; }

        double Cumulative { get; }

        double Delta { get; }

        double DeltaPercent { get; }

        double BasisRatioPercent { get; }

        DateTime LeftTime { get; }

        DateTime RightTime { get; }
    }
}
