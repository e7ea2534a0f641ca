using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;

namespace GarmevioVendor
{
    /// <summary>
    /// What GetVendorMetaData hands the platform: the servers a connection can choose, a default connection for each
    /// account server, and the settings that Connect reads (login group: user, password, server; options group).
    /// </summary>
    internal sealed class VendorMetaDataContext
    {
        public List<SelectItem> Servers { get; set; } = new List<SelectItem>();
        public List<SelectItem> AccountServers { get; set; } = new List<SelectItem>();
        public string DisplayName { get; set; }

        public List<ConnectionInfo> GetDefaultConnections() => this.AccountServers
            .Select(server => Vendor.CreateDefaultConnectionInfo(server.Text, "Garmevio", null, server.Value as string, false, ConnectionState.Disconnected))
            .ToList();

        public List<SettingItem> GetConnectionParameters() => new List<SettingItem>
        {
            new SettingItemGroup(a.n.쒊(), new List<SettingItem>
            {
                new SettingItemString(Vendor.LOGIN_PARAMETER_USER, string.Empty, 10),
                new SettingItemPassword(Vendor.LOGIN_PARAMETER_PASSWORD, new PasswordHolder(string.Empty, false, Vendor.LOGIN_PARAMETER_PASSWORD)) { SortIndex = 20 },
                new SettingItemSelectorLocalized(a.n.쓮(), this.Servers.FirstOrDefault(), this.Servers, 30),
            }),
            new SettingItemGroup(a.n.쑾(), new[] { a.n.쓎(), a.n.쓤(), a.n.쓛(), a.n.쒄(), a.n.쒓(), a.n.쒦(), a.n.쓧() }
                .Select((name, i) => (SettingItem)new SettingItemBoolean(name, false, i)).ToList()),
        };
    }
}
