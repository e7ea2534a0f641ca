// Stand-in for the trading platform's API: an item tells its rows, on the UI's side, that its data changed.
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public abstract partial class TableItem
    {
        public void OnDataUpdatedUI() => this.OnUpdate();
    }
}
