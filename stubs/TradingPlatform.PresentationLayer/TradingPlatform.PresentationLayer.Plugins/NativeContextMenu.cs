// Stand-in for the trading platform's API: a context menu that a plug-in opens (its items, and where it shows).
using System.Collections.Generic;
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class NativeContextMenu
    {
        public NativeContextMenu(params NativeMenuItem[] items)
        {
            this.Items = new List<NativeMenuItem>(items ?? new NativeMenuItem[0]);
        }

        public List<NativeMenuItem> Items { get; set; }

        public Point Position { get; set; }
    }
}
