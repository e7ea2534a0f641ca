// Stand-in for the trading platform's API: the child nodes of a tree or tree node.
using System;
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Renderers.GDI.Tree
{
    public partial class NodesCollection<T> : List<T>
    {
        /// <summary>Raised after the collection was cleared.</summary>
        public event Action OnClear;

        public new void Clear()
        {
            base.Clear();
            this.OnClear?.Invoke();
        }
    }
}
