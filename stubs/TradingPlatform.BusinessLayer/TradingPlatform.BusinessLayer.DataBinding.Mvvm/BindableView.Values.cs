// Stand-in for the trading platform's API: a view's own bound property keeps the value that its context gives it.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace TradingPlatform.BusinessLayer.DataBinding.Mvvm
{
    public partial class BindableView
    {
        /// <summary>Sets the field when the value differs (by the comparer, else the default one); tells whether it changed.</summary>
        protected bool SetValue<T>(ref T field, T value, IEqualityComparer<T> comparer = null, [CallerMemberName] string propertyName = null)
        {
            if ((comparer ?? EqualityComparer<T>.Default).Equals(field, value))
                return false;
            field = value;
            return true;
        }
    }
}
