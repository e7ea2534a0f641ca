// Stand-in for the trading platform's API: the trades seen at each price since the last reset.
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Renderers.LadderView.Model
{
    public class RecentCumulativeLevelsCache
    {
        private readonly Dictionary<double, RecentCumulativeLevels> levels = new Dictionary<double, RecentCumulativeLevels>();

        public void Add(double price, double size)
        {
            lock (this.levels)
            {
                if (!this.levels.TryGetValue(price, out var atPrice))
                    this.levels[price] = atPrice = new RecentCumulativeLevels();
                atPrice.Add(size);
            }
        }

        public bool TryGetLevels(double price, out RecentCumulativeLevels levels)
        {
            lock (this.levels)
                return this.levels.TryGetValue(price, out levels);
        }

        public void Clear()
        {
            lock (this.levels)
                this.levels.Clear();
        }
    }
}
