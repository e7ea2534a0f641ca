// Stand-in for the trading platform's API: a row of a volume profile's table: its price and the volume analysis there.
namespace TradingPlatform.BusinessLayer
{
    public partial class VolumeDataItem
    {
        public double Price { get; set; }

        public VolumeAnalysisItem Item { get; set; }

        public double GetValue(VolumeAnalysisField field) => this.Item?.GetValue(field) ?? double.NaN;
    }
}
