// Stand-in for the trading platform's API: localization keys of the platform's column and field names.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public static partial class LR
    {
        public const string __Connection = nameof(__Connection);
        public const string __Market = nameof(__Market);
    }
}
