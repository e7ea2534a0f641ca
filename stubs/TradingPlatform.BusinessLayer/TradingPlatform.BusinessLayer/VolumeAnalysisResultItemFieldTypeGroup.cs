// Stand-in for the trading platform's API: the group of a volume analysis field (what colours and formats it).
namespace TradingPlatform.BusinessLayer
{
    public enum VolumeAnalysisResultItemFieldTypeGroup
    {
        Volume,
        Trade,
        Delta,
        Special,
    }
}
