// Stand-in for the trading platform's API: a subscription to a connection's live news, with its feed's settings.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public partial class SubscribeNewsRequestParameters : RequestParameters
    {
        public IList<SettingItem> AdditionalParameters { get; set; }
    }
}
