/*
 * Extends the platform's stock order types with extra settings for order trigger, delayed start
 * and cancellation, and adds licence rules and log formatting for the connector. Each settings
 * helper has a pair of overloads: one builds the SettingItems that the order types append in
 * GetOrderSettings, and one later reads the user's values back from
 * OrderRequestParameters.AdditionalParameters into an OrderParams. The pairs are linked only by
 * the string keys, so a builder and its reader must use the same key. The logging extensions turn
 * order objects into one-line text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Runtime.CompilerServices;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.BusinessLayer.Utils;
using System.Collections.Concurrent;
using com.omnesys.rapi;

namespace GarmevioVendor
{
    /// <summary>
    /// Market-if-touched variant that appends, after the base items, the trigger condition and
    /// price selectors, the reject-delay checkbox and the cancelling items. Unlike the stop, limit
    /// and market types, it adds no BookThreadID text item.
    /// </summary>
    internal class RtOrderType_CrossMarketIfTouched : MarketIfTouchedOrderType
    {
        public RtOrderType_CrossMarketIfTouched(params TimeInForce[] allowedTimeInForce)
            : base(allowedTimeInForce) { }

        public override IList<SettingItem> GetOrderSettings(OrderRequestParameters parameters, TradingPlatform.BusinessLayer.Utils.FormatSettings formatSettings)
        {
            var items = base.GetOrderSettings(parameters, formatSettings);
            items.AddRange(TriggerSettings.TriggerOrderSettings());
            items.AddRange(DelayStartSettings.DelayStart());
            items.AddRange(CancellingSettings.DelayAndCancellingSettings());
            return items;
        }
    }

    /// <summary>
    /// Limit-if-touched counterpart of the cross market-if-touched type, appending the same
    /// trigger, delay-start and cancelling items to the base list.
    /// </summary>
    internal class FlexibleOrderType_CrossLimitIfTouched : LimitIfTouchedOrderType
    {
        public FlexibleOrderType_CrossLimitIfTouched(params TimeInForce[] allowedTimeInForce)
            : base(allowedTimeInForce) { }

        public override IList<SettingItem> GetOrderSettings(OrderRequestParameters parameters, TradingPlatform.BusinessLayer.Utils.FormatSettings formatSettings)
        {
            var items = base.GetOrderSettings(parameters, formatSettings);
            items.AddRange(TriggerSettings.TriggerOrderSettings());
            items.AddRange(DelayStartSettings.DelayStart());
            items.AddRange(CancellingSettings.DelayAndCancellingSettings());
            return items;
        }
    }

    /// <summary>
    /// Stop type that adds a free-text BookThreadID item at sort index 30, which is the same index
    /// the reject-delay checkbox uses, followed by the cancelling items.
    /// </summary>
    internal sealed class RtOrderType_Stop : StopOrderType
    {
        public RtOrderType_Stop(params TimeInForce[] allowedTimeInForce)
            : base(allowedTimeInForce) { }

        public override IList<SettingItem> GetOrderSettings(OrderRequestParameters parameters, TradingPlatform.BusinessLayer.Utils.FormatSettings formatSettings)
        {
            var items = base.GetOrderSettings(parameters, formatSettings);
            items.Add(new SettingItemString(Messages.BookThreadID, string.Empty) { SortIndex = 30 });
            items.AddRange(DelayStartSettings.DelayStart());
            items.AddRange(CancellingSettings.DelayAndCancellingSettings());
            return items;
        }
    }

    internal sealed class RtOrderType_StopLimit : StopLimitOrderType
    {
        public RtOrderType_StopLimit(params TimeInForce[] allowedTimeInForce)
            : base(allowedTimeInForce) { }

        public override IList<SettingItem> GetOrderSettings(OrderRequestParameters parameters, TradingPlatform.BusinessLayer.Utils.FormatSettings formatSettings)
        {
            var items = base.GetOrderSettings(parameters, formatSettings);
            items.Add(new SettingItemString(Messages.BookThreadID, string.Empty) { SortIndex = 30 });
            items.AddRange(DelayStartSettings.DelayStart());
            items.AddRange(CancellingSettings.DelayAndCancellingSettings());
            return items;
        }
    }


    internal sealed class RtOrderType_Limit : LimitOrderType
    {
        public RtOrderType_Limit(params TimeInForce[] allowedTimeInForce)
            : base(allowedTimeInForce) { }

        public override IList<SettingItem> GetOrderSettings(OrderRequestParameters parameters, TradingPlatform.BusinessLayer.Utils.FormatSettings formatSettings)
        {
            var items = base.GetOrderSettings(parameters, formatSettings);
            items.Add(new SettingItemString(Messages.BookThreadID, string.Empty) { SortIndex = 30 });
            items.AddRange(DelayStartSettings.DelayStart());
            items.AddRange(CancellingSettings.DelayAndCancellingSettings());
            return items;
        }
    }

    /// <summary>
    /// Market type that leaves out the DelayStart item, so the reject-delay checkbox is never
    /// offered for market orders.
    /// </summary>
    internal sealed class RtOrderType_Market : MarketOrderType
    {
        public RtOrderType_Market(params TimeInForce[] allowedTimeInForce)
            : base(allowedTimeInForce) { }

        public override IList<SettingItem> GetOrderSettings(OrderRequestParameters parameters, TradingPlatform.BusinessLayer.Utils.FormatSettings formatSettings)
        {
            var items = base.GetOrderSettings(parameters, formatSettings);
            items.Add(new SettingItemString(Messages.BookThreadID, string.Empty) { SortIndex = 30 });
            items.AddRange(CancellingSettings.DelayAndCancellingSettings());
            return items;
        }
    }

    /// <summary>
    /// Integration description that keeps the base rules and appends three licence rules, each set
    /// to true.
    /// </summary>
    internal class LicensedGarmevioVendor : IntegrationWithDescription
    {
        public override IList<MessageRule> GetRules(CancellationToken token)
        {
            var rules = base.GetRules(token);

            rules.AddRange(new[]
                {
                    new LicenceMessageRule
                    {
                        Name = Messages.LoadLateOrdersAsInactive,
                        Value = true,
                    },
                    new LicenceMessageRule
                    {
                        Name = Messages.ClientDownOnLogoff,
                        Value = true,
                    },
                    new LicenceMessageRule
                    {
                        Name = Messages.PositionsClosingVisualization,
                        Value = true,
                    },

                });

            return rules;
        }

    }

    /// <summary>
    /// These constants serve both as the setting names read back by GetItemByPath and as
    /// localization keys, so renaming one changes the lookup key as well as the label.
    /// </summary>
    static class CancellingSettings
    {
        public const string CancelAfterSecondsType = "Cancelling type";
        public const string CancelAfterSeconds = "Cancel at";
        public const string CancelAtSsboe = "Cancel at time";

        private const string LocalizationGroup = "Order cancelling";

        /// <summary>
        /// Builds three items: a selector at sort index 50 that defaults to None (value 0), an
        /// integer seconds field at 60 and a date-time field at 70. Visibility relations tie each
        /// of the two fields to one selector choice, so only one of them is shown at a time.
        /// </summary>
        internal static IList<SettingItem> DelayAndCancellingSettings()
        {
            var items = new List<SettingItem>();
            var cancelTimeTypes = new List<SelectItem> {

                    new SelectItem(nameof(CancellingTypes.None), 0),
                    new SelectItem(nameof(CancellingTypes.CancelAfterSeconds), 1),
                    new SelectItem(nameof(CancellingTypes.CancelAtCustomTime), 2),

                };


            items.Add(new SettingItemSelectorLocalized(CancelAfterSecondsType, cancelTimeTypes.First(), cancelTimeTypes, 50)
            {
                Text = loc._(CancelAfterSecondsType, null, LocalizationGroup),
            });
            // Shown only when the second choice (value 1) is selected; its value is later copied
            // as whole seconds into CancelAfter.
            items.Add(new SettingItemInteger(CancelAfterSeconds, 0)
            {
                Text = loc._(CancelAfterSeconds, null, LocalizationGroup),
                SortIndex = 60,
                Minimum = 1,
                Relation = new SettingItemRelationVisibility(CancelAfterSecondsType, cancelTimeTypes[1])
            });

            // Shown only for the custom-time choice. If the user never picks a time, the default
            // DateTime is left and no cancel time is sent.
            items.Add(new SettingItemDateTime(CancelAtSsboe, default(DateTime))
            {
                Text = loc._(CancelAtSsboe, null, LocalizationGroup),
                SortIndex = 70,
                Relation = new SettingItemRelationVisibility(CancelAfterSecondsType, cancelTimeTypes[2])
            });
            return items;
        }


        /// <summary>
        /// The numeric values match the boxed int values of the SelectItems, which the reader
        /// compares against 1 and 2; the builder uses the names only as labels.
        /// </summary>
        public enum CancellingTypes { None = 0, CancelAfterSeconds = 1, CancelAtCustomTime = 2 }

        /// <summary>
        /// Turns the selector's value into flags: 1 sets CancelAfterFlag only, 2 sets both
        /// CancelSsboeFlag and CancelUsecsFlag, and 0 clears all three. If the selector item is
        /// missing, the flags keep whatever the OrderParams already held. The values are filled in
        /// only for the flags that are set.
        /// </summary>
        internal static void DelayAndCancellingSettings(OrderRequestParameters parameters, OrderParams orderParams)
        {
            if ((parameters.AdditionalParameters.GetItemByPath(CancelAfterSecondsType) as SettingItemSelectorLocalized) is { } cancelTypeMessageLocalizable)
            {
                if (cancelTypeMessageLocalizable.Value is SelectItem cancelTypeMessageSelect)
                {
                    // The SelectItem values were boxed as int, so the (int) unbox matches; boxing
                    // any other numeric type here would throw.
                    orderParams.CancelAfterFlag = (int)cancelTypeMessageSelect.Value == 1;
                    orderParams.CancelSsboeFlag = (int)cancelTypeMessageSelect.Value == 2;
                    orderParams.CancelUsecsFlag = (int)cancelTypeMessageSelect.Value == 2;
                }
            }
            if (orderParams.CancelAfterFlag)
            {
                if ((parameters.AdditionalParameters.GetItemByPath(CancelAfterSeconds) as SettingItemInteger) is { } CancelAfterSecondsSel)
                {
                    orderParams.CancelAfter = (int)CancelAfterSecondsSel.Value;
                }
            }
            if (orderParams.CancelSsboeFlag)
            {
                // The date-time item must exist and differ from default(DateTime). For example,
                // picking custom time but leaving the field untouched fails this test and goes to
                // the else branch.
                if ((parameters.AdditionalParameters.GetItemByPath(CancelAtSsboe) as SettingItemDateTime) is { } CancelSsboeSel && (DateTime)CancelSsboeSel.Value != default(DateTime))
                {
                    // new DateTimeOffset(DateTime) uses a zero offset for UTC values and the local
                    // zone offset otherwise, so an unspecified-kind value picked in the UI is
                    // treated as local time before it becomes Unix seconds.
                    orderParams.CancelSsboe = (int)new DateTimeOffset((DateTime)CancelSsboeSel.Value).ToUnixTimeSeconds();
                    // The sub-second part comes from the Microseconds() extension and goes into
                    // CancelUsecs, beside the whole seconds in CancelSsboe.
                    orderParams.CancelUsecs = (int)((DateTime)CancelSsboeSel.Value).Microseconds();
                }
                else
                {
                    // Clears both time flags so an order with custom-time cancelling but no chosen
                    // time is sent without any cancel time.
                    orderParams.CancelSsboeFlag = false;
                    orderParams.CancelUsecsFlag = false;
                }
            }
        }
    }

    static class DelayStartSettings
    {
        private const string LocalizationGroup = "Order delay start";

        /// <summary>
        /// A single checkbox keyed "ToMarketOnReject", unchecked by default; its reader looks it up
        /// by the same literal key.
        /// </summary>
        internal static IList<SettingItem> DelayStart()
        {
            var items = new List<SettingItem>();
            items.Add(new SettingItemBoolean("ToMarketOnReject", false)
            {
                Text = loc._("Delay event trigger with On Reject Time-In-Force", null, LocalizationGroup),
                SortIndex = 30
            });
            return items;
        }
        /// <summary>
        /// When the box exists and is checked, a fixed code string is written to ToMarketOnReject.
        /// If it is unchecked or missing, the field is left as it was.
        /// </summary>
        internal static void DelayStart(OrderRequestParameters parameters, OrderParams orderParams)
        {
            if (parameters.AdditionalParameters.GetItemByPath("ToMarketOnReject") is SettingItemBoolean toMarketOnReject && (bool)toMarketOnReject.Value)
            {
                orderParams.ToMarketOnReject = "ER,ON,AO";
            }
        }
    }

    static class TriggerSettings
    {
        private const string LocalizationGroup = "Order trigger";

        /// <summary>
        /// The comparison choices carry boxed uint values, which the reader unboxes as uint. Their
        /// list order sets the UI order and does not match the numeric order.
        /// </summary>
        internal static IList<SettingItem> TriggerOrderSettings()
        {
            var cmpTypes = new List<SelectItem>
            {
                new SelectItem(loc._("Last Trade", null, LocalizationGroup), 1u),
                new SelectItem(loc._("Greater Or Equal", null, LocalizationGroup), 3u),
                new SelectItem(loc._("Greater", null, LocalizationGroup), 5u),
                new SelectItem(loc._("Less Or Equal", null, LocalizationGroup), 2u),
                new SelectItem(loc._("Less", null, LocalizationGroup), 4u),
                new SelectItem(loc._("Bid Update", null, LocalizationGroup), 0u),
                new SelectItem(loc._("Ask Update", null, LocalizationGroup), 6u),
                new SelectItem(loc._("Bid", null, LocalizationGroup), 7u),
                new SelectItem(loc._("Ask", null, LocalizationGroup), 8u)
            };

            var priceTypes = new List<SelectItem>();
            priceTypes.Add(new SelectItem(loc._("Best Ask", null, LocalizationGroup), Constants.PRICE_ID_BEST_ASK));
            priceTypes.Add(new SelectItem(loc._("Best Bid", null, LocalizationGroup), Constants.PRICE_ID_BEST_BID));
            priceTypes.Add(new SelectItem(loc._("Last Trade", null, LocalizationGroup), Constants.PRICE_ID_TRADE));

            var items = new List<SettingItem>();

            // Both selectors default to their first entry: "Last Trade" for the condition and
            // "Best Ask" for the price.
            items.Add(new SettingItemSelectorLocalized(MessagesEx.TriggerConditions, cmpTypes.FirstOrDefault(), cmpTypes) { Text = loc._("Trigger Conditions", null, LocalizationGroup), SortIndex = 10 });
            items.Add(new SettingItemSelectorLocalized(MessagesEx.TriggerPriceID, priceTypes.FirstOrDefault(), priceTypes) { Text = loc._("Trigger PriceID", null, LocalizationGroup), SortIndex = 20 });


            return items;
        }

        /// <summary>
        /// The trigger instrument is always set to the order's own exchange and symbol before the
        /// condition and price choices are read.
        /// </summary>
        internal static void TriggerOrderSettings(OrderRequestParameters parameters, OrderParams orderParams, RefDataInfo instrument)
        {
            orderParams.TriggerExchange = instrument.Exchange;
            orderParams.TriggerSymbol = instrument.Symbol;
            
            if ((parameters.AdditionalParameters.GetItemByPath(MessagesEx.TriggerConditions) as SettingItemSelectorLocalized) is { } CmpType)
            {
                // A boxed uint has to be unboxed as uint before it is converted to int; a direct
                // (int) cast on the object would throw InvalidCastException.
                orderParams.TriggerCmpOperator = (CmpOperator)(int)(uint)(CmpType.Value as SelectItem).Value;
            }
            if ((parameters.AdditionalParameters.GetItemByPath(MessagesEx.TriggerPriceID) as SettingItemSelectorLocalized) is { } PriceType)
            {
                // The price value is unboxed directly as int, so the Constants PRICE_ID values
                // must be boxed as int for this cast to succeed.
                orderParams.TriggerPriceId = (int)(PriceType.Value as SelectItem).Value;
            }
        }
    }

    /// <summary>
    /// Extension methods that format order requests, modifications and order lines as single log
    /// lines.
    /// </summary>
    static class OrderInterpolatedStringHandlers
    {
        public static string Print(this OrderParams order)
        {
            // The leading String.Empty leaves the text starting with a space before Context, and a
            // null Account prints as an empty AccountId.
            return $"{String.Empty} {order.Context} Account: {order.Account?.AccountId} Symbol: {order.Symbol} OrderType: {order.OrderType} BuySellType: {order.BuySellType} Qty: {order.Qty} Price: {order.Price} Trigger: {order.TriggerPrice}";
        }

        public static string Print(this ModifyOrderParams order)
        {
            return $"{String.Empty} {order.Context} Ref: {order.OrderNum} Account: {order.Account?.AccountId} Symbol: {order.Symbol} OrderType: {order.OrderType}  Qty: {order.Qty} Price: {order.Price} Trigger: {order.TriggerPrice}";
        }
        public static string Print(this LineInfo order)
        {
            // The side is mapped through GarmevioVendor.ToSide, and the quantity comes from
            // TotalOrderQty rather than from a single raw field.
            return $"{String.Empty} {order.Context} Ref: {order.OrderNum} Status: {order.Status} Account: {order.Account?.AccountId} Symbol: {order.Symbol} OrderType: {order.OrderType} BuySellType: {GarmevioVendor.ToSide(order.BuySellType)} Qty: {order.TotalOrderQty()} Price: {order.PriceToFill} Trigger: {order.TriggerPrice}";
        }

        /// <summary>
        /// Returns the larger of the requested quantity and filled plus unfilled. For example,
        /// QuantityToFill 0 with Filled 3 and Unfilled 2 gives 5, and QuantityToFill 10 with Filled
        /// 4 and Unfilled 0 gives 10.
        /// </summary>
        public static double TotalOrderQty(this LineInfo order)
        {
             return Math.Max(order.QuantityToFill, order.Filled + order.Unfilled);
        }
    }
}
