// Stand-in for the trading platform's API: the item of the row whose button ran a command.
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableCommandParameters
    {
        public object Arg => this.Row?.item?.DataObject;
    }
}
