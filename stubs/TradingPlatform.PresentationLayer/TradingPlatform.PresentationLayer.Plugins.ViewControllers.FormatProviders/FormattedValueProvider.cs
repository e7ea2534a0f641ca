// Stand-in for the trading platform's API: the platform's quantity format: the symbol's own format (in lots or units),
// with or without the group separator, which is its one setting.
using System.Collections.Generic;
using System.Globalization;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers.FormatProviders
{
    public partial class FormattedValueProvider : IFormattedValueProvider
    {
        private const string UseGroupSeparatorKey = nameof(UseGroupSeparator);

        public bool UseGroupSeparator { get; set; } = true;

        public IList<SettingItem> Settings
        {
            get => this.GetSettings(0);
            set
            {
                if (value?.GetItemByName(UseGroupSeparatorKey) is SettingItem item && item.Value is bool useGroupSeparator)
                    this.UseGroupSeparator = useGroupSeparator;
            }
        }

        public IList<SettingItem> GetSettings(int sortIndex) => new List<SettingItem>
        {
            new SettingItemBoolean(UseGroupSeparatorKey, this.UseGroupSeparator) { Text = loc._("Use group separator"), SortIndex = sortIndex },
        };

        public string FormatQuantity(double value, Symbol symbol, bool displayQuantityInLots) =>
            symbol?.FormatQuantity(value, displayQuantityInLots, this.UseGroupSeparator) ?? value.ToString(this.UseGroupSeparator ? "N0" : "0.########", CultureInfo.InvariantCulture);
    }
}
