// Stand-in for the trading platform's API: the base of the platform's history items: times and keyed data.
using System;
using System.Collections.Generic;
namespace TradingPlatform.BusinessLayer
{
    public abstract partial class HistoryItem : IHistoryItem
    {
        private Dictionary<string, object> data;

        public long TicksLeft { get; set; }

        public virtual long TicksRight { get; set; }

        public DateTime TimeLeft => new DateTime(this.TicksLeft, DateTimeKind.Utc);

        public DateTime TimeRight => new DateTime(this.TicksRight, DateTimeKind.Utc);

        public VolumeAnalysisData VolumeAnalysisData { get; set; }

        public abstract double this[PriceType priceType] { get; }

        public void SetData(string key, object value) => (this.data ??= new Dictionary<string, object>())[key] = value;

        public bool TryGetData<T>(string key, out T value)
        {
            value = default;
            if (this.data == null || !this.data.TryGetValue(key, out object stored) || stored is not T typed)
                return false;
            value = typed;
            return true;
        }

        public virtual object Clone()
        {
            var clone = (HistoryItem)this.MemberwiseClone();
            if (this.data != null)
                clone.data = new Dictionary<string, object>(this.data);
            return clone;
        }
    }
}
