// Stand-in for the trading platform's API: a request for a connection's news of a period, with its feed's settings.
using System;
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public partial class GetNewsRequestParameters : RequestParameters
    {
        public IList<SettingItem> AdditionalParameters { get; set; }
        public DateTime From { get; set; }
        public DateTime To { get; set; }
    }
}
