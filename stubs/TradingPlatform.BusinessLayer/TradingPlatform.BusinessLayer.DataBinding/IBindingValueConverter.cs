// Stand-in for the trading platform's API: turns a bound value into what the other side of a binding takes.
using System;

namespace TradingPlatform.BusinessLayer.DataBinding
{
    public partial interface IBindingValueConverter
    {
        bool TryConvert(object value, Type valueType, IBindableEntity source, out object convertedValue);
    }
}
