// Stand-in for the trading platform's API: a symbol's full description from a vendor.
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.BusinessLayer.Integration
{
    public partial class MessageSymbol : MessageSymbolInfo
    {
        public MessageSymbol(string id) : base(id) { }

        public MessageSymbol(MessageSymbol other) : base(other.Id)
        {
            foreach (var property in typeof(MessageSymbol).GetProperties())
                if (property.CanWrite)
                    property.SetValue(this, property.GetValue(other));
        }

        public List<VariableTick> VariableTickList { get; set; }
        public string QuotingCurrencyAssetID { get; set; }
        public double LotSize { get; set; } = 1;
        public double LotStep { get; set; } = 1;
        public double MinLot { get; set; } = 1;
        public double MaxLot { get; set; } = double.MaxValue;
        public SymbolQuotingType QuotingType { get; set; }
        public bool AllowCalculateRealtimeChange { get; set; }
        public bool AllowCalculateRealtimeTicks { get; set; }
        public bool AllowCalculateRealtimeVolume { get; set; }
        public bool AllowAbbreviatePriceByTickSize { get; set; }
        public NettingType NettingType { get; set; }
    }
}
