// Stand-in for the trading platform's API: the host's chart joins the alert lines as the platform does: it keeps its
// alert lines' cache, registers itself with the application's alert monitors observer (which puts a line on it for
// each price alert on its symbol) until it is disposed, and hands the cache its symbol's prices and the timer's ticks.
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.View;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class Chart
    {
        private Symbol alertLinesSymbol;

        public AlertsToolsCache AlertsToolsCache { get; private set; }

        private void JoinAlertLines()
        {
            this.AlertsToolsCache = new AlertsToolsCache(this);
            this.Model.ModelItemChanged += item =>
            {
                if (item.ItemType == ModelDataType.SymbolChanged)
                    this.FollowAlertLinesSymbol(this.Instrument);
            };
            Application.Instance.AlertMonitorsObserver.RegisterChart(this);
        }

        private void LeaveAlertLines()
        {
            if (this.AlertsToolsCache == null)
                return;
            Application.Instance.AlertMonitorsObserver.UnregisterChart(this);
            this.FollowAlertLinesSymbol(null);
        }

        private void FollowAlertLinesSymbol(Symbol symbol)
        {
            if (this.alertLinesSymbol != null)
            {
                this.alertLinesSymbol.NewQuote -= this.AlertLinesQuote;
                this.alertLinesSymbol.NewLast -= this.AlertLinesLast;
                this.alertLinesSymbol.NewMark -= this.AlertLinesMark;
            }
            this.alertLinesSymbol = symbol;
            if (symbol != null)
            {
                symbol.NewQuote += this.AlertLinesQuote;
                symbol.NewLast += this.AlertLinesLast;
                symbol.NewMark += this.AlertLinesMark;
            }
        }

        private void AlertLinesQuote(Symbol symbol, Quote quote) => this.AlertsToolsCache.ProcessQuote(symbol, quote);

        private void AlertLinesLast(Symbol symbol, Last last) => this.AlertsToolsCache.ProcessQuote(symbol, last);

        private void AlertLinesMark(Symbol symbol, Mark mark) => this.AlertsToolsCache.ProcessQuote(symbol, mark);
    }
}
