// Stand-in for the trading platform's API: the chart command that removes one drawing from its chart.

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Drawings
{
    public partial class RemoveDrawingChartCommand : IChartCommand
    {
        private readonly ChartDrawings drawings;
        private readonly DataCacheTool drawing;

        public RemoveDrawingChartCommand(ChartDrawings drawings, DataCacheTool drawing)
        {
            this.drawings = drawings;
            this.drawing = drawing;
        }

        public bool Visible => true;

        public bool Enabled => true;

        public string VisualName => nameof(RemoveDrawingChartCommand);

        public void Execute()
        {
            this.drawings.Remove(this.drawing);
        }
    }
}
