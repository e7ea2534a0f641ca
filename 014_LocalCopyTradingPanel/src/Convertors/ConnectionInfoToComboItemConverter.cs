/*
 * Converts between a ConnectionInfo and a ComboItem in both directions: a connection becomes an
 * item labelled with its Name, and an item gives back the ConnectionInfo it holds.
 */
namespace LocalCopyTradingPanel.Convertors
{
    public class ConnectionInfoToComboItemConverter : TradingPlatform.BusinessLayer.DataBinding.IBindingValueConverter
    {
        public bool TryConvert(object value, System.Type valueType, TradingPlatform.BusinessLayer.DataBinding.IBindableEntity source, out object convertedValue)
        {
            convertedValue = null;
            if (value == null)
                return true;
            if (value is TradingPlatform.BusinessLayer.ConnectionInfo connectionInfo)
            {
                convertedValue = new TradingPlatform.PresentationLayer.Plugins.ViewControllers.ComboItem(connectionInfo.Name, connectionInfo);
                return true;
            }
            if (value is TradingPlatform.PresentationLayer.Plugins.ViewControllers.ComboItem comboItem)
            {
                convertedValue = comboItem.Value as TradingPlatform.BusinessLayer.ConnectionInfo;
                // An item holding anything other than a ConnectionInfo, null included, fails
                // rather than passing a wrong object on.
                return convertedValue != null;
            }
            return false;
        }
    }
}
