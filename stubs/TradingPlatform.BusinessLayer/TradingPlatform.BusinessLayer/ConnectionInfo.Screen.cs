// Stand-in for the trading platform's API: what the connections screen shows of a connection's description: its state,
// how it was made, its logo, copyright and links, its vendor and the vendor's settings (its parameters).
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class ConnectionInfo
    {
        public ConnectionState ConnectionState => this.State;

        public ConnectionCreationType CreationType { get; set; }

        public string ConnectionLogoPath { get; set; }

        public string Copyrights { get; set; }

        public IList<ConnectionLink> Links { get; set; }

        public VendorInfo VendorInfo => new VendorInfo(Core.Instance.Connections.GetVendorMetaData(this.VendorName));

        /// <summary>The vendor's settings as the connections screen shows them: its login form ("login_placeholder") holds the
        /// connection's parameters (the vendor's defaults until the user set them; a group's items in its place), which the
        /// vendor reads when connecting.</summary>
        public IList<SettingItem> VendorSettings => new List<SettingItem>
        {
            new SettingItemGroup("login_placeholder", (this.Settings ??= Core.Instance.Connections.GetVendorMetaData(this.VendorName)?.GetConnectionParameters?.Invoke() ?? new List<SettingItem>())
                .SelectMany(item => item is SettingItemGroup group ? group.Value : new[] { item }).ToList()),
        };
    }
}
