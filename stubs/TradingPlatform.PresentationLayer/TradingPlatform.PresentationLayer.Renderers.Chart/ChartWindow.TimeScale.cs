// Stand-in for the trading platform's API: a chart window's whole rectangle (its client area here), its padding right of
// the bars (none unless set) and the set of windows that laid it out.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartWindow
    {
        private ChartWindowsContainer windowsContainer;

        public Rectangle Rectangle => this.ClientRectangle;

        public int PaddingRight { get; set; }

        public ChartWindowsContainer WindowsContainer
        {
            get => this.windowsContainer ?? this.Chart?.windowsContainer;
            set => this.windowsContainer = value;
        }
    }
}
