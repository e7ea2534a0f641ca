/*
 * Turns the assignment view model's current connection and exchange into a filter for a symbol
 * lookup control, or into no filter when neither is chosen. The result depends only on the bound
 * source and ignores the incoming value.
 */
using System;
using CustomSessionsManagerScreen.CustomSessionsAssignmentScreen;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace CustomSessionsManagerScreen.Convertors
{
    internal class SymbolLookupConvertor : IBindingValueConverter
    {
        public bool TryConvert(object value, Type valueType, IBindableEntity source, out object convertedValue)
        {
            // Set first so the out value is also null on the false path.
            convertedValue = null;

            if (source is not CustomSessionsAssignmentViewModel model)
                return false;

            if (model.ConnectionId == null && model.Exchange == null)
            {
                convertedValue = null;
                return true;
            }

            var symbolLookupViewControllerFilter = new SymbolLookupViewControllerFiltration
            {
                FiltrationType = SymbolLookupViewControllerFiltrationType.Exact,
            };

            // Connection and exchange each narrow the exact-match filter on their own. For
            // example, a connection with no exchange yields a filter that holds only that
            // connection id.
            if (model.ConnectionId != null)
            {
                symbolLookupViewControllerFilter.ConnectionIds = new()
                {
                    model.ConnectionId
                };
            }


            if (model.Exchange != null)
            {
                symbolLookupViewControllerFilter.ExchangesNames = new()
                {
                    model.Exchange.ExchangeName
                };
            }
            convertedValue = symbolLookupViewControllerFilter;

            return true;
        }
    }
}
