// Stand-in for the trading platform's API: an order entry model as settings (its order's symbol, account, order type
// and order settings, and its brackets mode); setting them gives the model its own copies of the order's settings.
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.OrderEntry
{
    public partial class OrderEntryModel
    {
        public IList<SettingItem> Settings
        {
            get
            {
                OrderRequestParameters parameters = this.OrderParameters;
                return new List<SettingItem>
                {
                    new SettingItemSymbol(nameof(parameters.Symbol), parameters?.Symbol),
                    new SettingItemAccount(nameof(parameters.Account), parameters?.Account),
                    new SettingItemString(nameof(parameters.OrderTypeId), parameters?.OrderTypeId),
                    new SettingItemGroup(nameof(parameters.AdditionalParameters), (parameters?.AdditionalParameters?.DeepCopy() ?? new List<SettingItem>()).ToList()),
                    new SettingItemInteger(nameof(BracketsMode), (int)(this.BracketsParameters?.BracketsMode ?? BracketsMode.Single)),
                };
            }
            set
            {
                this.OrderParameters = new PlaceOrderRequestParameters
                {
                    Symbol = value.GetValueOrDefault<Symbol>(null, nameof(OrderRequestParameters.Symbol)),
                    Account = value.GetValueOrDefault<Account>(null, nameof(OrderRequestParameters.Account)),
                    OrderTypeId = value.GetValueOrDefault<string>(null, nameof(OrderRequestParameters.OrderTypeId)),
                    AdditionalParameters = (value.GetValueOrDefault<IList<SettingItem>>(null, nameof(OrderRequestParameters.AdditionalParameters)) ?? new List<SettingItem>()).DeepCopy().ToList(),
                };
                this.BracketsParameters = new OrderEntryBracketsParameters { BracketsMode = (BracketsMode)value.GetValueOrDefault(0, nameof(BracketsMode)) };
            }
        }
    }
}
