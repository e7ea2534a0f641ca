// Stand-in for the trading platform's API: a binding's number converted to the numeric type of the other side.
using System;
using System.Globalization;

namespace TradingPlatform.BusinessLayer.DataBinding
{
    public partial class Binding
    {
        private static object ToNumber(object value, Type type)
        {
            bool IsNumber(Type t) => t == typeof(double) || t == typeof(decimal) || t == typeof(float) || t == typeof(int) || t == typeof(long);
            if (value == null || type.IsInstanceOfType(value) || !IsNumber(value.GetType()) || !IsNumber(type))
                return value;
            try
            {
                return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            catch (OverflowException)
            {
                return value;
            }
        }
    }
}
