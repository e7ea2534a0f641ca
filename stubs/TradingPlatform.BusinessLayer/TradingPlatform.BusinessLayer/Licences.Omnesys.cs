// Stand-in for the trading platform's API: the user signed in to the licence server; there is none here (the licence
// server always refuses), so it stays null.
using TradingPlatform.BusinessLayer.Licence;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Licences
    {
        public UserInfo CurrentUser { get; private set; }
    }
}
