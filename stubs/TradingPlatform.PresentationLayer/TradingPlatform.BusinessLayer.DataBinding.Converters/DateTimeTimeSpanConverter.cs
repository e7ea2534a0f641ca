// Stand-in for the trading platform's API: a binding converter between a time of day and a date-time picker's value.
using System;

namespace TradingPlatform.BusinessLayer.DataBinding.Converters
{
    public partial class DateTimeTimeSpanConverter : IBindingValueConverter
    {
        public bool TryConvert(object value, Type valueType, IBindableEntity source, out object convertedValue)
        {
            convertedValue = value switch
            {
                TimeSpan time => DateTime.MinValue.Add(time),
                DateTime date => date.TimeOfDay,
                _ => null,
            };
            return convertedValue != null;
        }
    }
}
