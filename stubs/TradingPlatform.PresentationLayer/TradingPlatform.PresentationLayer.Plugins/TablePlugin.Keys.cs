// Stand-in for the trading platform's API: the parameters that the platform hands a table panel (whether its toolbar is
// shown, the date range it opens on) and what it needs to open the platform's date selector (its name and the key of
// the current date).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class TablePlugin
    {
        public const string ShowToolBarPopupKey = nameof(ShowToolBarPopupKey);
        public const string DateTimeRangeKey = nameof(DateTimeRangeKey);
        public const string CurrentDateKey = nameof(CurrentDateKey);
        public const string DateTimeSelectorPluginName = nameof(DateTimeSelectorPlugin);
    }
}
