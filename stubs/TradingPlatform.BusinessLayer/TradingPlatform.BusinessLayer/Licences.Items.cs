// Stand-in for the trading platform's API: the licences that the licence server granted (none: there is no licence server
// here) and leaving it.
using System.Collections.Generic;
using TradingPlatform.BusinessLayer.Licence;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Licences
    {
        public IEnumerable<LicenceItem> AllLicenceItems => new List<LicenceItem>();

        public void Disconnect() => this.State = ConnectionState.Disconnected;
    }
}
