// Stand-in for the trading platform's API: the kind of a setting item as a settings screen treats it.
namespace TradingPlatform.BusinessLayer
{
    public enum SettingItemType
    {
        Value,
        Group,
        /// <summary>An empty place in a list of settings (nothing to edit).</summary>
        Blank,
        /// <summary>A setting of a module's own kind (its own control shows it).</summary>
        CustomerType,
    }
}
