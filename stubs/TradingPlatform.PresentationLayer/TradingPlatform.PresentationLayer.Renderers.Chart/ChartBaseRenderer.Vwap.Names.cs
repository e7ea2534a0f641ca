// Stand-in for the trading platform's API: the name of a renderer's base period setting (the VWAP renderer's).
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public abstract partial class ChartBaseRenderer
    {
        public const string BASE_PERIOD = VolumeAnalysisRenderers.VWAPRenreder.VwapRendererSettings.SettingNames.BASE_PERIOD_SI;
    }
}
