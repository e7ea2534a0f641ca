// Stand-in for the trading platform's API: the DOM surface's settings, shared by its chart and renderers: how many book
// levels and snapshots it keeps and for how long, how it colours the levels and sizes the trades. Its setting items
// carry the property names; setting them back applies those that are there.
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.DomSurface
{
    public partial class DomSurfaceSettings
    {
        public Symbol CurrentSymbol { get; set; }

        public int DomLevelsCount { get; set; } = 20;

        /// <summary>0..100: how much a level's colour grows with its size.</summary>
        public int DomLevelsContrast { get; set; } = 50;

        public int MaxPointCount { get; set; } = 5000;

        /// <summary>How far back the surface is kept (zero: no limit).</summary>
        public TimeSpan HistoryDepth { get; set; }

        public TradesOrderFlowLevel2ColoringMode Level2ColoringMode { get; set; }

        public Level2OrderFlowSizeMode Level2SizeMode { get; set; }

        public double CustomLevel2MinSize { get; set; }

        public double CustomLevel2MaxSize { get; set; } = 100;

        public int Level2LowerCutOff { get; set; }

        public int Level2UpperCutOff { get; set; } = 100;

        public TradesOrderFlowTradesSizeMode TradesSizeMode { get; set; }

        public double CustomTradeSize { get; set; } = 100;

        public double MinimalTradeSize { get; set; }

        /// <summary>The largest trade marker's diameter in pixels.</summary>
        public int TradeMarkerSize { get; set; } = 20;

        /// <summary>0..100.</summary>
        public int TradeMarkerOpacity { get; set; } = 80;

        public IList<SettingItem> Settings
        {
            get => new List<SettingItem>
            {
                new SettingItemInteger(nameof(this.DomLevelsCount), this.DomLevelsCount) { Minimum = 1, Maximum = 1000 },
                new SettingItemInteger(nameof(this.DomLevelsContrast), this.DomLevelsContrast) { Minimum = 0, Maximum = 100 },
                new SettingItemInteger(nameof(this.MaxPointCount), this.MaxPointCount) { Minimum = 1 },
                new SettingItemInteger(nameof(this.HistoryDepth), (int)this.HistoryDepth.TotalMinutes) { Minimum = 0 },
                new SettingItemInteger(nameof(this.Level2ColoringMode), (int)this.Level2ColoringMode),
                new SettingItemInteger(nameof(this.Level2SizeMode), (int)this.Level2SizeMode),
                new SettingItemDouble(nameof(this.CustomLevel2MinSize), this.CustomLevel2MinSize),
                new SettingItemDouble(nameof(this.CustomLevel2MaxSize), this.CustomLevel2MaxSize),
                new SettingItemInteger(nameof(this.Level2LowerCutOff), this.Level2LowerCutOff) { Minimum = 0, Maximum = 100 },
                new SettingItemInteger(nameof(this.Level2UpperCutOff), this.Level2UpperCutOff) { Minimum = 0, Maximum = 100 },
                new SettingItemInteger(nameof(this.TradesSizeMode), (int)this.TradesSizeMode),
                new SettingItemDouble(nameof(this.CustomTradeSize), this.CustomTradeSize),
                new SettingItemDouble(nameof(this.MinimalTradeSize), this.MinimalTradeSize),
                new SettingItemInteger(nameof(this.TradeMarkerSize), this.TradeMarkerSize) { Minimum = 1 },
                new SettingItemInteger(nameof(this.TradeMarkerOpacity), this.TradeMarkerOpacity) { Minimum = 0, Maximum = 100 },
            };
            set
            {
                var holder = new SettingsHolder(value);
                int Int(string name, int current) => holder.TryGetValue(name, out var item) ? Convert.ToInt32(item.Value) : current;
                double Double(string name, double current) => holder.TryGetValue(name, out var item) ? Convert.ToDouble(item.Value) : current;
                this.DomLevelsCount = Int(nameof(this.DomLevelsCount), this.DomLevelsCount);
                this.DomLevelsContrast = Int(nameof(this.DomLevelsContrast), this.DomLevelsContrast);
                this.MaxPointCount = Int(nameof(this.MaxPointCount), this.MaxPointCount);
                this.HistoryDepth = TimeSpan.FromMinutes(Int(nameof(this.HistoryDepth), (int)this.HistoryDepth.TotalMinutes));
                this.Level2ColoringMode = (TradesOrderFlowLevel2ColoringMode)Int(nameof(this.Level2ColoringMode), (int)this.Level2ColoringMode);
                this.Level2SizeMode = (Level2OrderFlowSizeMode)Int(nameof(this.Level2SizeMode), (int)this.Level2SizeMode);
                this.CustomLevel2MinSize = Double(nameof(this.CustomLevel2MinSize), this.CustomLevel2MinSize);
                this.CustomLevel2MaxSize = Double(nameof(this.CustomLevel2MaxSize), this.CustomLevel2MaxSize);
                this.Level2LowerCutOff = Int(nameof(this.Level2LowerCutOff), this.Level2LowerCutOff);
                this.Level2UpperCutOff = Int(nameof(this.Level2UpperCutOff), this.Level2UpperCutOff);
                this.TradesSizeMode = (TradesOrderFlowTradesSizeMode)Int(nameof(this.TradesSizeMode), (int)this.TradesSizeMode);
                this.CustomTradeSize = Double(nameof(this.CustomTradeSize), this.CustomTradeSize);
                this.MinimalTradeSize = Double(nameof(this.MinimalTradeSize), this.MinimalTradeSize);
                this.TradeMarkerSize = Int(nameof(this.TradeMarkerSize), this.TradeMarkerSize);
                this.TradeMarkerOpacity = Int(nameof(this.TradeMarkerOpacity), this.TradeMarkerOpacity);
            }
        }
    }
}
