using System;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;

namespace OrderEntryPanel.ViewModels
{
    /// <summary>
    /// Hides a button of the selected orders (send all, delete) while an order is being modified or none is selected.
    /// </summary>
    internal class SendAllButtonStateConverter : IBindingValueConverter
    {
        public bool TryConvert(object value, Type valueType, IBindableEntity source, out object convertedValue)
        {
            bool converted = new SaveAsNewActiveConverter().TryConvert(value, valueType, source, out convertedValue);
            if (converted)
                convertedValue = !(bool)convertedValue;
            return converted;
        }
    }

    /// <summary>
    /// The send all button's text, with the number of the selected orders when there are several.
    /// </summary>
    internal class SendAllButtonTextConverter : IBindingValueConverter
    {
        public bool TryConvert(object value, Type valueType, IBindableEntity source, out object convertedValue)
        {
            convertedValue = null;
            if (source is not MultipleOrderEntryViewModel viewModel)
                return false;
            convertedValue = loc._("Send all", null, "OrderEntry");
            if (viewModel.SelectedOrders.Count > 1)
                convertedValue += $" ({viewModel.SelectedOrders.Count})";
            return true;
        }
    }
}
