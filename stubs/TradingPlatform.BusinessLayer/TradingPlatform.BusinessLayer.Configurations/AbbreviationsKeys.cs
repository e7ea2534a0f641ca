// Stand-in for the trading platform's API: the ids of the platform's general settings for how quantities are shown and
// how late data may be.
namespace TradingPlatform.BusinessLayer.Configurations
{
    public static partial class AbbreviationsKeys
    {
        public const string AbbreviateVolumesTableId = nameof(AbbreviateVolumesTableId);
        public const string DisplayLots = nameof(DisplayLots);
        public const string DataLatencyTimeOutId = nameof(DataLatencyTimeOutId);
    }
}
