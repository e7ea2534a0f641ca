/*
 * Extends PlaceOrderRequestParameters with a unique id and a saved-group id, so that a set of
 * order parameters can be stored, serialized and compared by id. Settings wraps the inherited
 * parameters in a single "parameters" item and restores them through UpdateFrom. The step methods
 * move quantity by the symbol's lot step, and price and trigger price by its tick size. They do
 * nothing while no symbol is set.
 */
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils.Extensions;

namespace OrderEntryPanel.Model.Settings.Common
{
    internal class OrderParameterStorage : PlaceOrderRequestParameters, IUniqueID, ICustomizable
    {
        public string UniqueId { get; private set; }

        /// <summary>
        /// New storages start in NoGroupId until they are assigned to a group.
        /// </summary>
        public string SavedGroupId { get; set; }

        public IList<SettingItem> Settings
        {
            get
            {
                return [
                    new SettingItemString("id", UniqueId),
                    new SettingItemString("savedGroupId", SavedGroupId),
                    new SettingItemOrderRequestParameters("parameters", this)
                    ];
            }
            set
            {
                UniqueId = value.GetValue<string>("id");
                SavedGroupId = value.GetValue<string>("savedGroupId");
                // A missing "parameters" item leaves the inherited values as they were.
                var parameters = value.GetValue<PlaceOrderRequestParameters>("parameters");
                if (parameters != null)
                    UpdateFrom(parameters);
            }
        }

        public OrderParameterStorage()
        {
        }

        public OrderParameterStorage(OrderRequestParameters orderRequestParameters) : base()
        {
            UniqueId = Guid.NewGuid().ToShortString();
            SavedGroupId = Integration.SavedOrderConstants.NoGroupId;
            // Fills the inherited fields from the given request parameters after the new id and
            // group are set.
            UpdateFrom(orderRequestParameters);
        }

        public void IncreaseQty()
        {
            if (Symbol is null)
                return;

            // With LotStep 0.1, MaxLot 1 and quantity 0.95, the sum 1.05 is clamped to 1.
            Quantity += Symbol.LotStep;
            Quantity = Math.Min(Quantity, Symbol.MaxLot);
        }

        public void DecreaseQty()
        {
            if (Symbol is null)
                return;

            // The quantity is clamped at MinLot, so decreasing at the minimum leaves it unchanged.
            Quantity -= Symbol.LotStep;
            Quantity = Math.Max(Quantity, Symbol.MinLot);
        }

        public void IncreasePrice()
        {
            // A NaN price is treated as unset and is not stepped; increases have no upper bound.
            if (Symbol is null || double.IsNaN(Price))
                return;

            Price += Symbol.TickSize;
        }

        public void DecreasePrice()
        {
            if (Symbol is null || double.IsNaN(Price))
                return;

            Price -= Symbol.TickSize;
            // The price never drops below one tick: with TickSize 0.25 and price 0.25, the result
            // 0 becomes 0.25.
            Price = Math.Max(Price, Symbol.TickSize);
        }

        public void IncreaseTriggerPrice()
        {
            if (Symbol is null || double.IsNaN(TriggerPrice))
                return;

            TriggerPrice += Symbol.TickSize;
        }

        public void DecreaseTriggerPrice()
        {
            if (Symbol is null || double.IsNaN(TriggerPrice))
                return;

            TriggerPrice -= Symbol.TickSize;
            TriggerPrice = Math.Max(TriggerPrice, Symbol.TickSize);
        }

        public bool Equals(OrderParameterStorage other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;
            
            // Equality uses only UniqueId, so two storages with the same id are equal even when
            // their parameters differ.
            return UniqueId == other.UniqueId;
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
                return false;
            
            if (ReferenceEquals(this, obj))
                return true;
            
            // The types must match exactly, so an instance of a derived type never equals a base
            // instance.
            if (obj.GetType() != GetType())
                return false;
            
            return Equals((OrderParameterStorage) obj);
        }

        public override int GetHashCode()
        {
            // Hashing requires UniqueId to be set, either by the id constructor or through
            // Settings. It matches Equals by hashing only the id.
            return UniqueId.GetHashCode();
        }
    }
}
