/*
 * Builds price bars that close once the running signed volume of trades (buy volume minus sell
 * volume) reaches a fixed delta threshold, from stored tick history and from live trade quotes.
 * Initialize reads the threshold and the delta calculation mode. AggregateHistory and ProcessQuote
 * split each trade's volume into threshold-sized chunks plus a remainder and feed them to
 * UpdateBar, which owns the open bar and its running delta. ProcessTrade turns UpdateBar's result
 * into new-item and item-updated events for live data. Loading the type first checks signatures
 * and assembly metadata and ends the process on any mismatch.
 */
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
namespace HistoryProcessorDeltaBars
{
    public sealed class HistoryProcessorDeltaBars : HistoryProcessor
    {
        /// <summary>
        /// Bar threshold taken from the delta aggregation; a bar completes when the absolute
        /// running delta reaches it.
        /// </summary>
        private int deltaValue;
        private DeltaCalculationType deltaCalculationType;

        /// <summary>
        /// Signed running delta of the open bar, reset to zero or to the carried-over excess
        /// whenever a bar completes.
        /// </summary>
        private double currentDelta;
        /// <summary>
        /// The bar being built; null between a completed bar and the next trade.
        /// </summary>
        private HistoryItemBar currentBar;

        public static HistoryAggregation GetInfo()
        {
            // Default aggregation offered, with a threshold of 1000.
            return new HistoryAggregationDeltaBars(1000);
        }
        /// <summary>
        /// Runs once before the type is first used; each check calls Environment.Exit(0) on
        /// failure, so the platform core assembly and this assembly must both be signed and share
        /// product name and version.
        /// </summary>
        static HistoryProcessorDeltaBars()
        {
            #region AssemblySigning
            Helpers.AssemblySigningHelper.EnsureSigned(typeof(Core).Assembly.Location);
            Helpers.AssemblySigningHelper.EnsureSigned(typeof(HistoryProcessorDeltaBars).Assembly.Location);
            #endregion AssemblySigning
            #region AssemblySecurity
            Helpers.AssemblyHelper.EnsureMatchingAssembly(typeof(Core).Assembly, typeof(HistoryProcessorDeltaBars).Assembly);
            #endregion AssemblySecurity
        }
        public override SubscribeQuoteType? GetSubscribeQuoteType => SubscribeQuoteType.Trades;
        public HistoryProcessorDeltaBars()
        {
            IsResetOnDayOpeningAllowed = true;
        }
        public override void Initialize(HistoryRequestParameters historyRequestParameters)
        {
            base.Initialize(historyRequestParameters);

            // Any aggregation other than delta bars is rejected, with its name appended to the
            // message.
            if (!(historyRequestParameters.Aggregation is HistoryAggregationDeltaBars deltaAggregation)) throw new InvalidOperationException(Resources.EncodedStrings.UnsupportedAggregationMessage() + historyRequestParameters.Aggregation.Name);

            deltaValue = deltaAggregation.DeltaValue;

            // Falls back to the enum default when no symbol is set; CalculateDelta uses this mode
            // to choose whether the aggressor flag or the tick direction signs the volume.
            deltaCalculationType = historyRequestParameters.Symbol?.DeltaCalculationType ?? default;
        }
        public override IList<IHistoryItem> AggregateHistory(HistoryHolder historyHolder)
        {
            if (historyHolder == null) throw new ArgumentNullException(Resources.EncodedStrings.HistoryHolderParamName());
            if (historyHolder.History == null) throw new ArgumentNullException(Resources.EncodedStrings.HistoryParamName());

            var history = historyHolder.History;

            var result = new List<IHistoryItem>();

            // Source history must be Last-type tick data, because each item is handled as one
            // trade.
            if (!(historyHolder.RequestParameters.Aggregation is HistoryAggregationTick tickAggregation)) throw new InvalidOperationException(Resources.EncodedStrings.TickAggregationRequiredMessage());

            if (tickAggregation.HistoryType != HistoryType.Last) throw new InvalidOperationException(Resources.EncodedStrings.LastHistoryTypeRequiredMessage());

            // With a bar already open from earlier processing, the first bar completed here is
            // skipped and only sets the flag, and the trailing open bar is added only once the
            // flag is set; with no open bar, every completed bar and the final open bar are
            // returned.
            bool hasUpdates = currentBar == null;

            for (int j = 0; j < history.Count; j++)
            {
                if (historyHolder.RequestParameters.CancellationToken.IsCancellationRequested)
                    return result;

                var item = history[j];

                double price = item[PriceType.Close];
                double volume = item[PriceType.Volume];
                double openInterest = item[PriceType.OpenInterest];
                double fundingRate = item[PriceType.FundingRate];
                AggressorFlag aggressorFlag = (AggressorFlag)(int)item[PriceType.AggressorFlag];
                TickDirection tickDirection = (TickDirection)(int)item[PriceType.TickDirection];

                // Each chunk is at most one threshold, so any excess carried into a new bar stays
                // below the threshold; e.g. volume 2500 with threshold 1000 gives chunks 1000,
                // 1000 and a remainder of 500.
                int count = (int)(volume / deltaValue);

                for (int k = 0; k < count; k++)
                {
                    // The item's start time serves as the trade time for every chunk.
                    var completedBar = UpdateBar(history[j].TicksLeft, price, deltaValue, aggressorFlag, tickDirection, openInterest, fundingRate);
                    if (completedBar is not null)
                        if (hasUpdates)
                            result.Add(completedBar);
                        else
                            hasUpdates = true;
                }

                var remainder = volume % deltaValue;
                if (remainder != 0)
                {
                    var completedRemainderBar = UpdateBar(history[j].TicksLeft, price, remainder, aggressorFlag, tickDirection, openInterest, fundingRate);

                    if (completedRemainderBar is not null)
                        if (hasUpdates)
                            result.Add(completedRemainderBar);
                        else
                            hasUpdates = true;
                }
            }

            // The still-open bar is returned as the last item but stays in currentBar for later
            // quotes.
            if (currentBar != null && hasUpdates)
                result.Add(currentBar);

            return result;
        }

        public override void ProcessQuote(MessageQuote messageQuote)
        {
            if (!(messageQuote is Last last)) return;

            var price = last.Price;
            var volume = last.Size;
            var openInterest = last.OpenInterest;
            var fundingRate = last.QuoteAssetVolume;
            var aggressorFlag = last.AggressorFlag;
            var tickDirection = last.TickDirection;

            // Same chunking as AggregateHistory, but each chunk raises events through ProcessTrade
            // instead of being collected.
            int count = (int)(volume / deltaValue);

            for (int j = 0; j < count; j++)
            {
                ProcessTrade(messageQuote.Time.Ticks, price, deltaValue, aggressorFlag , tickDirection, openInterest);
            }

            var remainder = volume % deltaValue;
            if (remainder != 0)
            {
                ProcessTrade(messageQuote.Time.Ticks, price, remainder, aggressorFlag, tickDirection, openInterest);
            }
        }
        public override string GetTimeToNextBar()
        {
            if (currentBar == null) return null;

            // Reports the delta still needed as the threshold minus the signed running delta, e.g.
            // 1000 - 400 gives 600, formatted with the stored format string.
            return (deltaValue - currentDelta).ToString(Resources.EncodedStrings.DeltaFormat());
        }

        public override void Dispose()
        {
            currentBar = null;

            base.Dispose();
        }
        /// <summary>
        /// Passes NaN as funding rate, so an open bar keeps its funding rate while a bar created
        /// here gets NaN.
        /// </summary>
        private void ProcessTrade(long ticks, double price, double volume, AggressorFlag aggressorFlag, TickDirection tickDirection, double openInterest)
        {
            // Captured before UpdateBar, since UpdateBar may create the bar and this decides
            // between new-item and update events.
            bool isEmpty = currentBar == null;
            var item = UpdateBar(ticks, price, volume, aggressorFlag, tickDirection, openInterest, double.NaN);

            // A completed bar gets a final update event, and a bar UpdateBar already started after
            // a reset or an overshoot is announced as new; if the first chunk completes a bar at
            // once, only the update event fires.
            if (item is not null)
            {
                // OnHistoryItemUpdated should called for HistoryItemBar
                OnHistoryItemUpdated(new HistoryEventArgs { HistoryItem = item });

                if (currentBar != null)
                    OnNewHistoryItem(new HistoryEventArgs { HistoryItem = currentBar });
            }
            else
            {
                // Without a completion, a bar just created is announced as new and an existing one
                // as updated.
                if (isEmpty)
                    OnNewHistoryItem(new HistoryEventArgs { HistoryItem = currentBar });
                else
                    OnHistoryItemUpdated(new HistoryEventArgs { HistoryItem = currentBar });
            }
        }
        /// <summary>
        /// Returns the bar this trade completed, or null, by one of three paths: start a bar when
        /// none is open, replace the bar when the base class requires a reset, or extend the open
        /// bar.
        /// </summary>
        private IHistoryItem UpdateBar(long ticks, double price, double volume, AggressorFlag aggressorFlag, TickDirection tickDirection, double openInterest, double fundingRate)
        {
            IHistoryItem result = null;

            if (currentBar == null)
            {
                currentBar = new HistoryItemBar
                {
                    TicksLeft = ticks,
                    TicksRight = ticks + 1,

                    Open = price,
                    High = price,
                    Low = price,
                    Close = price,
                    Volume = volume,
                    Ticks = 1,
                    OpenInterest = openInterest,
                    FundingRate = fundingRate,
                };

                currentDelta = CalculateDelta(volume, aggressorFlag, tickDirection);

                // A chunk whose own delta equals the threshold completes the new bar at once, e.g.
                // a full 1000 buy chunk with threshold 1000.
                if (Math.Abs(currentDelta) == deltaValue)
                {
                    result = currentBar;

                    currentBar = null;
                    currentDelta = 0;
                }
            }
            else if (base.IsResetRequired(currentBar.TicksLeft, ticks))
            {
                // The replaced bar is returned whatever its delta; the new bar's delta is compared
                // with the threshold only from the next trade on.
                result = currentBar;

                currentBar = new HistoryItemBar
                {
                    TicksLeft = ticks,
                    TicksRight = ticks + 1,

                    Open = price,
                    High = price,
                    Low = price,
                    Close = price,
                    Volume = volume,
                    Ticks = 1,
                    OpenInterest = openInterest,
                    FundingRate = fundingRate,
                };

                currentDelta = CalculateDelta(volume, aggressorFlag, tickDirection);
            }
            else
            {
                // TicksRight only moves forward, so trade times that arrive out of order never
                // shrink the bar.
                currentBar.TicksRight = Math.Max(currentBar.TicksRight, ticks);

                currentBar.High = Math.Max(currentBar.High, price);
                currentBar.Low = Math.Min(currentBar.Low, price);
                currentBar.Close = price;
                currentBar.Ticks++;

                // NaN means no value was supplied, so the previous open interest and funding rate
                // stay.
                if (!double.IsNaN(openInterest))
                    currentBar.OpenInterest = openInterest;
                if (!double.IsNaN(fundingRate))
                    currentBar.FundingRate = fundingRate;

                currentBar.Volume += volume;

                currentDelta += CalculateDelta(volume, aggressorFlag, tickDirection);

                if (Math.Abs(currentDelta) == deltaValue)
                {
                    result = currentBar;

                    currentBar = null;
                    currentDelta = 0;
                }
                else if (Math.Abs(currentDelta) > deltaValue)
                {
                    // Overshoot: with threshold 1000, running delta 800 and a 500 buy chunk give
                    // 1300, so excess 300 is taken off the closed bar's volume and opens a new bar
                    // at this trade's price with volume 300 and delta +300.
                    var excess = Math.Abs(currentDelta) - deltaValue;

                    currentBar.Volume -= excess;
                    result = currentBar;

                    currentBar = new HistoryItemBar
                    {
                        TicksLeft = ticks,
                        TicksRight = ticks + 1,

                        Open = price,
                        High = price,
                        Low = price,
                        Close = price,
                        Volume = excess,
                        Ticks = 1,
                        OpenInterest = openInterest,
                        FundingRate = fundingRate,
                    };

                    // The new bar's delta takes the sign of this trade's aggressor, since the
                    // excess came from this trade.
                    currentDelta = CalculateDelta(excess, aggressorFlag, tickDirection);
                }
            }

            return result;
        }

        private double CalculateDelta(double volume, AggressorFlag aggressorFlag, TickDirection tickDirection)
        {
            // In Tick mode the reported aggressor flag is replaced by one converted from the tick
            // direction.
            if (deltaCalculationType == DeltaCalculationType.Tick)
            {
                aggressorFlag = Symbol.ConvertTickDirection(tickDirection);
            }

            double delta;
            switch (aggressorFlag)
            {
                case AggressorFlag.Buy:
                    delta = volume;
                    break;
                case AggressorFlag.Sell:
                    delta = -volume;
                    break;
                // A flag that is neither Buy nor Sell adds zero delta, though its volume still
                // goes into the bar.
                default:
                    delta = 0;
                    break;
            }

            return delta;
        }
    }
}
namespace Resources
{
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
	
		internal class EncodedStrings
		{
			/// <summary>
			/// Holds the transformed bytes once the static constructor has run; every accessor
			/// reads a slice of this array.
			/// </summary>
			internal static byte[] EncodedBytes;
			internal static string[] DecodedCache;
			static EncodedStrings ()
			{
				EncodedBytes = new byte[] {249, 223, 201, 219, 218, 202, 222, 131, 199, 219, 197, 232, 200, 209, 197, 201, 211, 223, 152, 216, 217, 216, 206, 216, 213, 210, 196, 216, 217, 217, 148, 152, 170, 227, 225, 250, 250, 224, 254, 244, 202, 236, 236, 229, 227, 245, 204, 236, 233, 239, 247, 235, 231, 219, 249, 241, 230, 242, 176, 243, 247, 229, 231, 181, 139, 140, 143, 155, 139, 136, 141, 153, 141, 145, 192, 130, 135, 137, 132, 145, 218, 154, 159, 158, 140, 154, 155, 156, 134, 150, 208, 147, 151, 133, 212, 157, 163, 184, 188, 166, 188, 182, 136, 168, 174, 183, 161, 225, 164, 166, 182, 182, 250, 186, 191, 190, 172, 186, 187, 188, 166, 188, 162, 241, 181, 182, 186, 245, 75, 76, 79, 91, 75, 72, 77, 89, 71, 3, 79, 79, 74, 94, 4, 73, 91, 72, 76, 74, 30, 87, 85, 78, 70, 92, 66, 72, 120, 2, 7, 4, 63, 56, 59, 75, 57, 54, 53, 58, 67, 59, 65, 48, 66, 70, 51, 48, 94, 45, 44, 32, 38, 42, 37, 37, 84, 33, 81, 84, 85, 33, 45, 81, 90, 93, 42, 43, 91, 90, 92, 93, 86, 87, 34, 84, 86, 86, 37, 82, 66, 74, 57, 58, 59, 62, 78, 60, 71, 64, 64, 69, 55, 49, 67, 69, 12, 115, 123, 126, 124, 121, 124, 15, 117, 116, 117, 0, 126};
				DecodedCache = new string[9];
				for (int i = 0; i < EncodedBytes.Length; i++)
				{
					// Each byte is XORed in place with its own index and 170, once per process.
					EncodedBytes[i] = (byte)(EncodedBytes[i] ^ i ^ 170);
				}
			}
			
			/// <summary>
			/// Turns a UTF-8 slice into a string and stores it in the slot for the given index, so
			/// later calls return the cached string.
			/// </summary>
			private static string Decode(int index, int offset, int length)
			{
				string value = System.Text.Encoding.UTF8.GetString(EncodedStrings.EncodedBytes, offset, length);
				DecodedCache[index] = value;
				return value;
			}
			
			/// <summary>
			/// The slices are contiguous, each starting where the previous one ends.
			/// </summary>
			public static string MainFileName() { return DecodedCache[0] ?? Decode(0, 0, 11); }
			
			public static string UnsupportedAggregationMessage() { return DecodedCache[1] ?? Decode(1, 11, 22); }
			
			public static string HistoryHolderParamName() { return DecodedCache[2] ?? Decode(2, 33, 13); }
			
			public static string HistoryParamName() { return DecodedCache[3] ?? Decode(3, 46, 7); }
			
			public static string TickAggregationRequiredMessage() { return DecodedCache[4] ?? Decode(4, 53, 49); }
			
			public static string LastHistoryTypeRequiredMessage() { return DecodedCache[5] ?? Decode(5, 102, 54); }
			
			public static string DeltaFormat() { return DecodedCache[6] ?? Decode(6, 156, 1); }
			
			public static string PrimaryThumbprint() { return DecodedCache[7] ?? Decode(7, 157, 40); }
			
			public static string SecondaryThumbprint() { return DecodedCache[8] ?? Decode(8, 197, 40); }
		}
}
