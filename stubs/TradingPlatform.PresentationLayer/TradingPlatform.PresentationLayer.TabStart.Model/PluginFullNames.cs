// Stand-in for the trading platform's API: the names that the platform opens its own plug-ins by.
namespace TradingPlatform.PresentationLayer.TabStart.Model
{
    public static partial class PluginFullNames
    {
        public const string TimeSalesEmbedded = nameof(TimeSalesEmbedded);
    }
}
