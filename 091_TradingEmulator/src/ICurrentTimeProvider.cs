/*
 * Declares a source for the current date and time in UTC.
 */
using System;

namespace TradingEmulator;
internal interface ICurrentTimeProvider
{
    DateTime CurrentDateTimeUTC { get; }
}
