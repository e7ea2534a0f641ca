// Stand-in for the trading platform's API: a binding converter that hands a symbol filter the value it is bound to (a
// connection id, an exchange) when the filter takes that type.
using System;

namespace TradingPlatform.BusinessLayer.DataBinding.Converters
{
    public partial class SymbolToValueConverter : IBindingValueConverter
    {
        public bool TryConvert(object value, Type valueType, IBindableEntity source, out object convertedValue)
        {
            convertedValue = value;
            return value == null || valueType.IsInstanceOfType(value);
        }
    }
}
