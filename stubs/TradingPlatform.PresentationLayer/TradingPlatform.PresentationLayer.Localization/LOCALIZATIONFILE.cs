// Stand-in for the trading platform's API: the names of its localization files (each gives its own name).
namespace TradingPlatform.PresentationLayer.Localization
{
    public static class LOCALIZATIONFILE
    {
        public const string ChartWindow = nameof(ChartWindow);
    }
}
