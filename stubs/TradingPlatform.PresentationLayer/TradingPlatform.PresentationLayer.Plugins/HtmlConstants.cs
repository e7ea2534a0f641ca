// Stand-in for the trading platform's API: the names that the plug-ins' HTML views share (the attribute that marks an
// element as shown).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public static class HtmlConstants
    {
        public static string VisibilityAttribute() => "visible";
    }
}
