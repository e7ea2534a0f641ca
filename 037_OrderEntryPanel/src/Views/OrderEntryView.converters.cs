namespace OrderEntryPanel.Views;

using System;
using System.Collections.Generic;
using System.Linq;

using TradingPlatform.BusinessLayer.DataBinding;

/// <summary>
/// Gives true only while every bound flag is true (one flag, or several); anything else is not converted.
/// </summary>
internal sealed class BooleanMultiplyRuleEngine : IBindingValueConverter
{
    public bool TryConvert(object value, Type valueType, IBindableEntity source, out object convertedValue)
    {
        convertedValue = value switch
        {
            bool flag => flag,
            IEnumerable<bool> flags => flags.All(f => f),
            _ => null,
        };
        return convertedValue != null;
    }
}
