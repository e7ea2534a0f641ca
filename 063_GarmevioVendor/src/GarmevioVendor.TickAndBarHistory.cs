/*
 * Builds tick and bar history by asking the engine to replay bars and turning each replayed bar
 * into a tick item or a bar item. Every request takes a new id from lastRequestId, registers a
 * ResponseWaiter under it in _responseWaiters, passes the id as the replay Context and calls
 * replayBars. It then blocks in WaitForResponse and removes the waiter afterwards. Tick and
 * intraday loads page forward from 10 ticks past the last kept item while a page holds at least
 * fullPageSize bars. Daily bars take a single request. Tick loads also merge recent ticks and
 * cached quotes.
 */
namespace GarmevioVendor
{
	using com.omnesys.rapi;
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Linq;
	using System.Threading;
	using TradingPlatform.BusinessLayer;
	using TradingPlatform.BusinessLayer.Integration;
	using TradingPlatform.BusinessLayer.Utils;
	using TradingPlatform.BusinessLayer.Utils.Storage.InMemory;

	public sealed partial class GarmevioVendor : Vendor
	{
		/// <summary>
		/// Loads tick history: cached ticks for the symbol are appended last, ticks from GetTickHistory fill the
		/// last 25 hours, and paged replay requests cover the range before them. Output is kept
		/// strictly increasing by TicksLeft.
		/// </summary>
		private IList<IHistoryItem> LoadTicks(HistoryRequestParameters parameters, RefDataInfo refData)
		{
			// The request is read through this wrapper for the rest of the method, so the Interval
			// set below is the one later copies start from.
			var obj = new
			{
				Parameters = parameters
			};

			var result = new List<IHistoryItem>();

			// When the cache returns the Default interval, the cached ticks answer the whole
			// request. Otherwise the request is narrowed to the returned interval, and the cached
			// ticks are appended after the loaded ones.
			if (_lastQuotesMap.TryGetValue(obj.Parameters.SymbolId, out QuotesInMemoryStorage<Last> storage) &&
				storage.TryGet(obj.Parameters.Interval, out Last[] lastArray, out Interval<DateTime> interval))
			{
				if (interval == Interval<DateTime>.Default)
					return lastArray.Select(x => new HistoryItemLast(x)).ToList<IHistoryItem>();

				obj.Parameters.Interval = interval;
			}
			else
			{
				lastArray = Array.Empty<Last>();
			}

			var recentParameters = obj.Parameters.Copy;
			// Rounds FromTime down to a whole minute in UTC, so 10:15:42.3 becomes 10:15:00.
			recentParameters.FromTime = DateTime.SpecifyKind(DateTime.MinValue.AddMinutes(Math.Truncate((recentParameters.FromTime - DateTime.MinValue).TotalMinutes)), DateTimeKind.Utc);

			IList<IHistoryItem> recentItems = new List<IHistoryItem>();
			// Recent ticks are fetched only when ToTime lies within 25 hours of now; otherwise the
			// replay pages cover the whole range.
			if ((Core.Instance.TimeUtils.DateTimeUtcNow - obj.Parameters.ToTime).TotalHours < 25)
			{
				recentItems = GetTickHistory(recentParameters, refData);
			}

			var rangeParameters = obj.Parameters.Copy;
			var firstRecent = recentItems.FirstOrDefault();
			// Ending the replay range 10 ticks (one microsecond) before the first recent tick
			// keeps the two sources from overlapping.
			if (firstRecent != null)
				rangeParameters.ToTime = firstRecent.TimeLeft.AddTicks(-10);

			ResponseWaiter<List<BarInfo>> waiter;
			do
			{
				if (obj.Parameters.CancellationToken.IsCancellationRequested)
					break;

				// Stops once less than one microsecond of range is left, which also ends the loop
				// when the recent ticks start at FromTime.
				if (rangeParameters.ToTime.Ticks - rangeParameters.FromTime.Ticks < 10)
					break;

				var replayParams = CreateReplayBarParams(rangeParameters, refData);
				if (replayParams == null)
					break;

				// The waiter must be registered before replayBars runs, because the response is
				// matched to it by the id passed as Context.
				waiter = new ResponseWaiter<List<BarInfo>>(Interlocked.Increment(ref lastRequestId))
				{
					Response = new List<BarInfo>()
				};
				_responseWaiters[waiter.RequestId] = waiter;
				replayParams.Context = waiter.RequestId;

				bool received = false;
				Log($"{a.n.쓢쓮()}{rangeParameters.FromTime}{a.n.쓢쑾()}{rangeParameters.ToTime}", a.n.쓢쓎());

				try
				{
					garmevioEngine.replayBars(replayParams);
					// Waits at most 30 seconds or until cancellation. If replayBars or the wait
					// throws, received stays false and the loop ends after cleanup.
					received = waiter.WaitForResponse(TimeSpan.FromSeconds(30), obj.Parameters.CancellationToken);
					Core.Instance.Loggers.Log($"{a.n.쓢쓤()}{waiter.Elapsed}{a.n.쓢쒮()}{received}{a.n.쓢쒮()}{waiter.Response.Count}{a.n.쓢쒏()}{rangeParameters.FromTime.ToString(a.n.쓢쒥())}{a.n.쓢쒀()}{rangeParameters.ToTime.ToString(a.n.쓢쒥())}", LoggingLevel.Trading);
				}
				catch (Exception ex)
				{
					Core.Instance.Loggers.Log(ex, null, LoggingLevel.Error);
				}

				// The waiter is removed whether or not a response came, so stale ids do not stay
				// in the map.
				_responseWaiters.TryRemove(waiter.RequestId, out _);
				Log($"{a.n.쓢쒍()}{(received ? a.n.쓢쓈() : a.n.쓢쑽())}{a.n.쓢쓛()}{waiter.Response?.Count ?? 0}{a.n.쓢쓸()}{waiter.Elapsed.TotalSeconds.ToString(a.n.쓢쒄())}{a.n.쓢쒓()}{rangeParameters.FromTime}{a.n.쓢쑾()}{rangeParameters.ToTime}", a.n.쓢쓎());

				if (!received || waiter.Response == null || waiter.Response.Count == 0)
					break;

				// Keeps times strictly increasing within a page. With FromTime at 1000 and bars at
				// 1000, 1000 and 1005, the items get 1001, 1002 and 1005.
				var lastTicks = rangeParameters.FromTime.Ticks;
				var items = new List<IHistoryItem>();
				foreach (var bar in waiter.Response)
				{
					if (obj.Parameters.CancellationToken.IsCancellationRequested)
						break;

					HistoryItemLast item = new HistoryItemLast();
					// Bar start is Unix seconds plus microseconds; each bar becomes one tick
					// priced at its open, and equal buyer and seller volumes give no aggressor.
					item.TicksLeft = DateTimeOffset.FromUnixTimeSeconds(bar.StartSsboe).UtcDateTime.AddMicroseconds(bar.StartUsecs).Ticks;
					item.Price = (double)((decimal)bar.OpenPrice);
					item.Volume = bar.Volume;
					item.AggressorFlag = bar.BuyerAsAggressorVolume > bar.SellerAsAggressorVolume ? AggressorFlag.Buy : bar.BuyerAsAggressorVolume < bar.SellerAsAggressorVolume ? AggressorFlag.Sell : AggressorFlag.None;
					if (item.TicksLeft >= rangeParameters.FromTime.Ticks && item.TicksLeft <= rangeParameters.ToTime.Ticks)
					{
						if (lastTicks >= item.TicksLeft)
							item.TicksLeft = lastTicks + 1;

						lastTicks = item.TicksLeft;

						items.Add(item);
					}
				}

				if (!items.Any())
					break;

				// The next page starts 10 ticks after the last kept item. If that equals the
				// current start, another request would repeat this one, so paging stops.
				var nextFrom = items.Last().TimeLeft.AddTicks(10);
				if (nextFrom == rangeParameters.FromTime)
					break;

				result.AddRange(items);

				rangeParameters.FromTime = nextFrom;
			}
			while (waiter.Response.Count >= fullPageSize);

			// Recent ticks follow the replayed ones because their range begins after the replay
			// range ends.
			result.AddRange(recentItems.Where(r => true).ToList());

			var lastItem = result.LastOrDefault();

			// Cached ticks go last; each is pushed one tick past its predecessor when needed, so
			// the output stays strictly increasing.
			foreach (var last in lastArray)
			{
				var item = new HistoryItemLast(last);
				if (lastItem != null && lastItem.TicksLeft >= item.TicksLeft)
					item.TicksLeft = lastItem.TicksLeft + 1;
				lastItem = item;
				result.Add(item);
			}
			return result;
		}

		/// <summary>
		/// Pages intraday bars with a 180-second wait per page. A bar is kept only when it starts
		/// at or after FromTime and ends, less one tick, at or before ToTime. Close is the
		/// settlement price unless that is NaN.
		/// </summary>
		private IList<IHistoryItem> LoadPagedBars(HistoryRequestParameters parameters, RefDataInfo refData)
		{
			List<IHistoryItem> result = new List<IHistoryItem>();

			var rangeParameters = parameters.Copy;
			ResponseWaiter<List<BarInfo>> waiter;
			do
			{
				if (rangeParameters.CancellationToken.IsCancellationRequested)
					break;

				var replayParams = CreateReplayBarParams(rangeParameters, refData);
				if (replayParams == null)
				{
					// A missing replay request, timeout or null response returns the bars gathered
					// so far rather than an empty list.
					return result;
				}
				waiter = new ResponseWaiter<List<BarInfo>>(Interlocked.Increment(ref lastRequestId))
				{
					Response = new List<BarInfo>()
				};
				_responseWaiters[waiter.RequestId] = waiter;
				replayParams.Context = waiter.RequestId;

				bool received = false;
				Log($"{a.n.쓢쒦()}{parameters.FromTime}{a.n.쓢쑾()}{parameters.ToTime}", a.n.쓢쓧());

				try
				{
					garmevioEngine.replayBars(replayParams);
					received = waiter.WaitForResponse(TimeSpan.FromSeconds(180), rangeParameters.CancellationToken);
					Core.Instance.Loggers.Log($"{a.n.쓢쓗()}{waiter.Elapsed}{a.n.쓢쒮()}{received}{a.n.쓢쒮()}{waiter.Response.Count}{a.n.쓢쒷()}{rangeParameters.Aggregation}{a.n.쓢쒮()}{rangeParameters.FromTime.ToString(a.n.쓢쒥())}{a.n.쓢쒀()}{rangeParameters.ToTime.ToString(a.n.쓢쒥())}", LoggingLevel.Trading);
				}
				catch (Exception ex)
				{
					Core.Instance.Loggers.Log(ex, null, LoggingLevel.Error);
				}

				_responseWaiters.TryRemove(waiter.RequestId, out _);
				Log($"{a.n.쓢쓝()}{(received ? a.n.쓢쓈() : a.n.쓢쑽())}{a.n.쓢쓛()}{waiter.Response?.Count ?? 0}{a.n.쓢쓸()}{waiter.Elapsed.TotalSeconds.ToString(a.n.쓢쒄())}{a.n.쓢쒓()}{parameters.FromTime}{a.n.쓢쑾()}{parameters.ToTime}", a.n.쓢쓧());

				if (!received)
					return result;

				if (waiter.Response == null)
					return result;

				foreach (var bar in waiter.Response)
				{
					if (rangeParameters.CancellationToken.IsCancellationRequested)
						break;

					var barStart = DateTimeOffset.FromUnixTimeSeconds(bar.StartSsboe).UtcDateTime.AddMicroseconds(bar.StartUsecs);
					if (barStart < rangeParameters.FromTime)
						continue;

					var barEnd = DateTimeOffset.FromUnixTimeSeconds(bar.EndSsboe).UtcDateTime.AddMicroseconds(bar.EndUsecs);
					if (barEnd.AddTicks(-1) > rangeParameters.ToTime)
						continue;

					result.Add(new HistoryItemBar() { TicksLeft = barStart.Ticks, Open = bar.OpenPrice, Close = Double.IsNaN(bar.SettlementPrice) ? bar.ClosePrice : bar.SettlementPrice, High = bar.HighPrice, Low = bar.LowPrice, Volume = bar.Volume, Ticks = bar.NumTrades });
				}

				// nextFrom is taken from the whole accumulated result. If a later page adds
				// nothing, nextFrom equals the current FromTime and the loop breaks below.
				if (!result.Any())
					break;

				var nextFrom = result.Last().TimeLeft.AddTicks(10);
				if (nextFrom == rangeParameters.FromTime)
					break;

				rangeParameters.FromTime = nextFrom;
			}
			while (waiter.Response.Count >= fullPageSize);

			return result;
		}

		/// <summary>
		/// Loads daily or weekly bars in one request with a 60-second wait. Exceptions are logged
		/// rather than rethrown.
		/// </summary>
		private IList<IHistoryItem> LoadDailyBars(HistoryRequestParameters parameters, RefDataInfo refData)
		{
			var result = new List<IHistoryItem>();
			var replayParams = CreateReplayBarParams(parameters, refData);
			if (replayParams == null)
				return result;

			var waiter = new ResponseWaiter<List<BarInfo>>(Interlocked.Increment(ref lastRequestId))
			{
				Response = new List<BarInfo>()
			};

			_responseWaiters[waiter.RequestId] = waiter;
			replayParams.Context = waiter.RequestId;

			bool received = false;
			Log($"{a.n.쓢쒙()}{parameters.FromTime}{a.n.쓢쑾()}{parameters.ToTime}", a.n.쓢쓍());

			bool knownError = false;

			try
			{
				garmevioEngine.replayBars(replayParams);
				received = waiter.WaitForResponse(TimeSpan.FromSeconds(60), parameters.CancellationToken);
				Core.Instance.Loggers.Log($"{a.n.쓢쓗()}{waiter.Elapsed}{a.n.쓢쒮()}{received}{a.n.쓢쒮()}{waiter.Response.Count}{a.n.쓢쒷()}{parameters.Aggregation}{a.n.쓢쒮()}{parameters.FromTime.ToString(a.n.쓢쒥())}{a.n.쓢쒀()}{parameters.ToTime.ToString(a.n.쓢쒥())}", LoggingLevel.Trading);
			}
			catch (Exception ex)
			{
				Core.Instance.Loggers.Log(ex, null, LoggingLevel.Error);
				// An exception with this exact message marks the failure as known, which
				// suppresses the timeout notice below.
				if (ex.Message == a.n.쓢쓞())
					knownError = true;
			}

			_responseWaiters.TryRemove(waiter.RequestId, out _);
			Log($"{a.n.쓢쓐()}{(received ? a.n.쓢쓈() : a.n.쓢쑽())}{a.n.쓢쓛()}{waiter.Response?.Count ?? 0}{a.n.쓢쓸()}{waiter.Elapsed.TotalSeconds.ToString(a.n.쓢쒄())}{a.n.쓢쒓()}{parameters.FromTime}{a.n.쓢쑾()}{parameters.ToTime}", a.n.쓢쓍());


			// A cancelled request returns empty without notifying the user.
			if (parameters.CancellationToken.IsCancellationRequested)
				return result;

			if (!received)
			{
				// The user gets a refusal message on timeout unless the failure was the known
				// error.
				if (!knownError)
					base.PushMessage(MessageDealTicket.CreateRefuseDealTicket(loc._(requestTimeoutText, null, a.n.쑻())));
				return result;
			}

			if (waiter.Response == null)
				return result;

			var timeZone = TimeZoneInfo.FindSystemTimeZoneById(a.n.쓢쓄());

			foreach (var bar in waiter.Response)
			{
				if (parameters.CancellationToken.IsCancellationRequested)
					break;

				DateTime barTime;
				// Bars with a SpecifiedDate take their time from that date parsed with an exact
				// invariant format; unparseable dates skip the bar.
				if (!string.IsNullOrEmpty(bar.SpecifiedDate))
				{
					if (!DateTime.TryParseExact(bar.SpecifiedDate, a.n.쓣(), CultureInfo.InvariantCulture, DateTimeStyles.None, out barTime))
						continue;

					// Moves weekly bars back to Monday: (DayOfWeek + 6) % 7 gives days since
					// Monday, so Wednesday (3) goes back 2 days and Sunday (0) back 6.
					if (replayParams.Type == BarType.Weekly)
						barTime = barTime.AddDays(-(((int)barTime.DayOfWeek + 6) % 7));

					// Shifts the date back two hours when that time zone is in daylight saving at
					// that date, else one hour.
					barTime = barTime.AddHours(timeZone.IsDaylightSavingTime(barTime) ? -2 : -1);
				}
				else
				{
					barTime = DateTimeOffset.FromUnixTimeSeconds(bar.StartSsboe).UtcDateTime.AddMicroseconds(bar.StartUsecs);
				}

				// Both range ends are inclusive for daily bars.
				if (barTime < parameters.FromTime)
					continue;

				if (barTime > parameters.ToTime)
					continue;

				result.Add(new HistoryItemBar() { TicksLeft = barTime.Ticks, Open = bar.OpenPrice, Close = Double.IsNaN(bar.SettlementPrice) ? bar.ClosePrice : bar.SettlementPrice, High = bar.HighPrice, Low = bar.LowPrice, Volume = bar.Volume, Ticks = bar.NumTrades });
			}

			return result;
		}
	}
}
