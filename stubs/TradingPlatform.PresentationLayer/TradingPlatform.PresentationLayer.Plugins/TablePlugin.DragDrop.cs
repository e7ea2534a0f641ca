// Stand-in for the trading platform's API: a drag that the user starts from a table panel's rows hands their objects on.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public abstract partial class TablePlugin
    {
        protected virtual void Table_OnDoDragDrop(object[] obj) => this.DoDragDrop(obj);
    }
}
