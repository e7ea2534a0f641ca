// Stand-in for the trading platform's API: a table command's parameters taken apart (table, row, argument).
namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableCommandParameters
    {
        public void Deconstruct(out Table table, out TableRow row, out object arg)
        {
            table = this.Table;
            row = this.Row;
            arg = this.Arg;
        }
    }
}
