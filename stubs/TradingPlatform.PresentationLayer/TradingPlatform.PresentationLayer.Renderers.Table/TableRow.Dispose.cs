// Stand-in for the trading platform's API: a row taken out of its table lets go of its item.
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableRow
    {
        public void Dispose() => this.item?.Dispose();
    }
}
