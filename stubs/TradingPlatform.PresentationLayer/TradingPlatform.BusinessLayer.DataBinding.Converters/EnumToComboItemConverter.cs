// Stand-in for the trading platform's API: a binding converter between an enum value and a drop-down item that holds it.
using System;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace TradingPlatform.BusinessLayer.DataBinding.Converters
{
    public partial class EnumToComboItemConverter : IBindingValueConverter
    {
        public bool TryConvert(object value, Type valueType, IBindableEntity source, out object convertedValue)
        {
            convertedValue = value switch
            {
                ComboItem item when item.Value is Enum => item.Value,
                Enum e => new ComboItem(e.ToString(), e),
                _ => null,
            };
            return convertedValue != null;
        }
    }
}
