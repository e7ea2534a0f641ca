// Stand-in for the trading platform's API: a colouring level setting: its value is a ClusterCustomColoringLevel, edited
// with the precision, minimum and step of its number.
namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemClusterColoringLevel : SettingItem
    {
        public SettingItemClusterColoringLevel(string name, ClusterCustomColoringLevel value, int sortIndex = 0) : base(name, value) => this.SortIndex = sortIndex;

        public int NumericPrecision { get; set; }

        public decimal Minimum { get; set; }

        public decimal Increment { get; set; } = 1;
    }
}
