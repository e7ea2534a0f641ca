// Stand-in for the trading platform's API: one item of history (a bar, a tick, a level, ...).
using System;
namespace TradingPlatform.BusinessLayer
{
    public partial interface IHistoryItem : ICloneable
    {
        DateTime TimeLeft { get; }

        long TicksLeft { get; set; }

        long TicksRight { get; set; }

        VolumeAnalysisData VolumeAnalysisData { get; set; }

        double this[PriceType priceType] { get; }

        void SetData(string key, object value);

        bool TryGetData<T>(string key, out T value);
    }
}
