/*
 * Two binding converters turn a MultipleOrderEntryViewModel, given as the binding source, into a
 * boolean active state and ignore the bound value. The base rule needs no order under modification
 * and at least one selected order. The derived class checks that base rule first, then needs more
 * than one non-"Market" order, with every connection involved allowing batch placement according
 * to the rules manager.
 */
using System;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.DataBinding;

namespace OrderEntryPanel.ViewModels
{
    internal class SaveAsNewActiveConverter:IBindingValueConverter
    {
        public bool TryConvert(object value, Type valueType, IBindableEntity source, out object convertedValue)
        {
            convertedValue = null;
            // Any other source makes the conversion fail, leaving convertedValue null.
            if(source is not MultipleOrderEntryViewModel psvm)
                return false;
            convertedValue = IsActive(psvm);
            return true;
        }

        private protected virtual bool IsActive(MultipleOrderEntryViewModel psvm) =>
            psvm.ModifyingOrder == null && psvm.SelectedOrders.Any(); 
    }

    internal class SendMultipleActiveConverter : SaveAsNewActiveConverter
    {
        private protected override bool IsActive(MultipleOrderEntryViewModel psvm)
        {
            // The base checks run first, so an order under modification or an empty selection
            // gives false without querying any connection rules.
            if (!base.IsActive(psvm))
                return false;
            // Orders whose OrderTypeId is "Market" do not count. For example, three selected
            // orders with one market order leave two valid orders, which can pass; two market
            // orders and one limit order leave one, which gives false.
            var validOrders = psvm.SelectedOrders.Where(o => o.OrderTypeId != "Market").ToArray();
            // Grouping by ConnectionId checks the rule once per distinct connection. An empty
            // validOrders passes All trivially but still fails the length test.
            return validOrders.GroupBy(o => o.ConnectionId).All(o => IsSupportingBatchOrders(o.Key)) && validOrders.Length > 1;
            
        }

        private static bool IsSupportingBatchOrders(string connection)
        {
            try
            {
                // Any exception from the connection lookup or the rule check, including a null
                // connection when reading c.Id, is caught and treated as not supported.
                var c = Core.Instance.Connections[connection];
                var res = Core.Instance.RulesManager.IsAllowed("AllowPlaceBatchOrders", c.Id);
                return res.Status == TradingOperationStatus.Allowed;
            }
            catch (Exception)
            {
                
            }
            return false;
        }
    }
}
