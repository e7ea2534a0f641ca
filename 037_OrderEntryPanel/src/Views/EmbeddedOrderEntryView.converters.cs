using System;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;

namespace OrderEntryPanel.Views;

/// <summary>
/// Shows a text key (a button's text) in the user's language.
/// </summary>
internal sealed class StringToLocalizedStringConverter : IBindingValueConverter
{
    public bool TryConvert(object value, Type valueType, IBindableEntity source, out object convertedValue)
    {
        convertedValue = value is string key ? loc._(key) : value;
        return true;
    }
}
