// Stand-in for the trading platform's API: items that a panel adds to its Level1 bar (each read on the timer), and how
// the bar shows volumes (abbreviated, in lots).
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.PresentationLayer.Plugins.Renderers.Level1Bar;

namespace TradingPlatform.PresentationLayer.Renderers.Level1Bar
{
    public partial class Level1BarManager
    {
        private readonly List<KeyValuePair<string, Func<ToolbarRendererLevel1DataItem>>> panelItems = new List<KeyValuePair<string, Func<ToolbarRendererLevel1DataItem>>>();

        public bool AbrreviateVolumes { get; set; }

        public bool DisplayQuantityInLots { get; set; }

        public void AddItem(string name, Func<ToolbarRendererLevel1DataItem> getValue) =>
            this.panelItems.Add(new KeyValuePair<string, Func<ToolbarRendererLevel1DataItem>>(name, getValue));

        /// <summary>The panel's own items with their current values.</summary>
        public IReadOnlyList<KeyValuePair<string, ToolbarRendererLevel1DataItem>> PanelItems =>
            this.panelItems.Select(i => new KeyValuePair<string, ToolbarRendererLevel1DataItem>(i.Key, i.Value())).ToList();
    }
}
