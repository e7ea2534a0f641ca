// Stand-in for the trading platform's API: whether a colouring level setting's editor offers the level's second colour.
namespace TradingPlatform.BusinessLayer
{
    public partial class SettingItemClusterColoringLevel
    {
        public bool WithRightColor { get; set; }
    }
}
