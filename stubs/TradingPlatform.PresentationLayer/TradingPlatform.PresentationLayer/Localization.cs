// Stand-in for the trading platform's API: the names of its localization files and of its settings' groups (each gives
// its own name).
namespace TradingPlatform.PresentationLayer
{
    public static partial class Localization
    {
        public static class LOCALIZATIONFILE
        {
            public const string ChartWindow = nameof(ChartWindow);
        }

        public static class LOCSENSITIVEGROUPSNAMES
        {
            public const string RENDERERS = nameof(RENDERERS);
        }
    }
}
