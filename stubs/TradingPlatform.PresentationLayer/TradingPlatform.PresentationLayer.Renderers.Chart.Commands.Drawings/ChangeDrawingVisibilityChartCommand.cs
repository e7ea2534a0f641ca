// Stand-in for the trading platform's API: the chart command that shows or hides one drawing.
using System;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Drawings
{
    public partial class ChangeDrawingVisibilityChartCommand : IChartCommand, ICheckable, IDisposable
    {
        private readonly ToolView view;

        public ChangeDrawingVisibilityChartCommand(ToolView view)
        {
            this.view = view;
        }

        public bool Visible => true;

        public bool Enabled => true;

        public string VisualName => nameof(ChangeDrawingVisibilityChartCommand);

        public bool IsActive => this.view.Visible;

        public void Execute()
        {
            this.view.Visible = !this.view.Visible;
        }

        public void Dispose()
        {
        }
    }
}
