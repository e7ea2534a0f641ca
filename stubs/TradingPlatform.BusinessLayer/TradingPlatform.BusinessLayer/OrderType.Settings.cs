// Stand-in for the trading platform's API: the settings that an order of this type offers beyond price and quantity.
using System.Collections.Generic;
using TradingPlatform.BusinessLayer.Utils;

namespace TradingPlatform.BusinessLayer
{
    public abstract partial class OrderType
    {
        public virtual IList<SettingItem> GetOrderSettings(OrderRequestParameters parameters, FormatSettings formatSettings) => new List<SettingItem>();
    }
}
