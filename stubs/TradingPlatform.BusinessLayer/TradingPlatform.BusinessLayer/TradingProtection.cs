// Stand-in for the trading platform's API: the user's trading protection (when enabled, the platform asks before it
// trades); off until the user turns it on.
namespace TradingPlatform.BusinessLayer
{
    public partial class TradingProtection
    {
        public bool Enabled { get; set; }
    }
}
