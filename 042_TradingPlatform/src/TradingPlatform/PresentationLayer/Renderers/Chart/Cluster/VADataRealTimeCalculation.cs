namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    using System;
    using System.Collections.Generic;
    using TradingPlatform.BusinessLayer;

    /// <summary>
    /// The largest values of the cluster renderer's data sources over the price levels of the chart's bars, which its custom
    /// colouring measures a level against (missing from the repo; written from the renderer's calls). They are calculated
    /// again when the history has loaded and, in the UpdateByNewBar mode, holds a bar that they haven't seen.
    /// </summary>
    internal sealed class VADataRealTimeCalculation : ICustomizable
    {
        private readonly Dictionary<VolumeAnalysisField, (double Max, double MaxAbs)> maxima = new Dictionary<VolumeAnalysisField, (double, double)>();
        private int calculatedCount = -1;

        public RealTimeCalculationMode CalculationMode { get; set; }

        public HistoricalData HistoricalData { get; set; }

        public SessionsContainer SessionContainer { get; set; }

        public BusinessLayer.TimeZone TimeZone { get; set; }

        public VolumeAnalysisField[] DataSources { get; set; } = Array.Empty<VolumeAnalysisField>();

        /// <summary>The history has loaded (more): the maxima are calculated again if it holds a bar not yet counted.</summary>
        public void OnHistoryLoaded()
        {
            var history = this.HistoricalData;
            if (history == null || (this.CalculationMode == RealTimeCalculationMode.UpdateByNewBar && history.Count == this.calculatedCount))
                return;
            lock (this.maxima)
            {
                this.maxima.Clear();
                foreach (var field in this.DataSources)
                {
                    double max = 0, maxAbs = 0;
                    for (int i = 0; i < history.Count; i++)
                    {
                        var levels = history[i, SeekOriginHistory.Begin]?.VolumeAnalysisData?.PriceLevels;
                        if (levels == null)
                            continue;
                        foreach (var level in levels.Values)
                        {
                            double value = level.GetValue(field);
                            max = Math.Max(max, value);
                            maxAbs = Math.Max(maxAbs, Math.Abs(value));
                        }
                    }
                    this.maxima[field] = (max, maxAbs);
                }
                this.calculatedCount = history.Count;
            }
        }

        /// <summary>The largest value of the field (0 while not calculated).</summary>
        public double GetMaxValue(VolumeAnalysisField field, long time)
        {
            lock (this.maxima)
                return this.maxima.TryGetValue(field, out var value) ? value.Max : 0;
        }

        /// <summary>The largest size of the field's values, negative ones included (0 while not calculated).</summary>
        public double GetMaxAbsValue(VolumeAnalysisField field, long time)
        {
            lock (this.maxima)
                return this.maxima.TryGetValue(field, out var value) ? value.MaxAbs : 0;
        }

        /// <summary>The choice of when the maxima are calculated again, shown with the custom colouring.</summary>
        public IList<SettingItem> GetFirstColoringModesSettings(SettingItemRelationVisibility relation, SettingItemSeparatorGroup group)
        {
            var modes = new List<SelectItem>();
            foreach (RealTimeCalculationMode mode in Enum.GetValues(typeof(RealTimeCalculationMode)))
                modes.Add(new SelectItem(mode.GetDescription(), (int)mode));
            return new List<SettingItem>
            {
                new SettingItemSelectorLocalized(nameof(this.CalculationMode), new SelectItem(string.Empty, (int)this.CalculationMode), modes, 0) { Relation = relation, SeparatorGroup = group },
            };
        }

        public IList<SettingItem> Settings
        {
            get => this.GetFirstColoringModesSettings(null, null);
            set
            {
                if (new SettingsHolder(value).TryGetValue(nameof(this.CalculationMode), out var item) && item.Value is SelectItem selectItem)
                    this.CalculationMode = (RealTimeCalculationMode)(int)selectItem.Value;
                this.calculatedCount = -1;
            }
        }
    }
}
