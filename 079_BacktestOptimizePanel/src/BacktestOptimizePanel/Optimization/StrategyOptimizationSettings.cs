/*
 * Builds optimization settings from a strategy's settings, swapping symbol and account settings
 * for selectors over the backtesting environment's symbols and their quoting currencies.
 * UpdateStrategy rebuilds the list and carries earlier non-null values across by setting name. The
 * Settings getter hands out copies, while the setter writes values only into items already
 * present, so values assigned before UpdateStrategy supplies matching names are ignored.
 */
namespace BacktestOptimizePanel.Optimization
{
    using SimulationEnvironmentControls.Models;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using TradingPlatform.BusinessLayer;
    using static Messages;

    internal sealed class StrategyOptimizationSettings : ICustomizable
    {
        /// <summary>
        /// Starts empty and is replaced whole by each UpdateStrategy call.
        /// </summary>
        private List<SettingItem> settings;

        public IList<SettingItem> Settings
        {
            get
            {
                List<SettingItem> items = settings;
                // Returns copies, so edits by a caller reach the stored items only when they are
                // assigned back through the setter.
                return items == null ? null : [.. items.Select(item => item.GetCopy())];
            }
            set
            {
                // Values are copied by name into existing items only, and names with no match are
                // skipped, so this never adds or removes settings.
                if (settings == null) return;
                foreach (var item in value)
                {
                    var existing = settings.GetItemByName(item.Name);
                    if (existing != null) existing.Value = item.Value;
                }
            }
        }

        public StrategyOptimizationSettings()
        {
            settings = [];
        }

        public void UpdateStrategy(BacktestingEnvironment environment, StrategyInfo strategyInfo)
        {
            List<SettingItem> newSettings = CreateSettings(environment, strategyInfo);
            foreach (SettingItem oldItem in settings)
            {
                SettingItem newItem = newSettings.GetItemByName(oldItem.Name);
                // A null old value leaves the new default in place, and old names absent from the
                // new list are dropped.
                if (newItem != null && oldItem.Value != null) newItem.Value = oldItem.Value;
            }
            settings = newSettings;
        }

        private static List<SettingItem> CreateSettings(BacktestingEnvironment environment, StrategyInfo strategyInfo)
        {
            List<SettingItem> result = [];
            // A null strategy yields an empty list, which makes UpdateStrategy clear every
            // setting.
            if (strategyInfo == null) return result;
            var symbolItems = environment.SymbolItems.Where(item => item.Symbol != null && item.Symbol.State != BusinessObjectState.Deleted);
            // The number of distinct connections decides whether labels name the connection.
            var connectionIds = symbolItems?.Select(item => item.Symbol.ConnectionId).Distinct().ToArray() ?? [];
            Func<SymbolItem, SelectItem> createSymbolItem = item =>
            {
                // With two or more connections the label adds the connection name, but with one
                // the symbol name stands alone.
                Connection connection = connectionIds.Length <= 1 ? null : Core.Instance.Connections[item.Symbol.ConnectionId];
                return new SelectItem((connection != null ? $"{item.Symbol.Name}{Strings.쓀쓠()}{connection.Name}{Strings.쓀쒤()}" : item.Symbol.Name), item.UniqueId);
            };
            List<SelectItem> symbolSelectItems = symbolItems?.Select(createSymbolItem).ToList();
            // Each quoting currency appears once, and its value joins the connection id and the
            // asset id.
            List<SelectItem> currencySelectItems = symbolItems?.Select(item => item.Symbol.QuotingCurrency).Where(asset => asset != null).Distinct().Select(asset =>
            {
                Connection connection = connectionIds.Length <= 1 ? null : Core.Instance.Connections[asset.ConnectionId];
                return new SelectItem((connection != null ? $"{Strings.쓀쓖()}{asset.Name}{Strings.쓀쓯()}{connection.Name}{Strings.쓀쒤()}" : $"{Strings.쓀쓖()}{asset.Name}{Strings.쓀쒤()}"), $"{asset.ConnectionId}{Strings.쓀쒉()}{asset.Id}");
            }).ToList() ?? [];

            foreach (SettingItem sourceItem in strategyInfo.Settings)
            {
                SettingItem item;
                if (sourceItem is SettingItemSymbol)
                {
                    // With no symbols the default is null and the selector is disabled.
                    item = new SettingItemSelectorLocalized($"{Messages.Strings.쓢쒮()}{sourceItem.Name}", symbolSelectItems.FirstOrDefault(), symbolSelectItems, 0)
                    {
                        Text = sourceItem.Text,
                        SortIndex = sourceItem.SortIndex,
                        Enabled = symbolSelectItems.Any()
                    };
                }
                else if (sourceItem is SettingItemAccount)
                {
                    item = new SettingItemSelectorLocalized($"{Messages.Strings.쓢쒏()}{sourceItem.Name}", currencySelectItems.FirstOrDefault(), currencySelectItems, 0)
                    {
                        Text = sourceItem.Text,
                        SortIndex = sourceItem.SortIndex,
                        Enabled = currencySelectItems.Any()
                    };
                }
                else item = sourceItem;
                // Stores a copy, so this list shares no items with the strategy's settings.
                result.Add(item.GetCopy());
            }
            return result;
        }
    }
}
