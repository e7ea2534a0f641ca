/*
 * Two forward extension kinds: VWAPOnly 0, or VwapPlusMpd 1.
 */
namespace TradingPlatform.PresentationLayer.Renderers.Chart.VolumeAnalysisRenderers.VWAPRenreder.Models
{
    public enum VwapForwardExtensionTypes
    {
        VWAPOnly,
        VwapPlusMpd,
    }
}
