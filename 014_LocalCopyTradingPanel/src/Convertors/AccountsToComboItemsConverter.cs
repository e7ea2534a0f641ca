/*
 * Turns any sequence of Account into a new list of ComboItem, each labelled with the account's
 * current name and holding the account itself. Anything else, null included, fails with a null
 * result.
 */
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace LocalCopyTradingPanel.Convertors
{
    public class AccountsToComboItemsConverter : TradingPlatform.BusinessLayer.DataBinding.IBindingValueConverter
    {
        public bool TryConvert(object value, System.Type valueType, TradingPlatform.BusinessLayer.DataBinding.IBindableEntity source, out object convertedValue)
        {
            convertedValue = null;
            if (value is not System.Collections.Generic.IEnumerable<TradingPlatform.BusinessLayer.Account> accounts)
                return false;
            convertedValue = accounts.Select(e => new TradingPlatform.PresentationLayer.Plugins.ViewControllers.ComboItem(e.GetCurrentName(), e)).ToList();
            return true;
        }
    }
}
