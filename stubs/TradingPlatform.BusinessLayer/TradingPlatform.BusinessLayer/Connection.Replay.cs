// Stand-in for the trading platform's API: a connection's settings, its vendor's custom requests and the depth of the
// queue of messages it has not handled yet (it handles them as they come: none).
using TradingPlatform.BusinessLayer.Integration;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Connection
    {
        public System.Collections.Generic.IList<SettingItem> Settings { get => this.Info.Settings; set => this.Info.Settings = value; }

        public int MessagesQueueDepth => 0;

        public void SendCustomRequest(RequestParameters parameters) => this.Vendor?.SendCustomRequest(parameters);
    }
}
