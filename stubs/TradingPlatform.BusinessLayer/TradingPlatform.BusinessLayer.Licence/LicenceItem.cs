// Stand-in for the trading platform's API: one licence that the licence server granted the user (its key and period).
using System;

namespace TradingPlatform.BusinessLayer.Licence
{
    public partial class LicenceItem
    {
        public string LicenceKey { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
    }
}
