// Stand-in for the trading platform's API: whether two values of a property are equal (by the comparer, else the
// default one), as SetValue judges a change.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer.DataBinding
{
    public abstract partial class BindableEntity
    {
        protected bool IsValueEquals<T>(T oldValue, T newValue, IEqualityComparer<T> comparer = null) =>
            (comparer ?? EqualityComparer<T>.Default).Equals(oldValue, newValue);
    }
}
