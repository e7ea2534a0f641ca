// Stand-in for the trading platform's API: a time in force as panels show it (with the expiration date of a GTD order).
using System;

namespace TradingPlatform.BusinessLayer
{
    public static partial class TimeInForceExtensions
    {
        public static string Format(this TimeInForce timeInForce, DateTime expirationTime = default) =>
            timeInForce == TimeInForce.GTD && expirationTime != default
                ? $"{timeInForce} {Core.Instance.TimeUtils.GetFormatedDateTime(Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(expirationTime))}"
                : timeInForce.ToString();
    }
}
