// Stand-in for the trading platform's API: formats quantities as the symbol does, shortening large ones (1.5K, 2M) when
// the user's format setting asks for it.
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class FormattedValueProvider : IFormattedValueProvider
    {
        private const string ShortenLargeValuesName = "ShortenLargeValues";

        public bool ShortenLargeValues { get; set; }

        public IList<SettingItem> Settings
        {
            get => this.GetSettings(0);
            set
            {
                if (value?.GetItemByName(ShortenLargeValuesName) is SettingItem item)
                    this.ShortenLargeValues = (bool)item.Value;
            }
        }

        public IList<SettingItem> GetSettings(int sortIndex) => new List<SettingItem>
        {
            new SettingItemBoolean(ShortenLargeValuesName, this.ShortenLargeValues) { Text = loc._("Shorten large values"), SortIndex = sortIndex }
        };

        public string FormatQuantity(double value, Symbol symbol, bool displayQuantityInLots)
        {
            if (this.ShortenLargeValues && System.Math.Abs(value) >= 1000)
                return System.Math.Abs(value) >= 1_000_000 ? (value / 1_000_000).ToString("0.##") + "M" : (value / 1000).ToString("0.##") + "K";
            return symbol != null ? symbol.FormatQuantity(value, displayQuantityInLots) : value.ToString();
        }
    }
}
