// Stand-in for the trading platform's API: a column of a table panel that an alert's conditions and actions name (its
// header and its index in the table's row).
namespace TradingPlatform.BusinessLayer.Utils
{
    public partial class ColumnBaseInformation
    {
        public ColumnBaseInformation(string name, int index)
        {
            this.Name = name;
            this.Index = index;
        }

        public string Name { get; }

        public int Index { get; }

        public override string ToString() => this.Name;
    }
}
