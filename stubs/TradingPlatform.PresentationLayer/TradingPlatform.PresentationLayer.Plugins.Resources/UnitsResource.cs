// Stand-in for the trading platform's API: the localized names of units (each its own name).
namespace TradingPlatform.PresentationLayer.Plugins.Resources
{
    public static class UnitsResource
    {
        public static string Points => nameof(Points);

        public static string Ticks => nameof(Ticks);
    }
}
