// Stand-in for the trading platform's API: the settings that an order of this type offers: its side, quantity (in
// units unless shown in lots), the prices that its behavior needs, and its time in force, from the request's values.
using System.Collections.Generic;
using TradingPlatform.BusinessLayer.Utils;

namespace TradingPlatform.BusinessLayer
{
    public abstract partial class OrderType
    {
        public virtual IList<SettingItem> GetOrderSettings(OrderRequestParameters parameters, FormatSettings formatSettings)
        {
            if (parameters == null)
                return new List<SettingItem>();
            double lotSize = formatSettings?.DisplayQuantityInLots == false && parameters.Symbol != null ? parameters.Symbol.LotSize : 1;
            var settings = new List<SettingItem>
            {
                new SettingItemObject(SideSettingName, parameters.Side, 10),
                new SettingItemDouble(QuantitySettingName, parameters.Quantity * lotSize, 20),
            };
            if (this.Behavior is OrderTypeBehavior.Limit or OrderTypeBehavior.StopLimit)
                settings.Add(new SettingItemDouble(PriceSettingName, parameters.Price, 30));
            if (this.Behavior is OrderTypeBehavior.Stop or OrderTypeBehavior.StopLimit)
                settings.Add(new SettingItemDouble(TriggerPriceSettingName, parameters.TriggerPrice, 40));
            if (this.Behavior is OrderTypeBehavior.TrailingStop)
                settings.Add(new SettingItemDouble(TrailOffsetSettingName, parameters.TrailOffset, 40));
            settings.Add(new SettingItemObject(TimeInForceSettingName, parameters.TimeInForce, 50));
            return settings;
        }
    }
}
