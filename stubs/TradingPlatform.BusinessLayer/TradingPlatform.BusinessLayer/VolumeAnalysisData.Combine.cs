// Stand-in for the trading platform's API: adds another volume analysis (of a later or earlier bar) to this one, in total
// and price level by price level.
namespace TradingPlatform.BusinessLayer
{
    public partial class VolumeAnalysisData
    {
        public void Combine(VolumeAnalysisData other)
        {
            this.Total.Combine(other.Total);
            foreach (var level in other.PriceLevels)
            {
                if (!this.PriceLevels.TryGetValue(level.Key, out var item))
                    this.PriceLevels[level.Key] = item = new VolumeAnalysisItem();
                item.Combine(level.Value);
            }
        }
    }
}
