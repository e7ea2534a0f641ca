// Stand-in for the trading platform's API: a connection's description and settings.
using System;
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public partial class ConnectionInfo
    {
        public string ConnectionId { get; set; } = Guid.NewGuid().ToString("N");
        public string Name { get; set; }
        public string VendorName { get; set; }
        public string IconPath { get; set; }
        public string TechnicalName { get; set; }
        public bool AllowCreateCustomConnections { get; set; }
        public ConnectionState State { get; set; }
        public bool IsFavourite { get; set; }

        /// <summary>The connection's parameters (the vendor's GetConnectionParameters), with the values the user set.</summary>
        public IList<SettingItem> Settings { get; set; }
    }
}
