// Stand-in for the trading platform's API: a setting that holds a symbol.

namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemSymbol : SettingItem
    {
        public SettingItemSymbol(string name, Symbol value = null) : base(name, value) { }
    }
}
