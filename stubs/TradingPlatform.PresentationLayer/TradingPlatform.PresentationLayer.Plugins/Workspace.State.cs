// Stand-in for the trading platform's API: a workspace's id and name, whether it is the active one and whether its panels
// are locked.
using System;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class Workspace
    {
        public string Id { get; set; } = Guid.NewGuid().ToString("N");
        public string Name { get; set; }
        public bool IsActive { get; set; }
        public bool Locked { get; set; }
    }
}
