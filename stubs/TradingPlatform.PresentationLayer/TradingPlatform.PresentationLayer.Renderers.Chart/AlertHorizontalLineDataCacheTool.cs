// Stand-in for the trading platform's API: a horizontal alert line on a chart: one point at its alert's price on its
// symbol, the id of the alert monitor it shows (none for a line the user drew), and the alert's text and after-firing
// action. It fires when a price reaches it from either side.
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Chart;
using TradingPlatform.PresentationLayer.Plugins.Abstractions.CustomActions.AlertMonitors;
using TradingPlatform.PresentationLayer.Plugins.Abstractions.CustomActions.Models;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class AlertHorizontalLineDataCacheTool : DataCacheTool
    {
        private double lastPrice = double.NaN;

        public AlertHorizontalLineDataCacheTool() => this.Type = DrawingType.HorizontalLineAlert;

        public string AlertMonitorId { get; set; }

        /// <summary>True while the line handles a price (it may fire and go away).</summary>
        public bool IsAlertMonitorProcessingNow { get; private set; }

        public bool Enabled { get; set; } = true;

        public AlertMonitorAfterExecutionAction AfterExecutionAction { get; set; }

        /// <summary>The text told when the line fires.</summary>
        public string Message { get; set; }

        public double Price => this.Points.Length == 0 ? double.NaN : this.Points[0][1];

        /// <summary>Takes the monitor's price, text and after-firing action.</summary>
        public void Update(IPriceAlertMonitor alertMonitor)
        {
            this.Points = new[] { new[] { 0d, alertMonitor.Price } };
            this.Message = alertMonitor.Description;
            this.AfterExecutionAction = alertMonitor.AfterExecutionAction;
            this.lastPrice = double.NaN;
        }

        public bool Validate(Symbol symbol) => this.Enabled && symbol.IsSameAs(this.Symbol);

        /// <summary>True when the price reached the line since the last price it was handed.</summary>
        public bool ProcessQuote(double price, Chart chart, Symbol symbol, out string executionMessage, out string alertValue)
        {
            this.IsAlertMonitorProcessingNow = true;
            try
            {
                double previous = this.lastPrice;
                this.lastPrice = price;
                executionMessage = this.Message ?? this.CustomName ?? this.Name;
                alertValue = symbol.FormatPrice(price);
                return previous < this.Price && price >= this.Price || previous > this.Price && price <= this.Price;
            }
            finally
            {
                this.IsAlertMonitorProcessingNow = false;
            }
        }
    }
}
