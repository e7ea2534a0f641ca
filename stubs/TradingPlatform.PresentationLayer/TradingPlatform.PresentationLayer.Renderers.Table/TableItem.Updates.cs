// Stand-in for the trading platform's API: an item's rows hear that it changed.
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Renderers.Table
{
    public abstract partial class TableItem
    {
        internal readonly List<IItemListener> Listeners = new List<IItemListener>();

        /// <summary>The item's values changed: its rows read them again.</summary>
        public void OnUpdate()
        {
            IItemListener[] listeners;
            lock (this.Listeners)
                listeners = this.Listeners.ToArray();
            foreach (var listener in listeners)
                listener.updateItem(this);
        }
    }
}
