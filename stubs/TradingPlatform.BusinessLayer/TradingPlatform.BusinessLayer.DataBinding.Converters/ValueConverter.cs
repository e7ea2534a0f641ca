// Stand-in for the trading platform's API: a binding converter made of a function of the source's value.
using System;

namespace TradingPlatform.BusinessLayer.DataBinding.Converters
{
    public partial class ValueConverter<T> : IBindingValueConverter
    {
        private readonly Func<T, object> convert;

        public ValueConverter(Func<T, object> convert)
        {
            this.convert = convert;
        }

        public bool TryConvert(object value, Type valueType, IBindableEntity source, out object convertedValue)
        {
            convertedValue = null;
            if (value is not T && value != null)
                return false;
            convertedValue = this.convert(value is T typed ? typed : default);
            return true;
        }
    }
}
