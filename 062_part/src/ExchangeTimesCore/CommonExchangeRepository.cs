/*
 * Holds a fixed table of trading sessions, built once in the constructor as a list of
 * ExchangeTimeInfo entries. Each entry pairs a group value and a name value with an opening
 * TimeSpan, a closing TimeSpan and a TradingPlatform time zone. The entries fall into four
 * contiguous groups. Readers of Repository see the groups and their members in the order they are
 * added here, because a List keeps insertion order. The list sits behind a public settable
 * property, so callers may read, change or replace it, and Dispose clears whichever list the
 * property holds at that moment.
 */
using System;
using ExchangeTimesPanel;
using System.Collections.Generic;

namespace ExchangeTimesCore;

// Repository with exchanges

internal class CommonExchangeRepository : IDisposable
{
    /// <summary>
    /// Each session begins and ends in the exchange's own zone. Every end here is later than its
    /// begin, so none is treated as overnight.
    /// </summary>
    public List<ExchangeTimeInfo> Repository { get; set; }

    /// <summary>
    /// Each entry resolves its zone through TimeZoneInfo.FindSystemTimeZoneById, which throws
    /// TimeZoneNotFoundException when the id is unknown on the host. One missing id therefore makes
    /// the whole constructor throw, and Repository is never assigned. Entries that share a zone id
    /// each do their own lookup and build their own TimeZone object. Times are wall-clock times in
    /// that zone, with seconds always zero. For example, the first entry runs from 9:30 to 16:00, a
    /// span of 6 hours 30 minutes, and an entry set from 9:00 to 13:00 gives 4 hours.
    /// </summary>
    public CommonExchangeRepository()
    {
        // Within each group, only the first entry wraps the group value in loc.key. The rest pass
        // the raw value. Group comparisons in the view model use these strings exactly as stored.
        Repository = new List<ExchangeTimeInfo>
        {
            new ExchangeTimeInfo(
                TradingPlatform.BusinessLayer.loc.key(a.k.쓝()),
                a.k.쒙(),
                new System.TimeSpan(hours: 9, minutes: 30, seconds: 0),
                new System.TimeSpan(hours: 16, minutes: 0, seconds: 0),
                new TradingPlatform.BusinessLayer.TimeZone(TradingPlatform.BusinessLayer.TimeZoneType.Offset,
                    TimeZoneInfo.FindSystemTimeZoneById(a.k.쓍()))),

            new ExchangeTimeInfo(
                a.k.쓝(),
                a.k.쓞(),
                new System.TimeSpan(hours: 9, minutes: 30, seconds: 0),
                new System.TimeSpan(hours: 16, minutes: 0, seconds: 0),
                new TradingPlatform.BusinessLayer.TimeZone(TradingPlatform.BusinessLayer.TimeZoneType.Offset,
                    TimeZoneInfo.FindSystemTimeZoneById(a.k.쓍()))),

            new ExchangeTimeInfo(
                a.k.쓝(),
                a.k.쓐(),
                new System.TimeSpan(hours: 9, minutes: 30, seconds: 0),
                new System.TimeSpan(hours: 16, minutes: 0, seconds: 0),
                new TradingPlatform.BusinessLayer.TimeZone(TradingPlatform.BusinessLayer.TimeZoneType.Offset,
                    TimeZoneInfo.FindSystemTimeZoneById(a.k.쓍()))),

            new ExchangeTimeInfo(
                a.k.쓝(),
                a.k.쓄(),
                new System.TimeSpan(hours: 8, minutes: 30, seconds: 0),
                new System.TimeSpan(hours: 15, minutes: 0, seconds: 0),
                new TradingPlatform.BusinessLayer.TimeZone(TradingPlatform.BusinessLayer.TimeZoneType.Offset,
                    TimeZoneInfo.FindSystemTimeZoneById(a.k.쒲()))),

            new ExchangeTimeInfo(
                a.k.쓝(),
                a.k.쒟(),
                new System.TimeSpan(hours: 10, minutes: 0, seconds: 0),
                new System.TimeSpan(hours: 17, minutes: 30, seconds: 0),
                new TradingPlatform.BusinessLayer.TimeZone(TradingPlatform.BusinessLayer.TimeZoneType.Offset,
                    TimeZoneInfo.FindSystemTimeZoneById(a.k.쒫()))),

            new ExchangeTimeInfo(
                a.k.쓝(),
                a.k.쓳(),
                new System.TimeSpan(hours: 11, minutes: 0, seconds: 0),
                new System.TimeSpan(hours: 17, minutes: 0, seconds: 0),
                new TradingPlatform.BusinessLayer.TimeZone(TradingPlatform.BusinessLayer.TimeZoneType.Offset,
                    TimeZoneInfo.FindSystemTimeZoneById(a.k.쒑()))),

            new ExchangeTimeInfo(
                TradingPlatform.BusinessLayer.loc.key(a.k.쓌()),
                a.k.쓑(),
                new System.TimeSpan(hours: 8, minutes: 0, seconds: 0),
                new System.TimeSpan(hours: 16, minutes: 30, seconds: 0),
                new TradingPlatform.BusinessLayer.TimeZone(TradingPlatform.BusinessLayer.TimeZoneType.Offset,
                    TimeZoneInfo.FindSystemTimeZoneById(a.k.쒐()))),

            new ExchangeTimeInfo(
                a.k.쓌(),
                a.k.쓷(),
                new System.TimeSpan(hours: 9, minutes: 0, seconds: 0),
                new System.TimeSpan(hours: 17, minutes: 30, seconds: 0),
                new TradingPlatform.BusinessLayer.TimeZone(TradingPlatform.BusinessLayer.TimeZoneType.Offset,
                    TimeZoneInfo.FindSystemTimeZoneById(a.k.쓵()))),

            new ExchangeTimeInfo(
                a.k.쓌(),
                a.k.쒢(),
                new System.TimeSpan(hours: 8, minutes: 55, seconds: 0),
                new System.TimeSpan(hours: 17, minutes: 35, seconds: 0),
                new TradingPlatform.BusinessLayer.TimeZone(TradingPlatform.BusinessLayer.TimeZoneType.Offset,
                    TimeZoneInfo.FindSystemTimeZoneById(a.k.쓵()))),

            new ExchangeTimeInfo(
                a.k.쓌(),
                a.k.쓡(),
                new System.TimeSpan(hours: 10, minutes: 0, seconds: 0),
                new System.TimeSpan(hours: 18, minutes: 30, seconds: 0),
                new TradingPlatform.BusinessLayer.TimeZone(TradingPlatform.BusinessLayer.TimeZoneType.Offset,
                    TimeZoneInfo.FindSystemTimeZoneById(a.k.쓒()))),

            new ExchangeTimeInfo(
                a.k.쓌(),
                a.k.쓹(),
                new System.TimeSpan(hours: 9, minutes: 0, seconds: 0),
                new System.TimeSpan(hours: 17, minutes: 30, seconds: 0),
                new TradingPlatform.BusinessLayer.TimeZone(TradingPlatform.BusinessLayer.TimeZoneType.Offset,
                    TimeZoneInfo.FindSystemTimeZoneById(a.k.쓪()))),

            new ExchangeTimeInfo(
                a.k.쓌(),
                a.k.쓘(),
                new System.TimeSpan(hours: 9, minutes: 0, seconds: 0),
                new System.TimeSpan(hours: 17, minutes: 30, seconds: 0),
                new TradingPlatform.BusinessLayer.TimeZone(TradingPlatform.BusinessLayer.TimeZoneType.Offset,
                    TimeZoneInfo.FindSystemTimeZoneById(a.k.쓜()))),

            new ExchangeTimeInfo(
                a.k.쓌(),
                a.k.쒻(),
                new System.TimeSpan(hours: 9, minutes: 0, seconds: 0),
                new System.TimeSpan(hours: 17, minutes: 40, seconds: 0),
                new TradingPlatform.BusinessLayer.TimeZone(TradingPlatform.BusinessLayer.TimeZoneType.Offset,
                    TimeZoneInfo.FindSystemTimeZoneById(a.k.쓵()))),

            new ExchangeTimeInfo(
                a.k.쓌(),
                a.k.쒗(),
                new System.TimeSpan(hours: 9, minutes: 0, seconds: 0),
                new System.TimeSpan(hours: 17, minutes: 30, seconds: 0),
                new TradingPlatform.BusinessLayer.TimeZone(TradingPlatform.BusinessLayer.TimeZoneType.Offset,
                    TimeZoneInfo.FindSystemTimeZoneById(a.k.쓵()))),

            new ExchangeTimeInfo(
                a.k.쓌(),
                a.k.쒳(),
                new System.TimeSpan(hours: 9, minutes: 0, seconds: 0),
                new System.TimeSpan(hours: 17, minutes: 30, seconds: 0),
                new TradingPlatform.BusinessLayer.TimeZone(TradingPlatform.BusinessLayer.TimeZoneType.Offset,
                    TimeZoneInfo.FindSystemTimeZoneById(a.k.쓵()))),

            new ExchangeTimeInfo(
                a.k.쓌(),
                a.k.쒴(),
                new System.TimeSpan(hours: 8, minutes: 0, seconds: 0),
                new System.TimeSpan(hours: 16, minutes: 30, seconds: 0),
                new TradingPlatform.BusinessLayer.TimeZone(TradingPlatform.BusinessLayer.TimeZoneType.Offset,
                    TimeZoneInfo.FindSystemTimeZoneById(a.k.쒐()))),

            new ExchangeTimeInfo(
                a.k.쓌(),
                a.k.쒸(),
                new System.TimeSpan(hours: 9, minutes: 0, seconds: 0),
                new System.TimeSpan(hours: 17, minutes: 30, seconds: 0),
                new TradingPlatform.BusinessLayer.TimeZone(TradingPlatform.BusinessLayer.TimeZoneType.Offset,
                    TimeZoneInfo.FindSystemTimeZoneById(a.k.쓵()))),

            new ExchangeTimeInfo(
                a.k.쓌(),
                a.k.쒋(),
                new System.TimeSpan(hours: 9, minutes: 0, seconds: 0),
                new System.TimeSpan(hours: 17, minutes: 35, seconds: 0),
                new TradingPlatform.BusinessLayer.TimeZone(TradingPlatform.BusinessLayer.TimeZoneType.Offset,
                    TimeZoneInfo.FindSystemTimeZoneById(a.k.쓵()))),

            new ExchangeTimeInfo(
                a.k.쓌(),
                a.k.쒆(),
                new System.TimeSpan(hours: 10, minutes: 0, seconds: 0),
                new System.TimeSpan(hours: 18, minutes: 45, seconds: 0),
                new TradingPlatform.BusinessLayer.TimeZone(TradingPlatform.BusinessLayer.TimeZoneType.Offset,
                    TimeZoneInfo.FindSystemTimeZoneById(a.k.쒱()))),

            new ExchangeTimeInfo(
                a.k.쓌(),
                a.k.쓩(),
                new System.TimeSpan(hours: 9, minutes: 0, seconds: 0),
                new System.TimeSpan(hours: 17, minutes: 0, seconds: 0),
                new TradingPlatform.BusinessLayer.TimeZone(TradingPlatform.BusinessLayer.TimeZoneType.Offset,
                    TimeZoneInfo.FindSystemTimeZoneById(a.k.쓪()))),

            new ExchangeTimeInfo(
                a.k.쓌(),
                a.k.쒅(),
                new System.TimeSpan(hours: 9, minutes: 0, seconds: 0),
                new System.TimeSpan(hours: 17, minutes: 30, seconds: 0),
                new TradingPlatform.BusinessLayer.TimeZone(TradingPlatform.BusinessLayer.TimeZoneType.Offset,
                    TimeZoneInfo.FindSystemTimeZoneById(a.k.쓵()))),

            new ExchangeTimeInfo(
                a.k.쓌(),
                a.k.쓭(),
                new System.TimeSpan(hours: 9, minutes: 0, seconds: 0),
                new System.TimeSpan(hours: 17, minutes: 0, seconds: 0),
                new TradingPlatform.BusinessLayer.TimeZone(TradingPlatform.BusinessLayer.TimeZoneType.Offset,
                    TimeZoneInfo.FindSystemTimeZoneById(a.k.쒖()))),

            new ExchangeTimeInfo(
                a.k.쓌(),
                a.k.쓶(),
                new System.TimeSpan(hours: 8, minutes: 0, seconds: 0),
                new System.TimeSpan(hours: 17, minutes: 0, seconds: 0),
                new TradingPlatform.BusinessLayer.TimeZone(TradingPlatform.BusinessLayer.TimeZoneType.Offset,
                    TimeZoneInfo.FindSystemTimeZoneById(a.k.쓵()))),

            new ExchangeTimeInfo(
                a.k.쓌(),
                a.k.쓂(),
                new System.TimeSpan(hours: 10, minutes: 0, seconds: 0),
                new System.TimeSpan(hours: 17, minutes: 30, seconds: 0),
                new TradingPlatform.BusinessLayer.TimeZone(TradingPlatform.BusinessLayer.TimeZoneType.Offset,
                    TimeZoneInfo.FindSystemTimeZoneById(a.k.쓒()))),

            new ExchangeTimeInfo(
                a.k.쓌(),
                a.k.쒽(),
                new System.TimeSpan(hours: 9, minutes: 30, seconds: 0),
                new System.TimeSpan(hours: 17, minutes: 30, seconds: 0),
                new TradingPlatform.BusinessLayer.TimeZone(TradingPlatform.BusinessLayer.TimeZoneType.Offset,
                    TimeZoneInfo.FindSystemTimeZoneById(a.k.쓨()))),

            new ExchangeTimeInfo(
                TradingPlatform.BusinessLayer.loc.key(a.k.쒎()),
                a.k.쓔(),
                new System.TimeSpan(hours: 9, minutes: 0, seconds: 0),
                new System.TimeSpan(hours: 15, minutes: 0, seconds: 0),
                new TradingPlatform.BusinessLayer.TimeZone(TradingPlatform.BusinessLayer.TimeZoneType.Offset,
                    TimeZoneInfo.FindSystemTimeZoneById(a.k.쓓()))),

            new ExchangeTimeInfo(
                a.k.쒎(),
                a.k.쓫(),
                new System.TimeSpan(hours: 9, minutes: 30, seconds: 0),
                new System.TimeSpan(hours: 16, minutes: 0, seconds: 0),
                new TradingPlatform.BusinessLayer.TimeZone(TradingPlatform.BusinessLayer.TimeZoneType.Offset,
                    TimeZoneInfo.FindSystemTimeZoneById(a.k.쑼()))),

            new ExchangeTimeInfo(
                a.k.쒎(),
                a.k.쒬(),
                new System.TimeSpan(hours: 9, minutes: 15, seconds: 0),
                new System.TimeSpan(hours: 15, minutes: 30, seconds: 0),
                new TradingPlatform.BusinessLayer.TimeZone(TradingPlatform.BusinessLayer.TimeZoneType.Offset,
                    TimeZoneInfo.FindSystemTimeZoneById(a.k.쒨()))),

            new ExchangeTimeInfo(
                a.k.쒎(),
                a.k.쓱(),
                new System.TimeSpan(hours: 9, minutes: 15, seconds: 0),
                new System.TimeSpan(hours: 15, minutes: 30, seconds: 0),
                new TradingPlatform.BusinessLayer.TimeZone(TradingPlatform.BusinessLayer.TimeZoneType.Offset,
                    TimeZoneInfo.FindSystemTimeZoneById(a.k.쒨()))),

            new ExchangeTimeInfo(
                a.k.쒎(),
                a.k.쓃(),
                new System.TimeSpan(hours: 9, minutes: 30, seconds: 0),
                new System.TimeSpan(hours: 15, minutes: 0, seconds: 0),
                new TradingPlatform.BusinessLayer.TimeZone(TradingPlatform.BusinessLayer.TimeZoneType.Offset,
                    TimeZoneInfo.FindSystemTimeZoneById(a.k.쑼()))),

            new ExchangeTimeInfo(
                a.k.쒎(),
                a.k.쒡(),
                new System.TimeSpan(hours: 9, minutes: 30, seconds: 0),
                new System.TimeSpan(hours: 15, minutes: 0, seconds: 0),
                new TradingPlatform.BusinessLayer.TimeZone(TradingPlatform.BusinessLayer.TimeZoneType.Offset,
                    TimeZoneInfo.FindSystemTimeZoneById(a.k.쑼()))),

            new ExchangeTimeInfo(
                a.k.쒎(),
                a.k.쒪(),
                new System.TimeSpan(hours: 9, minutes: 0, seconds: 0),
                new System.TimeSpan(hours: 15, minutes: 30, seconds: 0),
                new TradingPlatform.BusinessLayer.TimeZone(TradingPlatform.BusinessLayer.TimeZoneType.Offset,
                    TimeZoneInfo.FindSystemTimeZoneById(a.k.쓟()))),

            new ExchangeTimeInfo(
                a.k.쒎(),
                a.k.쒣(),
                new System.TimeSpan(hours: 10, minutes: 0, seconds: 0),
                new System.TimeSpan(hours: 15, minutes: 0, seconds: 0),
                new TradingPlatform.BusinessLayer.TimeZone(TradingPlatform.BusinessLayer.TimeZoneType.Offset,
                    TimeZoneInfo.FindSystemTimeZoneById(a.k.쓆()))),

            new ExchangeTimeInfo(
                a.k.쒎(),
                a.k.쓲(),
                new System.TimeSpan(hours: 9, minutes: 0, seconds: 0),
                new System.TimeSpan(hours: 13, minutes: 30, seconds: 0),
                new TradingPlatform.BusinessLayer.TimeZone(TradingPlatform.BusinessLayer.TimeZoneType.Offset,
                    TimeZoneInfo.FindSystemTimeZoneById(a.k.쑼()))),

            new ExchangeTimeInfo(
                a.k.쒎(),
                a.k.쓥(),
                new System.TimeSpan(hours: 9, minutes: 0, seconds: 0),
                new System.TimeSpan(hours: 17, minutes: 0, seconds: 0),
                new TradingPlatform.BusinessLayer.TimeZone(TradingPlatform.BusinessLayer.TimeZoneType.Offset,
                    TimeZoneInfo.FindSystemTimeZoneById(a.k.쒺()))),

            new ExchangeTimeInfo(
                a.k.쒎(),
                a.k.쒧(),
                new System.TimeSpan(hours: 9, minutes: 0, seconds: 0),
                new System.TimeSpan(hours: 16, minutes: 0, seconds: 0),
                new TradingPlatform.BusinessLayer.TimeZone(TradingPlatform.BusinessLayer.TimeZoneType.Offset,
                    TimeZoneInfo.FindSystemTimeZoneById(a.k.쓚()))),

            new ExchangeTimeInfo(
                a.k.쒎(),
                a.k.쓣(),
                new System.TimeSpan(hours: 10, minutes: 0, seconds: 0),
                new System.TimeSpan(hours: 16, minutes: 30, seconds: 0),
                new TradingPlatform.BusinessLayer.TimeZone(TradingPlatform.BusinessLayer.TimeZoneType.Offset,
                    TimeZoneInfo.FindSystemTimeZoneById(a.k.쓚()))),

            new ExchangeTimeInfo(
                a.k.쒎(),
                a.k.쒭(),
                new System.TimeSpan(hours: 9, minutes: 0, seconds: 0),
                new System.TimeSpan(hours: 17, minutes: 0, seconds: 0),
                new TradingPlatform.BusinessLayer.TimeZone(TradingPlatform.BusinessLayer.TimeZoneType.Offset,
                    TimeZoneInfo.FindSystemTimeZoneById(a.k.쒺()))),

            new ExchangeTimeInfo(
                a.k.쒎(),
                a.k.쓇(),
                new System.TimeSpan(hours: 9, minutes: 45, seconds: 0),
                new System.TimeSpan(hours: 17, minutes: 25, seconds: 0),
                new TradingPlatform.BusinessLayer.TimeZone(TradingPlatform.BusinessLayer.TimeZoneType.Offset,
                    TimeZoneInfo.FindSystemTimeZoneById(a.k.쒚()))),

            new ExchangeTimeInfo(
                TradingPlatform.BusinessLayer.loc.key(a.k.쓊()),
                a.k.쒈(),
                new System.TimeSpan(hours: 10, minutes: 0, seconds: 0),
                new System.TimeSpan(hours: 16, minutes: 0, seconds: 0),
                new TradingPlatform.BusinessLayer.TimeZone(TradingPlatform.BusinessLayer.TimeZoneType.Offset,
                    TimeZoneInfo.FindSystemTimeZoneById(a.k.쒼()))),

            new ExchangeTimeInfo(
                a.k.쓊(),
                a.k.쓰(),
                new System.TimeSpan(hours: 9, minutes: 0, seconds: 0),
                new System.TimeSpan(hours: 13, minutes: 0, seconds: 0),
                new TradingPlatform.BusinessLayer.TimeZone(TradingPlatform.BusinessLayer.TimeZoneType.Offset,
                    TimeZoneInfo.FindSystemTimeZoneById(a.k.쒶()))),

            new ExchangeTimeInfo(
                a.k.쓊(),
                a.k.쒛(),
                new System.TimeSpan(hours: 10, minutes: 0, seconds: 0),
                new System.TimeSpan(hours: 17, minutes: 0, seconds: 0),
                new TradingPlatform.BusinessLayer.TimeZone(TradingPlatform.BusinessLayer.TimeZoneType.Offset,
                    TimeZoneInfo.FindSystemTimeZoneById(a.k.쒕()))),

            new ExchangeTimeInfo(
                a.k.쓊(),
                a.k.쓙(),
                new System.TimeSpan(hours: 9, minutes: 30, seconds: 0),
                new System.TimeSpan(hours: 15, minutes: 30, seconds: 0),
                new TradingPlatform.BusinessLayer.TimeZone(TradingPlatform.BusinessLayer.TimeZoneType.Offset,
                    TimeZoneInfo.FindSystemTimeZoneById(a.k.쒺()))),

            new ExchangeTimeInfo(
                a.k.쓊(),
                a.k.쒔(),
                new System.TimeSpan(hours: 9, minutes: 0, seconds: 0),
                new System.TimeSpan(hours: 17, minutes: 0, seconds: 0),
                new TradingPlatform.BusinessLayer.TimeZone(TradingPlatform.BusinessLayer.TimeZoneType.Offset,
                    TimeZoneInfo.FindSystemTimeZoneById(a.k.쒾())))
        };
    }

    /// <summary>
    /// Calling Dispose more than once does nothing extra, since clearing an empty list changes
    /// nothing. The entries are only removed from the list and nothing else is done to them. The
    /// property keeps pointing at the same list, now empty, so later reads of Repository see zero
    /// entries rather than null. If Repository has been assigned null from outside, Clear throws
    /// NullReferenceException.
    /// </summary>
    public void Dispose()
    {
        // Empties the shared list in place, so any holder of the same list reference sees it
        // cleared too.
        Repository.Clear();
    }
}
