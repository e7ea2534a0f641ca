// Stand-in for the trading platform's API: the display options that all the ladder's column renderers share.
namespace TradingPlatform.PresentationLayer.Renderers.Scalper
{
    public abstract partial class ScalperRendererBase
    {
        public static bool DisplayQuantityInLots { get; set; }

        public static bool AbbreviateVolumes { get; set; }
    }
}
