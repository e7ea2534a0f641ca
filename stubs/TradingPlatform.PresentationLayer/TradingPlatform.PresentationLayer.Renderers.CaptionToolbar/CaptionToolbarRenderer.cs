// Stand-in for the trading platform's API: the toolbar drawn in a panel's caption area; its control's id.
namespace TradingPlatform.PresentationLayer.Renderers.CaptionToolbar
{
    public static class CaptionToolbarRenderer
    {
        public const string CaptionToolbarRendererPluginID = nameof(CaptionToolbarRenderer);
    }
}
