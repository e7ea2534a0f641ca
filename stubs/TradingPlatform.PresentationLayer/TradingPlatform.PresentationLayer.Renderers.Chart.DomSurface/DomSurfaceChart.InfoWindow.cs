// Stand-in for the trading platform's API: the DOM surface chart's info window (042's DomSurfaceInfoWindowRenderer) and
// what it shows of the point under the last mouse move: the snapshot's time and the price there, the book's size at that
// price in the snapshot, and the snapshots with a last trade from there back (newest first).
using System;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.DomSurface
{
    public partial class DomSurfaceChart
    {
        protected override ChartInfoWindowRenderer CreateInfoWindowRenderer() => new DomSurfaceInfoWindowRenderer(this, this.MainWindow);

        public DomSurfaceInfoItem GetInfoItem()
        {
            var mouse = this.lastMouseMoveArgs;
            var cashItem = this.MainCashItemSeries?.CashItem;
            if (mouse == null || cashItem == null)
                return null;
            var window = this.MainWindow;
            int index = (int)Math.Floor(window.PointsConverter.GetBarIndexByScreenX(mouse.Location.X));
            if (index < 0 || index >= cashItem.Count || cashItem[cashItem.Count - 1 - index] is not DomSurfaceHistoryItem snapshot)
                return null;
            double price = this.Model.Symbol.RoundPriceToTickSize(window.PointsConverter.GetDataY(mouse.Location.Y));
            var level = snapshot.Bids.Concat(snapshot.Asks).FirstOrDefault(l => Math.Abs(l.Price - price) < 1e-9);
            var trades = Enumerable.Range(cashItem.Count - 1 - index, index + 1)
                .Select(i => cashItem[i]).OfType<DomSurfaceHistoryItem>().Where(i => !double.IsNaN(i.Last)).Take(5).ToArray();
            return new DomSurfaceInfoItem { HoverWindowXValue = snapshot.TicksLeft, HoverWindowYValue = price, HoveredSize = level?.Size, HistoryItems = trades };
        }
    }
}
