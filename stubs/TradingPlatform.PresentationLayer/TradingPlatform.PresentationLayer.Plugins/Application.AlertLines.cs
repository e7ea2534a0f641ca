// Stand-in for the trading platform's API: the application's one alert monitors observer, made when the first chart
// registers with it: it puts a horizontal line for each price alert on the charts of the alert's symbol.
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace TradingPlatform.PresentationLayer.Plugins
{
    public partial class Application
    {
        private AlertMonitorsObserver alertMonitorsObserver;

        public AlertMonitorsObserver AlertMonitorsObserver
        {
            get
            {
                lock (this.Alerts)
                    return this.alertMonitorsObserver ??= new AlertMonitorsObserver();
            }
        }
    }
}
