// Stand-in for the trading platform's API: an item tells the rows that show it (its listeners) that its object changed.
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public abstract partial class TableItem
    {
        private readonly List<IItemListener> listeners = new List<IItemListener>();

        public void AddListener(IItemListener listener)
        {
            lock (this.listeners)
                this.listeners.Add(listener);
        }

        public void OnUpdate()
        {
            IItemListener[] current;
            lock (this.listeners)
                current = this.listeners.ToArray();
            foreach (var listener in current)
                listener.updateItem(this);
        }
    }
}
