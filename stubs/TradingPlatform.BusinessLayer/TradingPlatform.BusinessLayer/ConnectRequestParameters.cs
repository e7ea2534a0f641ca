// Stand-in for the trading platform's API: what a vendor's Connect gets.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public partial class ConnectRequestParameters : RequestParameters
    {
        public IList<SettingItem> ConnectionSettings { get; set; }
    }
}
