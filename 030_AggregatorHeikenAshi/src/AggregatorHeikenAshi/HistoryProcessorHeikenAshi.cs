/*
 * Turns bars from an inner platform history processor into Heiken Ashi bars. Initialize replaces
 * the requested aggregation with a matching volume, tick, tick-bar or time aggregation and
 * subscribes to the inner processor's events. AggregateHistory converts bulk history, and the two
 * event handlers convert live new and updated bars. All of these paths share currentBar and
 * previousBar: StartBar creates a new output bar seeded from the previous one, and UpdateBar
 * recomputes the current one in place. A source of one tick passes items through unchanged, and
 * the static constructor runs signature and identity checks before the type is used.
 */
using AggregatorHeikenAshi;
using AppStrings;
using AuthenticodeExaminer;
using Integrity;
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Text;
using TradingPlatform.BusinessLayer;

namespace AggregatorHeikenAshi
{
	public sealed class HistoryProcessorHeikenAshi : HistoryProcessor
	{
		private HeikenAshiSource source;

		/// <summary>
		/// source and sourceValue are copied from the aggregation in Initialize; they choose the
		/// inner aggregation and turn on the one-tick pass-through.
		/// </summary>
		private int sourceValue;

		private IHistoryProcessor innerProcessor;

		/// <summary>
		/// The Heiken Ashi bar being built. The same object is returned or raised, so later
		/// UpdateBar calls change what callers already hold.
		/// </summary>
		private HistoryItemBar currentBar;

		/// <summary>
		/// Supplies Open and Close for the next bar's Open. Usually this is the prior output bar,
		/// but it is a raw inner bar while seeding.
		/// </summary>
		private HistoryItemBar previousBar;

		/// <summary>
		/// The last inner item from a non-empty aggregation, kept so that a later empty aggregation
		/// can still refresh the current bar.
		/// </summary>
		private IHistoryItem lastItem;

		public override SubscribeQuoteType? GetSubscribeQuoteType => innerProcessor.GetSubscribeQuoteType;

		/// <summary>
		/// True only for a Ticks source with value 1, where there are no bars to convert.
		/// </summary>
		private bool IsTick1
		{
			get
			{
				if (source == HeikenAshiSource.Ticks)
				{
					return sourceValue == 1;
				}
				return false;
			}
		}

		public static HistoryAggregation GetInfo()
		{
			return new HistoryAggregationHeikenAshi(HeikenAshiSource.Minute, 1, HistoryType.Last);
		}

		/// <summary>
		/// Runs once before the type is first used. It checks the signatures of the platform and
		/// plugin assemblies, then checks that both have the same product and version; any failed
		/// check ends the process with exit code 0.
		/// </summary>
		static HistoryProcessorHeikenAshi()
		{
			SignatureCheck.EnsureSigned(typeof(Core).Assembly.Location);
			SignatureCheck.EnsureSigned(typeof(HistoryProcessorHeikenAshi).Assembly.Location);
			AssemblyIdentityCheck.EnsureMatching(typeof(Core).Assembly, typeof(HistoryProcessorHeikenAshi).Assembly);
		}

		public override void Initialize(HistoryRequestParameters historyRequestParameters)
		{
			base.Initialize(historyRequestParameters);
			// Only a Heiken Ashi aggregation is accepted. Its source and value are read here
			// before the request's aggregation is overwritten below.
			if (!(historyRequestParameters.Aggregation is HistoryAggregationHeikenAshi historyAggregationHeikenAshi))
			{
				throw new InvalidOperationException(StringResources.GetWrongAggregationMessage() + historyRequestParameters.Aggregation.Name);
			}
			source = historyAggregationHeikenAshi.Source;
			sourceValue = historyAggregationHeikenAshi.Value;
			// The request is changed in place so that the inner processor built from it sees an
			// ordinary aggregation; for example, Minute with value 5 becomes a time aggregation
			// over Period(Minute, 5).
			if (source == HeikenAshiSource.Volume)
			{
				historyRequestParameters.Aggregation = new HistoryAggregationVolume(sourceValue);
			}
			else if (source == HeikenAshiSource.Ticks)
			{
				if (sourceValue == 1)
				{
					historyRequestParameters.Aggregation = new HistoryAggregationTick(historyAggregationHeikenAshi.HistoryType);
				}
				else
				{
					historyRequestParameters.Aggregation = new HistoryAggregationTickBars(sourceValue, historyAggregationHeikenAshi.HistoryType);
				}
			}
			else
			{
				historyRequestParameters.Aggregation = new HistoryAggregationTime(new Period(source, sourceValue), historyAggregationHeikenAshi.HistoryType);
			}
			// A null processor throws, and the message uses the name of the replacement
			// aggregation.
			innerProcessor = Core.Instance.HistoryAggregations.CreateHistoryProcessor(historyRequestParameters);
			if (innerProcessor == null)
			{
				throw new InvalidOperationException(StringResources.GetNoProcessorMessage() + historyRequestParameters.Aggregation.Name);
			}
			innerProcessor.NewHistoryItem += OnInnerNewHistoryItem;
			innerProcessor.HistoryItemUpdated += OnInnerHistoryItemUpdated;
		}

		public override IList<IHistoryItem> AggregateHistory(HistoryHolder historyHolder)
		{
			if (innerProcessor == null)
			{
				return new List<IHistoryItem>();
			}
			// One-tick history is returned as it is, without conversion.
			if (IsTick1)
			{
				return historyHolder.History;
			}
			IList<IHistoryItem> obj = innerProcessor.AggregateHistory(historyHolder);
			List<IHistoryItem> list = new List<IHistoryItem>();
			if (obj.Count > 0)
			{
				lastItem = obj.LastOrDefault();
				int num = 0;
				// On the first non-empty call, the first inner bar becomes currentBar unconverted
				// and is left out of the output; it only seeds the Open of the second bar. Later
				// calls start at index zero.
				if (currentBar == (HistoryItemBar)null)
				{
					currentBar = obj[0] as HistoryItemBar;
					num++;
				}
				if (obj.Count >= num + 1)
				{
					while (num < obj.Count)
					{
						HistoryItemBar bar = obj[num] as HistoryItemBar;
						if (currentBar != (HistoryItemBar)null)
						{
							// The previous output bar becomes the seed before StartBar replaces
							// currentBar with a new object, so each list entry is a separate bar.
							previousBar = currentBar;
						}
						StartBar(bar);
						list.Add(currentBar);
						num++;
					}
				}
			}
			else if (lastItem is HistoryItemBar lastBar)
			{
				// When the inner result is empty, the current bar is refreshed from the stored
				// last inner bar and an empty list is returned.
				UpdateBar(lastBar);
			}
			return list;
		}

		public override void ProcessQuote(MessageQuote messageQuote)
		{
			innerProcessor?.ProcessQuote(messageQuote);
		}

		public override void CorrectHistoryRequestBorders(HistoryRequestParameters historyRequestParameters)
		{
			innerProcessor?.CorrectHistoryRequestBorders(historyRequestParameters);
		}

		public override string GetTimeToNextBar()
		{
			return innerProcessor?.GetTimeToNextBar();
		}

		public override void Dispose()
		{
			if (innerProcessor != null)
			{
				innerProcessor.NewHistoryItem -= OnInnerNewHistoryItem;
				innerProcessor.HistoryItemUpdated -= OnInnerHistoryItemUpdated;
				innerProcessor.Dispose();
				innerProcessor = null;
			}
			base.Dispose();
		}

		private void OnInnerNewHistoryItem(object sender, HistoryEventArgs e)
		{
			// In one-tick mode the inner item is forwarded as it is. Otherwise a new Heiken Ashi
			// bar is started, and nothing is raised while StartBar is only storing a seed.
			if (IsTick1)
			{
				OnNewHistoryItem(e);
				return;
			}
			if (currentBar != (HistoryItemBar)null)
			{
				previousBar = currentBar;
			}
			StartBar(e.HistoryItem as HistoryItemBar);
			if (currentBar != (HistoryItemBar)null)
			{
				OnNewHistoryItem(new HistoryEventArgs { HistoryItem = currentBar });
			}
		}

		private void OnInnerHistoryItemUpdated(object sender, HistoryEventArgs e)
		{
			// Items that are not bars are ignored. A bar recomputes currentBar in place, and that
			// bar is raised again as updated.
			if (e.HistoryItem is HistoryItemBar bar)
			{
				UpdateBar(bar);
				if (currentBar != (HistoryItemBar)null)
				{
					OnHistoryItemUpdated(new HistoryEventArgs { HistoryItem = currentBar });
				}
			}
		}

		private void StartBar(HistoryItemBar bar)
		{
			// With no seed yet, the incoming bar is only stored and currentBar is left unchanged.
			// Otherwise a fresh bar takes the source's tick range, and UpdateBar fills in the
			// prices.
			if (previousBar == (HistoryItemBar)null)
			{
				previousBar = bar;
				return;
			}
			currentBar = new HistoryItemBar
			{
				TicksLeft = bar.TicksLeft,
				TicksRight = bar.TicksRight
			};
			UpdateBar(bar);
		}

		/// <summary>
		/// Example: a source bar with O 10, H 14, L 8, C 12 and a previous bar with Open 9, Close
		/// 11 gives Close 44/4 = 11, Open (9+11)/2 = 10, High max(14,10,11) = 14 and Low
		/// min(8,10,11) = 8. With no currentBar, the bar becomes the seed instead.
		/// </summary>
		private void UpdateBar(HistoryItemBar bar)
		{
			if (currentBar == (HistoryItemBar)null)
			{
				previousBar = bar;
				return;
			}
			currentBar.TicksRight = bar.TicksRight;
			currentBar.Close = (bar.Open + bar.High + bar.Low + bar.Close) / 4.0;
			currentBar.Open = (previousBar.Open + previousBar.Close) / 2.0;
			// High and Low depend on the new Open and Close, so they must come after both.
			currentBar.High = Math.Max(bar.High, Math.Max(currentBar.Open, currentBar.Close));
			currentBar.Low = Math.Min(bar.Low, Math.Min(currentBar.Open, currentBar.Close));
			// Volume and the other counters are copied from the source bar, not accumulated.
			currentBar.Volume = bar.Volume;
			currentBar.QuoteAssetVolume = bar.QuoteAssetVolume;
			currentBar.Ticks = bar.Ticks;
			currentBar.OpenInterest = bar.OpenInterest;
			currentBar.FundingRate = bar.FundingRate;
		}
	}
}
namespace AppStrings
{
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
	internal class StringResources
	{
		/// <summary>
		/// The bytes are set and transformed in place in the static constructor, so Decode only
		/// ever reads transformed bytes.
		/// </summary>
		internal static byte[] EncodedBytes;

		internal static string[] StringCache;

		/// <summary>
		/// Decodes a UTF-8 slice and stores it in its slot. Each getter checks its slot first, so
		/// later calls reuse the cached string.
		/// </summary>
		private static string Decode(int slot, int offset, int length)
		{
			string @string = Encoding.UTF8.GetString(EncodedBytes, offset, length);
			StringCache[slot] = @string;
			return @string;
		}

		public static string GetStrictFileName()
		{
			// The slots use the byte ranges 0-11, 11-33, 33-67, 67-107 and 107-147, placed back to
			// back and ending at the array length of 147. Changing one string means changing its
			// length and every later offset.
			return StringCache[0] ?? Decode(0, 0, 11);
		}

		public static string GetWrongAggregationMessage()
		{
			return StringCache[1] ?? Decode(1, 11, 22);
		}

		public static string GetNoProcessorMessage()
		{
			return StringCache[2] ?? Decode(2, 33, 34);
		}

		public static string GetPrimaryThumbprint()
		{
			return StringCache[3] ?? Decode(3, 67, 40);
		}

		public static string GetSecondaryThumbprint()
		{
			return StringCache[4] ?? Decode(4, 107, 40);
		}

		static StringResources()
		{
			StringCache = new string[5];
			EncodedBytes = new byte[147]
			{
				249, 223, 201, 219, 218, 202, 222, 131, 199, 219,
				197, 232, 200, 209, 197, 201, 211, 223, 152, 216,
				217, 216, 206, 216, 213, 210, 196, 216, 217, 217,
				148, 152, 170, 200, 231, 252, 226, 235, 172, 227,
				237, 247, 160, 226, 244, 226, 229, 241, 255, 187,
				250, 248, 237, 250, 188, 252, 245, 244, 226, 244,
				241, 246, 224, 250, 152, 209, 200, 220, 221, 222,
				217, 222, 209, 161, 215, 216, 223, 208, 165, 221,
				187, 202, 188, 184, 201, 202, 184, 203, 198, 202,
				200, 196, 207, 207, 178, 199, 139, 142, 139, 255,
				247, 139, 252, 251, 128, 129, 245, 244, 246, 247,
				240, 241, 152, 238, 232, 232, 159, 232, 228, 236,
				147, 144, 149, 144, 228, 150, 225, 230, 26, 31,
				105, 111, 25, 31, 106, 21, 17, 20, 18, 23,
				22, 101, 19, 18, 15, 122, 0
			};
			// Each byte is XORed in place with its own index and 0xAA, once, before any Decode
			// call.
			for (int index = 0; index < EncodedBytes.Length; index++)
			{
				EncodedBytes[index] = (byte)(EncodedBytes[index] ^ (uint)index ^ 0xAAu);
			}
		}
	}
}
