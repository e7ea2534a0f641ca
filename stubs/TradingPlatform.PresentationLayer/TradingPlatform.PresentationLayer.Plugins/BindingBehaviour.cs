// Stand-in for the trading platform's API: how a panel binds to symbols.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public enum BindingBehaviour
    {
        BindingAndStaticSymbol,
        MultiBinding,
        None,
        Other,
    }
}
