// Stand-in for the trading platform's API: the names of its settings' groups (each gives its own name).
namespace TradingPlatform.PresentationLayer.Localization
{
    public static class LOCSENSITIVEGROUPSNAMES
    {
        public const string RENDERERS = nameof(RENDERERS);
    }
}
