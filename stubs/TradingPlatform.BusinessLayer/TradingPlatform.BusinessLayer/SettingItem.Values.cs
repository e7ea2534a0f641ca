// Stand-in for the trading platform's API: setting items read as the values they hold (a symbol, a number, a flag).
namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemSymbol
    {
        public static implicit operator Symbol(SettingItemSymbol item) => item?.Value as Symbol;
    }

    public partial class SettingItemDouble
    {
        public static implicit operator double(SettingItemDouble item) => item?.Value is double value ? value : System.Convert.ToDouble(item?.Value ?? double.NaN);
    }

    public partial class SettingItemBoolean
    {
        public static implicit operator bool(SettingItemBoolean item) => item?.Value is bool value && value;
    }
}
