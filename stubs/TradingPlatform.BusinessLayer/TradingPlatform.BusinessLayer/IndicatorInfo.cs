// Stand-in for the trading platform's API: what the platform knows of an indicator it offers (its names; the script's
// name is its ScriptInfo's).
namespace TradingPlatform.BusinessLayer
{
    public partial class IndicatorInfo
    {
        public string ShortName { get; set; }
    }
}
