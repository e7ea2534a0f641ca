// Stand-in for the trading platform's API: a connection's settings, its vendor's custom requests, the objects it
// loaded and the depth of the queue of messages it has not handled yet (it handles them as they come: none).
using System.Linq;
using TradingPlatform.BusinessLayer.Integration;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class Connection
    {
        public System.Collections.Generic.IList<SettingItem> Settings { get => this.Info.Settings; set => this.Info.Settings = value; }

        public int MessagesQueueDepth => 0;

        public void SendCustomRequest(RequestParameters parameters) => this.Vendor?.SendCustomRequest(parameters);

        public ConnectionBusinessObjects BusinessObjects => new ConnectionBusinessObjects(Core.Instance.Symbols.Where(s => s.Connection == this).ToArray());
    }
}
