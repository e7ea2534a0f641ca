// Stand-in for the trading platform's API: the markers of plug-in windows opened for a purpose (the about screen opened to
// show the new version).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public static partial class MarkerId
    {
        public const string NewVersion = nameof(NewVersion);
    }
}
