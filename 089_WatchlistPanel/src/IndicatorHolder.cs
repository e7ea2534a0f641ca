/*
 * Keeps one template indicator built from the descriptor plus a cache of per-symbol cells, and
 * keeps their time aggregation and settings in step. Setting TimeAggregation copies the period
 * onto every cached cell and raises TimeAggregationChanged for each cell whose period differed.
 * Writing Settings applies the period first, then the list to every cell, then to the template,
 * refreshes the short name and raises SettingsChanged. DisposeIndicators and RemoveCell dispose
 * cells as they leave the cache.
 */
namespace WatchlistPanel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using TradingPlatform.BusinessLayer;

    /// <summary>
    /// Holds a template indicator with its settings and time aggregation, and the indicator cells created per symbol.
    /// </summary>
    internal class IndicatorHolder : ICustomizable
    {
        #region Fields & Properties

        private Period timeAggregation;

        public Indicator TemplateIndicator { get; private set; }

        public IndicatorDescriptor IndicatorDescription { get; private set; }

        public event Action<IndicatorCell> TimeAggregationChanged;

        public event Action SettingsChanged;

        public Dictionary<Symbol, IndicatorCell> IndicatorCache { get; private set; }

        public Period TimeAggregation
        {
            get => timeAggregation;
            set
            {
                timeAggregation = value;

                // A snapshot is iterated so handlers of TimeAggregationChanged can add or remove
                // cache entries without breaking the loop.
                foreach (var pair in IndicatorCache.ToArray())
                {
                    var changed = !value.Equals(pair.Value.TimeAggregation);
                    pair.Value.TimeAggregation = value;

                    if (changed)
                        TimeAggregationChanged?.Invoke(pair.Value);
                }
            }
        }

        #endregion

        #region Lifecycle

        public IndicatorHolder(IndicatorDescriptor description)
        {
            // The cache must exist before TimeAggregation is assigned, because its setter iterates
            // the cache.
            IndicatorCache = new Dictionary<Symbol, IndicatorCell>();
            TemplateIndicator = Core.Instance.Indicators.CreateIndicator(description.Information);
            TimeAggregation = Period.MIN1;
            IndicatorDescription = description;
            IndicatorDescription.ShortName = TemplateIndicator.ShortName;
        }

        #endregion

        #region Settings

        public IList<SettingItem> Settings
        {
            get
            {
                var result = new List<SettingItem>();

                // Only template settings whose separator group key matches a.z.쓢쒭() are exposed;
                // the period item is appended after them.
                if (TemplateIndicator is { } template)
                    result.AddRange(template.Settings.Where(item => item.SeparatorGroup != null && item.SeparatorGroup.Key.Equals(a.z.쓢쒭())));

                result.Add(new SettingItemPeriod(a.z.쒵(), TimeAggregation, 0)
                {
                    Text = loc._(a.z.쓢(), null, a.z.쓀()),
                    SeparatorGroup = new SettingItemSeparatorGroup(a.z.쓴(), 0),
                });

                // Every returned item is marked SendImmediately.
                result.ForEach(item => item.ValueChangingBehavior = SettingItemValueChangingBehavior.SendImmediately);

                return result;
            }
            set
            {
                if (value.GetItemByName(a.z.쒵()) is SettingItemPeriod periodItem)
                    TimeAggregation = (Period)periodItem.Value;

                // Each cell receives the same list and refreshes its indicator.
                foreach (var pair in IndicatorCache)
                    pair.Value.ApplySettings(value);

                TemplateIndicator.Settings = value;
                IndicatorDescription.ShortName = TemplateIndicator.ShortName;
                SettingsChanged?.Invoke();
            }
        }

        #endregion

        #region Methods

        internal void DisposeIndicators()
        {
            TemplateIndicator?.Dispose();

            foreach (var cell in IndicatorCache.Values)
                cell.Dispose();

            IndicatorCache.Clear();
        }

        internal void RemoveCell(Symbol symbol)
        {
            // A symbol with no cached cell is ignored.
            if (IndicatorCache.ContainsKey(symbol))
            {
                IndicatorCache[symbol].Dispose();
                IndicatorCache.Remove(symbol);
            }
        }

        #endregion
    }
}
