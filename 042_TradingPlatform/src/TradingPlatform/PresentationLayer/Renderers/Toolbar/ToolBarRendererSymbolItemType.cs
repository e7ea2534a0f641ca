/*
 * Symbol item kinds: General 0, Options, Futures and Full 3.
 */
namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public enum ToolBarRendererSymbolItemType
    {
        General,
        Options,
        Futures,
        Full
    }
}
