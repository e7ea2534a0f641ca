// Stand-in for the trading platform's API: the assets and exchanges that a connection's vendor serves, read once per vendor.
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TradingPlatform.BusinessLayer.Integration;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Connection
    {
        private (Vendor Vendor, Asset[] Assets, Exchange[] Exchanges) vendorLists;

        public Asset[] Assets => this.VendorLists().Assets;

        public Exchange[] Exchanges => this.VendorLists().Exchanges;

        private (Vendor Vendor, Asset[] Assets, Exchange[] Exchanges) VendorLists()
        {
            var vendor = this.Vendor;
            if (vendor != null && this.vendorLists.Vendor != vendor)
                this.vendorLists = (vendor,
                    (vendor.GetAssets(CancellationToken.None) ?? new List<MessageAsset>()).Select(a => new Asset(a) { ConnectionId = this.Id }).ToArray(),
                    (vendor.GetExchanges(CancellationToken.None) ?? new List<MessageExchange>()).Select(e => new Exchange(e.Id, e.ExchangeName) { ConnectionId = this.Id }).ToArray());
            return this.vendorLists.Vendor == null ? (null, new Asset[0], new Exchange[0]) : this.vendorLists;
        }
    }
}
