// Stand-in for the trading platform's API: a binding converter between a double and a decimal, either way.
using System;

namespace TradingPlatform.BusinessLayer.DataBinding.Converters
{
    public partial class DoubleDecimalConverter : IBindingValueConverter
    {
        public bool TryConvert(object value, Type valueType, IBindableEntity source, out object convertedValue)
        {
            convertedValue = value switch
            {
                double d when valueType == typeof(decimal) => double.IsNaN(d) || double.IsInfinity(d) ? null : (decimal)d,
                decimal m when valueType == typeof(double) => (double)m,
                _ => null,
            };
            return convertedValue != null;
        }
    }
}
