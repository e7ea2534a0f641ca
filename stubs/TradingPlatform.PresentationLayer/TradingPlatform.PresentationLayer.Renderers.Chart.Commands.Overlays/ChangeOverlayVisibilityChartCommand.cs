// Stand-in for the trading platform's API: the chart command that shows or hides one of the chart's overlays.
using System;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Overlays
{
    public partial class ChangeOverlayVisibilityChartCommand : IChartCommand, ICheckable, IDisposable
    {
        private readonly ChartOverlay overlay;

        public ChangeOverlayVisibilityChartCommand(ChartOverlay overlay)
        {
            this.overlay = overlay;
        }

        public bool Visible => true;

        public bool Enabled => true;

        public string VisualName => nameof(ChangeOverlayVisibilityChartCommand);

        public bool IsActive => this.overlay.Visible;

        public void Execute()
        {
            this.overlay.Visible = !this.overlay.Visible;
        }

        public void Dispose()
        {
        }
    }
}
