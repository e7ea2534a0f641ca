// Stand-in for the trading platform's API: the chart command that removes one of the chart's overlays.

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Overlays
{
    public partial class RemoveOverlayChartCommand : IChartCommand
    {
        private readonly ChartOverlay overlay;

        public RemoveOverlayChartCommand(ChartOverlay overlay)
        {
            this.overlay = overlay;
        }

        public bool Visible => true;

        public bool Enabled => true;

        public string VisualName => nameof(RemoveOverlayChartCommand);

        public void Execute()
        {
            this.overlay.Chart?.RemoveOverlay(this.overlay);
        }
    }
}
