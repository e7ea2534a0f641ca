// Stand-in for the trading platform's API: a drawing added to or removed from a chart.
using System;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class DrawingEventArgs : EventArgs
    {
        public DrawingEventArgs(DataCacheTool drawing) => this.Drawing = drawing;

        public DataCacheTool Drawing { get; }
    }
}
