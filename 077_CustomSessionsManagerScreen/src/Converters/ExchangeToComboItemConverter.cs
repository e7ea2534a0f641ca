#nullable enable
namespace CustomSessionsManagerScreen.Converters
{
    using System;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.DataBinding;
    using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

    /// <summary>
    /// This converter makes it possible to bind an Exchange value to a combo item that has a Exchange Value.
    /// </summary>
    public class ExchangeToComboItemConverter : IBindingValueConverter
    {
        /// <inheritdoc/>
        public bool TryConvert(object? value, Type valueType, IBindableEntity source, out object? convertedValue)
        {
            convertedValue = null;

            if (valueType == typeof(Exchange))
            {
                var exchange = value as Exchange;
                // With no exchange chosen, the list shows the empty entry so the selection is
                // never blank.
                convertedValue = exchange != null ? new ComboItem(exchange.ExchangeName, exchange) : new ComboItem(StringTable.EmptyItemName(), null);
                return true;
            }

            var comboItem = value as ComboItem;

            if (comboItem != null)
            {
                // Picking the empty entry returns null, which clears the stored exchange.
                convertedValue = (comboItem.Value as Exchange);
                return true;
            }

            return false;
        }
    }
}
