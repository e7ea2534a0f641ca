// Stand-in for the trading platform's API: what a chart renderer offers the chart: its settings (the base holds none of
// its own: each read is a new list that a renderer adds its own to, so reads don't pile them up), whether the chart
// stores them itself, its drawing into a window (nothing of the base's own) and its release.
using System.Collections.Generic;
using System.Drawing;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public abstract partial class ChartBaseRenderer
    {
        public virtual IList<SettingItem> Settings { get => new List<SettingItem>(); set { } }

        public virtual bool StoreSettingsManually => false;

        public virtual void Draw(Graphics gr, ChartWindow window, ChartWindowsContainerBase windowsContainer, object advParams = null)
        {
        }

        public virtual void Dispose()
        {
        }
    }
}
