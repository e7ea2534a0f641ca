// Stand-in for the trading platform's API: whether a value is of the type that a setting holds (a setting of its own kind
// tells).
namespace TradingPlatform.BusinessLayer
{
    public abstract partial class SettingItem
    {
        protected virtual bool IsValueTypeValid(object value) => true;
    }
}
