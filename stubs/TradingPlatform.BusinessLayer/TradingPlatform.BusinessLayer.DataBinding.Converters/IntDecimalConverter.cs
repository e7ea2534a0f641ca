// Stand-in for the trading platform's API: a binding converter between an int and a decimal, either way.
using System;

namespace TradingPlatform.BusinessLayer.DataBinding.Converters
{
    public partial class IntDecimalConverter : IBindingValueConverter
    {
        public bool TryConvert(object value, Type valueType, IBindableEntity source, out object convertedValue)
        {
            convertedValue = value switch
            {
                int i => (decimal)i,
                decimal m => (int)Math.Round(m),
                _ => null,
            };
            return convertedValue != null;
        }
    }
}
