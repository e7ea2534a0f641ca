// Stand-in for the trading platform's API: a symbol setting at a place among its settings.
namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemSymbol
    {
        public SettingItemSymbol(string name, Symbol value, int sortIndex)
            : this(name, value) => this.SortIndex = sortIndex;
    }
}
