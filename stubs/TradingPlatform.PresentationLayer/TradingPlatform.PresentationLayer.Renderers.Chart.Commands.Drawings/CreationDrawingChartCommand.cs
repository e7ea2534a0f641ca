// Stand-in for the trading platform's API: the chart command that starts drawing a tool of a kind (with its settings when given).
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Chart;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Drawings
{
    public partial class CreationDrawingChartCommand : IChartCommand, ICheckable
    {
        private readonly Chart chart;
        private readonly DrawingType drawingType;
        private readonly IList<SettingItem> customSettings;

        public CreationDrawingChartCommand(Chart chart, DrawingType drawingType, IList<SettingItem> customSettings = null)
        {
            this.chart = chart;
            this.drawingType = drawingType;
            this.customSettings = customSettings;
        }

        public bool Visible => true;

        public bool Enabled => this.chart != null;

        public string VisualName => nameof(CreationDrawingChartCommand);

        public bool IsActive => this.chart.NewToolStrategy.DrawingType == this.drawingType;

        public void Execute()
        {
            this.chart.NewToolStrategy.Start(this.drawingType, this.customSettings);
        }
    }
}
