/*
 * Extension helpers for order requests. Dump renders an order as one line of text, and
 * CalculateAccountFill sizes a source order's quantity for another account. When the order type
 * has a balance calculator, that size comes from the calculator run on a retargeted clone, seeded
 * with the source's maximum quantity; otherwise the quantity is scaled by the ratio of the two
 * balances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;

namespace LocalCopyTradingPanel
{
    internal static class OrderRequestImpl
    {
        public static string Dump(this OrderRequestParameters e)
        {
            string clientId = Core.Instance.CustomAccountPropertiesProvider.GetProperty((object)e.Account, "ZerodhaClientId") as string;
            // The client id is appended in parentheses only when that custom property is a
            // non-empty string.
            string format = string.IsNullOrEmpty(clientId) ? e.Account.Name : $"{e.Account.Name} ({clientId})";
            return $"{e.Side} {e.Symbol.FormatQuantity(e.Quantity, true, false)} {e.Symbol.Name} {format}";
        }
        public static string Dump(this ModifyOrderRequestParameters e)
        {
            // The cast makes this call pick the OrderRequestParameters overload; without it the
            // call would resolve to this method again and recurse.
            return $"Edit {e.OrderId} {((OrderRequestParameters)e).Dump()}";
        }
        public static double CalculateAccountFill(this OrderRequestParameters e, Symbol symbol, Account account)
        {
            double quantity = e.Quantity;
            if (e.OrderType.BalanceCalculatorFactory != null)
            {
                double? currentFillPrice = e.OrderType?.GetFillPrice(e);
                if (!currentFillPrice.HasValue)
                    return quantity;
                // The clone is retargeted, so the calculator sizes for the other symbol and
                // account while the source request stays unchanged.
                OrderRequestParameters that = (OrderRequestParameters)e.Clone();
                that.Symbol = symbol;
                that.Account = account;
                IBalanceCalculator balanceCalculator = that.OrderType.BalanceCalculatorFactory?.Invoke(symbol, account);
                if (balanceCalculator == null)
                    return quantity;
                // The maximum is taken from the source order and seeded as Quantity before the
                // calculator recomputes the quantity for the target.
                ulong maxQuantity = e.GetMaxQuantity();
                IList<SettingItem> source = that.CreateOrderSettings();
                balanceCalculator.Populate(source.ToArray(), that);
                source.UpdateItemValue("Quantity", maxQuantity);
                balanceCalculator.CurrentFillPrice = currentFillPrice;
                balanceCalculator.OnOrderSettingChanged("Quantity", that);
                that.AdditionalParameters = source;
                return that.Quantity;
            }
            if (double.IsNaN(e.Account.Balance) || double.IsNaN(account.Balance))
                return quantity;
            // Example: a source balance of 10000, a target balance of 5000 and a quantity of 4
            // give 2, rounded to the symbol's lot step.
            double balanceRatio = account.Balance / e.Account.Balance;
            return CoreMath.RoundToIncrement(quantity * balanceRatio, symbol.LotStep);
        }
        private static ulong GetMaxQuantity(this OrderRequestParameters e)
        {
            IBalanceCalculator balanceCalculator = e.OrderType.BalanceCalculatorFactory?.Invoke(e.Symbol, e.Account);
            if (balanceCalculator == null)
                return 0;
            IList<SettingItem> settings = e.CreateOrderSettings();
            balanceCalculator.Populate(settings.ToArray(), e);
            // The Quantity setting is read back after the calculator handles a SetMaxQuantity
            // change, and 0 is returned when there is no calculator.
            balanceCalculator.OnOrderSettingChanged("SetMaxQuantity", e);
            return settings.GetValue<ulong>(new string[]
            {
                "Quantity"
            });
        }
        private static IList<SettingItem> CreateOrderSettings(this OrderRequestParameters e)
        {
            IList<SettingItem> target = e.OrderType.GetOrderSettings(e, new FormatSettings()
            {
                DisplayQuantityInLots = true
            });
            // Additional parameters are copied in first, so the explicit fields set below override
            // same-named entries; NaN prices are skipped and keep their existing values.
            target.UpdateValues((IEnumerable<SettingItem>)e.AdditionalParameters, false, Array.Empty<string>());
            if (!double.IsNaN(e.Price))
                target.UpdateItemValue("Price", e.Price);
            if (!double.IsNaN(e.TriggerPrice))
                target.UpdateItemValue("StopPrice (Trigger)", e.TriggerPrice);
            if (!double.IsNaN(e.TrailOffset))
                target.UpdateItemValue("TrailOffset", e.TrailOffset);
            target.UpdateItemValue("Quantity", e.Quantity);
            target.UpdateItemValue("Direction", (int)e.Side);
            target.UpdateItemValue("TimeInforce", (int)e.TimeInForce);
            target.UpdateItemValue("ExpirationTime", e.ExpirationTime);
            target.UpdateItemValue("Comment", e.Comment);
            return target;
        }
    }
}
