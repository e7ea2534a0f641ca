// Stand-in for the trading platform's API: a symbol setting at its place among the settings.
namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemSymbol
    {
        public SettingItemSymbol(string name, Symbol value, int sortIndex) : base(name, value) => this.SortIndex = sortIndex;
    }
}
