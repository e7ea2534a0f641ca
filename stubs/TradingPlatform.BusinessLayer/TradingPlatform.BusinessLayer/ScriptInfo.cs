// Stand-in for the trading platform's API: a user script that the platform has loaded (its key and name).
namespace TradingPlatform.BusinessLayer
{
    public partial class ScriptInfo
    {
        public ScriptKey Key { get; set; }
        public string Name { get; set; }
    }
}
