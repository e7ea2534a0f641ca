/*
 * Turns a bound Symbol into a connection id. A synthetic symbol with exactly one leg connection id
 * maps to that id, and every other symbol maps to its own ConnectionId. Values that are not
 * Symbols fail the conversion.
 */
using System;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;

namespace OrderEntryPanel.ViewModels
{
    internal class SymbolConnectionConverter:IBindingValueConverter
    {
        public bool TryConvert(object value, Type valueType, IBindableEntity source, out object convertedValue)
        {
            convertedValue = null;
            if(value is not Symbol s)
                return false;

            // Synthetic symbols whose legs span zero or several connection ids fall through to the
            // symbol's own ConnectionId.
            if (s.SymbolType == SymbolType.Synthetic && s is Synthetic { LegsConnectionsIds.Length: 1 } syn)
                convertedValue = syn.LegsConnectionsIds.First();
            else
                convertedValue = s.ConnectionId;
            return true;
        }
    }
}
