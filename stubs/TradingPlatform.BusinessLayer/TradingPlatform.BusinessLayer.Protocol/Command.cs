// Stand-in for the trading platform's API: a command of the platform's server protocol (named by a global using alias).
namespace TradingPlatform.BusinessLayer.Protocol
{
    public partial class Command
    {
        public string Name { get; set; }
    }
}
