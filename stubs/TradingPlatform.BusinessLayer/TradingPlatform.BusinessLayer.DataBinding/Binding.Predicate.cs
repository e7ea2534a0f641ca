// Stand-in for the trading platform's API: a binding that applies only while its source passes a test.
using System;

namespace TradingPlatform.BusinessLayer.DataBinding
{
    public partial class Binding
    {
        private Func<IBindableEntity, bool> predicate;

        public Binding WithPredicate(Func<IBindableEntity, bool> predicate)
        {
            this.predicate = predicate;
            return this;
        }

        private bool PassesPredicate() => this.predicate == null || this.predicate(this.source);
    }
}
