// Stand-in for the trading platform's API: the platform's licence check: this stand-in has no licence server and refuses every licence.

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Licences
    {
        public bool IsAllowed(string packageName) => false;
    }
}
