/*
 * Translates platform types into IxtaRo API values and back. History aggregation becomes a
 * base/multiplier pair, IxtaRo order statuses map onto platform OrderStatus values, and IxtaRo
 * order types map to strings from StringTable. Each mapping is a stateless switch. Unlisted
 * statuses and types fall back to Unspecified or Unknown, while an unsupported base period throws.
 */
using SyteNo.API.REST.Models;
using SyteNo.API.REST.Requests;
using System;
using System.Reflection;
using TradingPlatform.BusinessLayer;
using static SyteNo.StringTable;

namespace SyteNo
{
    [Obfuscation(Exclude = true)]
    internal static class IxtaRoExtension
    {
        /// <summary>
        /// Base is the PeriodType code of the base period and Multiplier is the platform's period
        /// multiplier; a 5-minute aggregation yields Base (int)PeriodType.MINUTE and Multiplier 5.
        /// </summary>
        public static (int Base, int Multiplier) GetAggregationData(HistoryAggregation historyAggregation)
        {
            int periodId = historyAggregation.GetPeriod.PeriodMultiplier;
            int periodMultiplier = 1;

            switch (historyAggregation.GetPeriod.BasePeriod)
            {
                case BasePeriod.Second:
                    periodMultiplier = (int)PeriodType.SECOND;
                    break;
                case BasePeriod.Minute:
                    periodMultiplier = (int)PeriodType.MINUTE;
                    break;
                case BasePeriod.Hour:
                    periodMultiplier = (int)PeriodType.HOUR;
                    break;
                case BasePeriod.Day:
                    periodMultiplier = (int)PeriodType.DAY;
                    break;
                case BasePeriod.Week:
                    periodMultiplier = (int)PeriodType.WEEK;
                    break;
                case BasePeriod.Month:
                    periodMultiplier = (int)PeriodType.MONTH;
                    break;
                // Any BasePeriod outside the six listed throws ArgumentException, so callers must
                // request only those periods.
                default:
                    throw new ArgumentException(_Unknown_HistoryAggregation());
            }

            return (Base: periodMultiplier, Multiplier: periodId);
        }

        public static OrderStatus GetOrderStatus(this IxtaRoOrderStatus status)
        {
            switch (status)
            {
                case IxtaRoOrderStatus.Open:
                    return OrderStatus.Opened;
                case IxtaRoOrderStatus.Filled:
                    return OrderStatus.Filled;
                case IxtaRoOrderStatus.Cancelled:
                    return OrderStatus.Cancelled;
                case IxtaRoOrderStatus.Expired:
                    return OrderStatus.Inactive;
                case IxtaRoOrderStatus.Rejected:
                    return OrderStatus.Refused;
                // Pending is reported as Opened, so the platform cannot tell it from Open. Expired
                // likewise maps to Inactive rather than Cancelled.
                case IxtaRoOrderStatus.Pending:
                    return OrderStatus.Opened;
                case IxtaRoOrderStatus.None:
                default:
                    return OrderStatus.Unspecified;
            }
        }

        public static string GetOrderTypeId(this IxtaRoOrderType type)
        {
            switch (type)
            {
                case IxtaRoOrderType.Limit:
                    return _Limit_();
                case IxtaRoOrderType.Market:
                    return Market();
                case IxtaRoOrderType.StopLimit:
                    return _Stop_Limit_();
                case IxtaRoOrderType.Stop:
                    return _Stop();
                case IxtaRoOrderType.TrailingStop:
                    return _Trailing_Stop_();
                // None, Unknown and any member not listed above all share this branch.
                case IxtaRoOrderType.Unknown:
                default:
                    return Unknown();
            }
        }
    }
}
