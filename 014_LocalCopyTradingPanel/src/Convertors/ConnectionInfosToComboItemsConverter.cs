/*
 * Builds a new list of ComboItem from any sequence of ConnectionInfo, labelling each with the
 * connection's Name and keeping the connection itself as the item's value.
 */
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace LocalCopyTradingPanel.Convertors
{
    public class ConnectionInfosToComboItemsConverter : TradingPlatform.BusinessLayer.DataBinding.IBindingValueConverter
    {
        public bool TryConvert(object value, System.Type valueType, TradingPlatform.BusinessLayer.DataBinding.IBindableEntity source, out object convertedValue)
        {
            convertedValue = null;
            // A null or non-matching value fails with a null result rather than an empty list.
            if (value is not System.Collections.Generic.IEnumerable<TradingPlatform.BusinessLayer.ConnectionInfo> aCInfos)
                return false;
            convertedValue = aCInfos.Select(e => new TradingPlatform.PresentationLayer.Plugins.ViewControllers.ComboItem(e.Name, e)).ToList();
            return true;
        }
    }
}
