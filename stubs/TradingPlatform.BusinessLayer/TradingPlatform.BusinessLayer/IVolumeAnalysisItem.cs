// Stand-in for the trading platform's API: what gives volume analysis figures by field (an item, or a sum of items).
namespace TradingPlatform.BusinessLayer
{
    public partial interface IVolumeAnalysisItem
    {
        double GetValue(VolumeAnalysisField field);
    }
}
