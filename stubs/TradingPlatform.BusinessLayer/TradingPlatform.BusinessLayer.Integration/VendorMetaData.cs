// Stand-in for the trading platform's API: what a vendor's static GetVendorMetaData tells the platform.
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.BusinessLayer.Integration
{
    public partial class VendorMetaData
    {
        public string VendorName { get; set; }
        public Func<List<ConnectionInfo>> GetDefaultConnections { get; set; }
        public Func<IList<SettingItem>> GetConnectionParameters { get; set; }
    }
}
