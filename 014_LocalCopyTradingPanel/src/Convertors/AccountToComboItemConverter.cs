/*
 * Converts between an Account and the ComboItem a combo box shows, in both directions: an Account
 * becomes an item labelled with its current name, and an item gives back the Account it holds.
 */
using TradingPlatform.BusinessLayer;

namespace LocalCopyTradingPanel.Convertors
{
    public class AccountToComboItemConverter : TradingPlatform.BusinessLayer.DataBinding.IBindingValueConverter
    {
        public bool TryConvert(object value, System.Type valueType, TradingPlatform.BusinessLayer.DataBinding.IBindableEntity source, out object convertedValue)
        {
            convertedValue = null;
            // A null value counts as success with a null result, so an empty selection converts to
            // null rather than failing.
            if (value == null)
                return true;
            if (value is TradingPlatform.BusinessLayer.Account account)
            {
                convertedValue = new TradingPlatform.PresentationLayer.Plugins.ViewControllers.ComboItem(account.GetCurrentName(), account);
                return true;
            }
            if (value is TradingPlatform.PresentationLayer.Plugins.ViewControllers.ComboItem comboItem)
            {
                convertedValue = comboItem.Value as TradingPlatform.BusinessLayer.Account;
                return convertedValue != null;
            }
            return false;
        }
    }
}
