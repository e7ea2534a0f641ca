/*
 * Builds volume-profile bars: each bar covers the time span that the bar creator gives for the
 * requested period and holds, per price, total, buy and sell volume and trade counts. Initialize
 * must run first, because it sets the period and bar creator that every later step relies on.
 * History arrives either as trades, which go through the same ProcessTrade path as live quotes, or
 * as finer volume profiles that are merged into larger bars. The current bar sits in one field
 * shared by history aggregation, live quotes and the countdown, so a bar begun during history
 * keeps filling from later quotes.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.BusinessLayer.Utils.Extensions;
using Integrity;
using Messages;

namespace HistoryProcessorVolumeProfile
{
	public sealed class HistoryProcessorVolumeProfile : HistoryProcessor
	{
		private Period requestedPeriod;
		private HistoryItemBarCreator historyItemBarCreator;
		/// <summary>
		/// Bar being filled now; it is null until the first trade or profile arrives and is
		/// replaced whenever a time falls past its right border.
		/// </summary>
		private HistoryItemVolumeProfile voleProHistoryItem;
		/// <summary>
		/// Tick time of the latest trade seen; zero means none yet, which lets the first quote
		/// through unconditionally.
		/// </summary>
		private long lastUpdate;

		public static HistoryAggregation GetInfo()
		{
			return new HistoryAggregationVolumeProfile(Period.MIN1);
		}

		/// <summary>
		/// Runs once before the type is first used, GetInfo included; a failed check ends the
		/// process, so no instance is ever created in that case.
		/// </summary>
		static HistoryProcessorVolumeProfile()
		{
			SignatureCheck.EnsureSigned(typeof(Core).Assembly.Location);
			SignatureCheck.EnsureSigned(typeof(HistoryProcessorVolumeProfile).Assembly.Location);
			AssemblyIdentityCheck.EnsureSameIdentity(typeof(Core).Assembly, typeof(HistoryProcessorVolumeProfile).Assembly);
		}

		public HistoryProcessorVolumeProfile()
		{
			requestedPeriod = Period.MIN1;
		}

		public override void Initialize(HistoryRequestParameters historyRequestParameters)
		{
			base.Initialize(historyRequestParameters);

			if (historyRequestParameters.Aggregation is not HistoryAggregationVolumeProfile historyAggregationVolumeProfile)
			{
				throw new InvalidOperationException(MessageStrings.AggregationMismatchPrefix() + historyRequestParameters.Aggregation.Name);
			}

			// Tick periods are refused because a profile needs a bar span; the bar creator below
			// is built from the accepted period and the base class's session monitor.
			if (historyAggregationVolumeProfile.Period.BasePeriod == BasePeriod.Tick)
			{
				throw new ArgumentException(MessageStrings.SamePeriodPrefix() + historyAggregationVolumeProfile.Name + MessageStrings.SamePeriodSuffix());
			}

			requestedPeriod = historyAggregationVolumeProfile.Period;
			historyItemBarCreator = HistoryItemBarCreator.CreateHistoryAggregator(requestedPeriod, SessionTransitionMonitor);
		}

		public override IList<IHistoryItem> AggregateHistory(HistoryHolder historyHolder)
		{
			if (historyHolder == null)
			{
				throw new ArgumentNullException(MessageStrings.HistoryHolderParamName());
			}

			if (historyHolder.History == null)
			{
				throw new ArgumentNullException(MessageStrings.HistoryParamName());
			}

			HistoryAggregation aggregation = historyHolder.RequestParameters.Aggregation;

			if (aggregation is HistoryAggregationTick)
			{
				return AggregateTicks(historyHolder.History, historyHolder.RequestParameters.CancellationToken);
			}
			else if (aggregation is HistoryAggregationVolumeProfile historyAggregationVolumeProfile)
			{
				// A source period greater than the requested one is rejected before any merging
				// starts.
				if (historyAggregationVolumeProfile.Period > requestedPeriod)
				{
					throw new ArgumentNullException(MessageStrings.SourcePeriodPrefix() + requestedPeriod + MessageStrings.RequestedSeparator() + historyAggregationVolumeProfile.Period);
				}

				return AggregateVolumeProfiles(historyHolder.History, historyHolder.RequestParameters.CancellationToken);
			}
			else
			{
				throw new ArgumentNullException(MessageStrings.UnsupportedAggregationPrefix() + historyHolder.RequestParameters.Aggregation.Name);
			}
		}

		public override void ProcessQuote(MessageQuote messageQuote)
		{
			if (messageQuote is not Last lastQuote)
			{
				return;
			}

			// Quotes older than the last processed time are dropped; one at the same tick still
			// passes because the test is strictly greater.
			if (lastUpdate != 0 && lastUpdate > messageQuote.Time.Ticks)
			{
				return;
			}

			lastUpdate = messageQuote.Time.Ticks;

			// True means the trade opened a new bar, reported as a new item; otherwise the same
			// bar object was changed in place and is reported as updated.
			if (ProcessTrade(lastQuote.Time.Ticks, lastQuote.Price, lastQuote.Size, lastQuote.AggressorFlag))
			{
				OnNewHistoryItem(new HistoryEventArgs
				{
					HistoryItem = voleProHistoryItem
				});
			}
			else
			{
				OnHistoryItemUpdated(new HistoryEventArgs
				{
					HistoryItem = voleProHistoryItem
				});
			}
		}

		public override string GetTimeToNextBar()
		{
			if (voleProHistoryItem is null)
			{
				return null;
			}

			// Remaining time is the bar's right border minus the current UTC time; it turns
			// negative once the border has passed and no trade has opened the next bar.
			TimeSpan timeSpan = TimeSpan.FromTicks(voleProHistoryItem.TicksRight - Core.Instance.TimeUtils.DateTimeUtcNow.Ticks);

			return timeSpan.ToReadable();
		}

		private IList<IHistoryItem> AggregateTicks(IList<IHistoryItem> ticks, CancellationToken cancellationToken)
		{
			List<IHistoryItem> historyItems = new();

			foreach (var tickUncasted in ticks)
			{
				// Every item must be a trade item; any other type fails this cast with
				// InvalidCastException.
				HistoryItemLast tick = (HistoryItemLast)tickUncasted;

				if (cancellationToken.IsCancellationRequested)
				{
					return historyItems;
				}

				// A bar is added only at its opening trade; later trades change that same
				// instance, so the list ends with finished bars and a last, still open one.
				if (ProcessTrade(tick.TicksLeft, tick.Price, tick.Volume, tick.AggressorFlag))
				{
					historyItems.Add(voleProHistoryItem);
				}

				// Recording the last history trade makes ProcessQuote skip live quotes older than
				// it.
				lastUpdate = tick.TicksLeft;
			}

			return historyItems;
		}

		private IList<IHistoryItem> AggregateVolumeProfiles(IList<IHistoryItem> ticks, CancellationToken cancellationToken)
		{
			List<IHistoryItem> historyItems = new();

			foreach (var tickUncasted in ticks)
			{
				HistoryItemVolumeProfile voleProHistoryItem = (HistoryItemVolumeProfile)tickUncasted;

				if (cancellationToken.IsCancellationRequested)
				{
					return historyItems;
				}

				// A source profile starting after the current bar's right border closes that bar;
				// with a border at T, a profile starting at T+1 flushes it, while one starting at
				// T is merged.
				if (this.voleProHistoryItem != null &&
					voleProHistoryItem.TicksLeft > this.voleProHistoryItem.TicksRight)
				{
					historyItems.Add(this.voleProHistoryItem);
					this.voleProHistoryItem = null;
				}

				if (this.voleProHistoryItem is null)
				{
					// A new bar takes its borders from the bar creator for the source profile's
					// start time, not from the source's own borders.
					historyItemBarCreator.FindBarBorders(new DateTime(voleProHistoryItem.TicksLeft, DateTimeKind.Utc), out long start, out long end);

					this.voleProHistoryItem = new(voleProHistoryItem)
					{
						TicksLeft = start,
						TicksRight = end
					};
				}
				else
				{
					// Merging adds every counter per price and creates missing levels, so a level
					// with volume 3 in each of two sources ends with volume 6.
					foreach (var priceLevelRaw in voleProHistoryItem.PriceLevels)
					{
						if (!this.voleProHistoryItem.PriceLevels.TryGetValue(priceLevelRaw.Key, out VolumeDataItem priceLevel))
						{
							priceLevel = new();
							this.voleProHistoryItem.PriceLevels[priceLevelRaw.Key] = priceLevel;
						}

						priceLevel.Volume += priceLevelRaw.Value.Volume;
						priceLevel.Trades += priceLevelRaw.Value.Trades;
						priceLevel.BuyVolume += priceLevelRaw.Value.BuyVolume;
						priceLevel.BuyTrades += priceLevelRaw.Value.BuyTrades;
						priceLevel.SellVolume += priceLevelRaw.Value.SellVolume;
						priceLevel.SellTrades += priceLevelRaw.Value.SellTrades;
					}
				}
			}

			// The loop variable is out of scope here, so this is the field: the last, possibly
			// incomplete, bar is added and also stays current for later quotes.
			if (voleProHistoryItem != null)
			{
				historyItems.Add(voleProHistoryItem);
			}

			return historyItems;
		}

		private bool ProcessTrade(long ticks, double price, double volume, AggressorFlag agressorFlag)
		{
			if (voleProHistoryItem is null)
			{
				StartNewItem(ticks, price, volume, agressorFlag);

				return true;
			}

			// A trade exactly at the right border still belongs to the current bar; only a later
			// time opens a new one.
			if (ticks > voleProHistoryItem.TicksRight)
			{
				StartNewItem(ticks, price, volume, agressorFlag);

				return true;
			}

			if (!voleProHistoryItem.PriceLevels.TryGetValue(price, out VolumeDataItem priceLevel))
			{
				priceLevel = new();
				voleProHistoryItem.PriceLevels[price] = priceLevel;
			}

			priceLevel.Volume += volume;
			priceLevel.Trades++;

			// Trades with neither a Buy nor a Sell aggressor count toward the totals only.
			switch (agressorFlag)
			{
				case AggressorFlag.Buy:
					priceLevel.BuyVolume += volume;
					priceLevel.BuyTrades++;
					break;
				case AggressorFlag.Sell:
					priceLevel.SellVolume += volume;
					priceLevel.SellTrades++;
					break;
			}

			return false;
		}

		private void StartNewItem(long ticks, double price, double volume, AggressorFlag agressorFlag)
		{
			// A Sell trade of size 5 gives Volume 5, Trades 1, SellVolume 5 and SellTrades 1, with
			// no buy values.
			VolumeDataItem newPriceLevel = new()
			{
				Volume = volume,
				Trades = 1
			};

			switch (agressorFlag)
			{
				case AggressorFlag.Buy:
					newPriceLevel.BuyVolume = volume;
					newPriceLevel.BuyTrades = 1;
					break;
				case AggressorFlag.Sell:
					newPriceLevel.SellVolume = volume;
					newPriceLevel.SellTrades = 1;
					break;
			}

			historyItemBarCreator.FindBarBorders(new DateTime(ticks, DateTimeKind.Utc), out long start, out long end);

			voleProHistoryItem = new()
			{
				TicksLeft = start,
				TicksRight = end,
				PriceLevels = new Dictionary<double, VolumeDataItem> { { price, newPriceLevel } }
			};
		}
	}
}
