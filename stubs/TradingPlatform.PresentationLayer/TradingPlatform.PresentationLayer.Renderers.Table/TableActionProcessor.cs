// Stand-in for the trading platform's API: runs the table's actions (e.g. a resort after a header click) one at a time.
using System;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public partial class TableActionProcessor
    {
        private readonly object sync = new object();

        public void Push(Action action)
        {
            lock (this.sync)
                action();
        }
    }
}
