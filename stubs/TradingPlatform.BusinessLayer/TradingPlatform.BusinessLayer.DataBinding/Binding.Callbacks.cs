// Stand-in for the trading platform's API: a binding's callbacks: one after each value that it writes to the target, one
// when the bound collection is cleared (before the target's list is emptied).
using System;

namespace TradingPlatform.BusinessLayer.DataBinding
{
    public partial class Binding
    {
        private Action applyCallback;
        private Action clearItemsCallback;

        public Binding WithApplyCallback(Action callback)
        {
            this.applyCallback = callback;
            return this;
        }

        public Binding WithClearItemsCallback(Action callback)
        {
            this.clearItemsCallback = callback;
            return this;
        }
    }
}
