// Stand-in for the trading platform's API: a view keeps a bound value (what its bindings write) and tells whether it changed.
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer.DataBinding.Mvvm
{
    public partial class BindableView
    {
        protected bool SetValue<T>(ref T field, T value, IEqualityComparer<T> comparer = null)
        {
            if ((comparer ?? EqualityComparer<T>.Default).Equals(field, value))
                return false;
            field = value;
            return true;
        }
    }
}
