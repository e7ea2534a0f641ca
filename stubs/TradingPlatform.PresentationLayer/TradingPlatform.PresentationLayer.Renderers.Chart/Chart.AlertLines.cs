// Stand-in for the trading platform's API: the host's chart joins the alert lines as the platform does: it keeps its
// alert lines' cache, registers itself with the application's alert monitors observer (which puts a line on it for
// each price alert on its symbol) until it is disposed, and hands the cache its symbol's prices (those the chart takes, Chart.Spread.cs) and the timer's ticks.
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.View;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class Chart
    {
        public AlertsToolsCache AlertsToolsCache { get; private set; }

        private void JoinAlertLines()
        {
            this.AlertsToolsCache = new AlertsToolsCache(this);
            this.Model.ModelItemChanged += item =>
            {
                if (item.ItemType == ModelDataType.SymbolChanged)
                    this.TakeQuotes(this.Instrument);
            };
            Application.Instance.AlertMonitorsObserver.RegisterChart(this);
        }

        private void LeaveAlertLines()
        {
            if (this.AlertsToolsCache == null)
                return;
            Application.Instance.AlertMonitorsObserver.UnregisterChart(this);
        }

        private void AlertLinesLast(Symbol symbol, Last last) => this.AlertsToolsCache?.ProcessQuote(symbol, last);

        private void AlertLinesMark(Symbol symbol, Mark mark) => this.AlertsToolsCache?.ProcessQuote(symbol, mark);
    }
}
