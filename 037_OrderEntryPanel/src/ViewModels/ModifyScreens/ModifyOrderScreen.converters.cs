using System;
using OrderEntryPanel.ViewModels;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;

namespace OrderEntryPanel.ViewModels.ModifyScreens
{
    /// <summary>
    /// A control of the order's symbol is offered while the screen has a symbol.
    /// </summary>
    internal class SymbolConverter : IBindingValueConverter
    {
        public bool TryConvert(object value, Type valueType, IBindableEntity source, out object convertedValue)
        {
            convertedValue = value is Symbol;
            return true;
        }
    }

    /// <summary>
    /// The market/limit switch is offered while the screen has the order's account.
    /// </summary>
    internal class AccountMarginTypeConverter : IBindingValueConverter
    {
        public bool TryConvert(object value, Type valueType, IBindableEntity source, out object convertedValue)
        {
            convertedValue = null;
            if (source is not OrderEntryViewModel viewModel)
                return false;
            convertedValue = viewModel.Account != null;
            return true;
        }
    }
}
