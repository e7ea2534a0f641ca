// Stand-in for the trading platform's API: the platform's date selector (a plug-in of the host, not here): the key of the
// callback that gets the picked date.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public static partial class DateTimeSelectorPlugin
    {
        public const string CallbackKey = nameof(CallbackKey);
    }
}
