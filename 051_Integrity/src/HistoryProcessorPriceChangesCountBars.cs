/*
 * Builds bars that each close after a set number of price changes, from stored tick history or
 * from live quotes, and refuses to run unless its host assembly and its own assembly pass
 * Authenticode and product/version checks. The static constructor of the bar processor runs the
 * guards from the Integrity namespace; a failed check ends the process with exit code 0.
 * Initialize must run first, because it sets the price-change limit and history type that every
 * later call uses. AggregateHistory and ProcessQuote both feed prices into UpdateBar. UpdateBar
 * keeps one open bar in currentBar and hands back the closed bar whenever a new one starts.
 */
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
namespace Integrity
{
	internal static class AssemblyInfoExtensions
	{
		/// <summary>
		/// Returns null when the assembly has no AssemblyProductAttribute.
		/// </summary>
		public static string GetProduct(this System.Reflection.Assembly assembly)
		{
			return GetAttribute<System.Reflection.AssemblyProductAttribute>(assembly)?.Product;
		}
		/// <summary>
		/// Prefers AssemblyVersionAttribute and falls back to AssemblyFileVersionAttribute; null
		/// when neither is present.
		/// </summary>
		public static string GetVersion(this System.Reflection.Assembly assembly)
		{
			string version=GetAttribute<System.Reflection.AssemblyVersionAttribute>(assembly)?.Version;
			if(version==null)
			{
				System.Reflection.AssemblyFileVersionAttribute fileVersion=GetAttribute<System.Reflection.AssemblyFileVersionAttribute>(assembly);
				if(fileVersion==null)
				{
					return null;
				}
				version=fileVersion.Version;
			}
			return version;
		}
		/// <summary>
		/// Takes the first attribute of exactly type T, ignoring inherited attributes; null when
		/// there is none.
		/// </summary>
		public static T GetAttribute<T>(this System.Reflection.Assembly assembly)where T:System.Attribute
		{
			return System.Linq.Enumerable.FirstOrDefault<object>((System.Collections.Generic.IEnumerable<object>)assembly.GetCustomAttributes(typeof(T),inherit:false))as T;
		}
	}
	internal static class AssemblyMatchGuard
	{
		/// <summary>
		/// Compares product strings first, then versions, with string equality, so two nulls count
		/// as a match. Any mismatch ends the process with exit code 0 instead of throwing.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		internal static void EnsureSameProductAndVersion(System.Reflection.Assembly first,System.Reflection.Assembly second)
		{
			if(AssemblyInfoExtensions.GetProduct(first)!=AssemblyInfoExtensions.GetProduct(second))
			{
				System.Environment.Exit(0);
			}
			if(AssemblyInfoExtensions.GetVersion(first)!=AssemblyInfoExtensions.GetVersion(second))
			{
				System.Environment.Exit(0);
			}
		}
	}
	internal static class SignatureGuard
	{
		/// <summary>
		/// Result code accepted alongside Success for files other than the strictly signed one.
		/// </summary>
		private const int UntrustedRootResult=unchecked((int)0x800B0109);
		/// <summary>
		/// Ends the process with exit code 0 when IsSigned returns false. The caller never sees an
		/// exception.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		internal static void EnsureSigned(string path)
		{
			if(!IsSigned(path))
			{
				System.Environment.Exit(0);
			}
		}
		/// <summary>
		/// Runs Authenticode validation with offline revocation checking, then requires that at
		/// least one signature's certificate thumbprint, upper-cased, equals a stored thumbprint.
		/// Any exception, such as a missing file or a signature without a certificate, yields
		/// false.
		/// </summary>
		internal static bool IsSigned(string path)
		{
			try
			{
				AuthenticodeExaminer.FileInspector inspector=new AuthenticodeExaminer.FileInspector(path);
				AuthenticodeExaminer.SignatureCheckResult result=inspector.Validate(AuthenticodeExaminer.RevocationChecking.Offline);
				System.Collections.Generic.IEnumerable<AuthenticodeExaminer.AuthenticodeSignature> signatures=inspector.GetSignatures();
				// Only the file whose name equals StrictlySignedFileName needs plain Success and
				// the platform thumbprint. Every other file takes the branch below.
				if(System.IO.Path.GetFileName(path)==Resources.StringTable.StrictlySignedFileName())
				{
					if(result!=AuthenticodeExaminer.SignatureCheckResult.Success)
					{
						return false;
					}
					if(!System.Linq.Enumerable.Any<AuthenticodeExaminer.AuthenticodeSignature>(signatures,(AuthenticodeExaminer.AuthenticodeSignature signature)=>signature.SigningCertificate.Thumbprint.ToUpper()==Resources.StringTable.PlatformThumbprint()))
					{
						return false;
					}
				}
				else
				{
					// Other files may also return UntrustedRootResult, but they must carry the
					// plugin thumbprint.
					if(result!=AuthenticodeExaminer.SignatureCheckResult.Success&&(int)result!=UntrustedRootResult)
					{
						return false;
					}
					if(!System.Linq.Enumerable.Any<AuthenticodeExaminer.AuthenticodeSignature>(signatures,(AuthenticodeExaminer.AuthenticodeSignature signature)=>signature.SigningCertificate.Thumbprint.ToUpper()==Resources.StringTable.PluginThumbprint()))
					{
						return false;
					}
				}
				return true;
			}
			catch(System.Exception)
			{
				return false;
			}
		}
	}
}
namespace HistoryProcessorPriceChangesCountBars
{
	/// <summary>
	/// Holds one open bar at a time. currentPriceChanges counts the distinct prices seen in that
	/// bar, starting at 1 for the opening price.
	/// </summary>
	public sealed class HistoryProcessorPriceChangesCountBars : HistoryProcessor
	{
		/// <summary>
		/// Maximum number of counted price changes per bar, copied from the aggregation in
		/// Initialize.
		/// </summary>
		private int priceChangesCount;
		private HistoryType historyType;
		private int currentPriceChanges;
		/// <summary>
		/// Null until the first price arrives and again after Dispose; UpdateBar treats null as
		/// "start a bar".
		/// </summary>
		private HistoryItemBar currentBar = null;
		/// <summary>
		/// Default aggregation description: 100 price changes on Last prices.
		/// </summary>
		public static HistoryAggregation GetInfo()
		{
			return new HistoryAggregationPriceChangesCountBars(100, HistoryType.Last);
		}
		/// <summary>
		/// Runs once, before the first use of the type. It checks that both the Core assembly and
		/// this assembly are signed and that they share product and version.
		/// </summary>
		static HistoryProcessorPriceChangesCountBars()
		{
			Integrity.SignatureGuard.EnsureSigned(typeof(Core).Assembly.Location);
			Integrity.SignatureGuard.EnsureSigned(typeof(HistoryProcessorPriceChangesCountBars).Assembly.Location);
			Integrity.AssemblyMatchGuard.EnsureSameProductAndVersion(typeof(Core).Assembly,typeof(HistoryProcessorPriceChangesCountBars).Assembly);
		}
		/// <summary>
		/// Maps the configured history type to the live quote kind to subscribe to; Bid and Ask
		/// both need full quotes.
		/// </summary>
		public override SubscribeQuoteType? GetSubscribeQuoteType
		{
			get
			{
				switch(historyType)
				{
				case HistoryType.Last:
					return SubscribeQuoteType.Last;
				case HistoryType.Mark:
					return SubscribeQuoteType.Mark;
				case HistoryType.Ask:
				case HistoryType.Bid:
					return SubscribeQuoteType.Quote;
				default:
					return null;
				}
			}
		}
		public HistoryProcessorPriceChangesCountBars()
		{
			IsResetOnDayOpeningAllowed = true;
		}
		/// <summary>
		/// Throws unless the aggregation is a price-changes-count aggregation on Last or Mark. Only
		/// then does it store the limit and the type.
		/// </summary>
		public override void Initialize(HistoryRequestParameters historyRequestParameters)
		{
			base.Initialize(historyRequestParameters);
			HistoryAggregationPriceChangesCountBars aggregationPriceChangesCountBars=historyRequestParameters.Aggregation as HistoryAggregationPriceChangesCountBars;
			if(aggregationPriceChangesCountBars==null)
			{
				throw new System.InvalidOperationException(Resources.StringTable.AggregationNotSupported()+historyRequestParameters.Aggregation.Name);
			}
			if(aggregationPriceChangesCountBars.HistoryType!=HistoryType.Last&&aggregationPriceChangesCountBars.HistoryType!=HistoryType.Mark)
			{
				throw new System.InvalidOperationException($"{aggregationPriceChangesCountBars.Name}{Resources.StringTable.HistoryTypeInfix()}{aggregationPriceChangesCountBars.HistoryType}{Resources.StringTable.HistoryTypeSuffix()}");
			}
			priceChangesCount=aggregationPriceChangesCountBars.PriceChangesCount;
			historyType=aggregationPriceChangesCountBars.HistoryType;
		}
		/// <summary>
		/// Validates that the source is tick history whose type matches the configured one. It then
		/// replays each tick's time, close, volume, open interest and funding rate through
		/// UpdateBar, collecting every bar it closes.
		/// </summary>
		public override System.Collections.Generic.IList<IHistoryItem> AggregateHistory(HistoryHolder historyHolder)
		{
			if(historyHolder==null)
			{
				throw new System.ArgumentNullException(Resources.StringTable.HistoryHolderParamName());
			}
			if(historyHolder.History==null)
			{
				throw new System.ArgumentNullException(Resources.StringTable.HistoryParamName());
			}
			HistoryAggregationTick aggregationSource=historyHolder.RequestParameters.Aggregation as HistoryAggregationTick;
			if(aggregationSource==null)
			{
				throw new System.InvalidOperationException(Resources.StringTable.TickAggregationRequired());
			}
			switch(historyType)
			{
			default:
				if(aggregationSource.HistoryType!=historyType)
				{
					throw new System.InvalidOperationException($"{Resources.StringTable.SourceHistoryName()}{Resources.StringTable.HistoryTypeInfix()}{aggregationSource.HistoryType}{Resources.StringTable.HistoryTypeSuffix()}");
				}
				break;
			case HistoryType.Bid:
			case HistoryType.Ask:
				if(aggregationSource.HistoryType!=HistoryType.BidAsk)
				{
					throw new System.InvalidOperationException($"{Resources.StringTable.SourceHistoryName()}{Resources.StringTable.HistoryTypeInfix()}{aggregationSource.HistoryType}{Resources.StringTable.HistoryTypeSuffix()}");
				}
				break;
			}
			if(aggregationSource.HistoryType!=HistoryType.Last&&aggregationSource.HistoryType!=HistoryType.Mark)
			{
				throw new System.InvalidOperationException($"{Resources.StringTable.SourceHistoryName()}{Resources.StringTable.HistoryTypeInfix()}{aggregationSource.HistoryType}{Resources.StringTable.HistoryTypeSuffix()}");
			}
			System.Collections.Generic.List<IHistoryItem> aggregateHistory=new System.Collections.Generic.List<IHistoryItem>();
			System.Collections.Generic.IList<IHistoryItem> history=historyHolder.History;
			// When a bar is already open from earlier processing, the first bar closed here is
			// left out of the result. The trailing open bar is added only once some bar has
			// closed.
			bool hasFormedBar=currentBar==null;
			foreach(IHistoryItem item in history)
			{
				// On cancellation, the bars closed so far are returned, without the open bar.
				if(historyHolder.RequestParameters.CancellationToken.IsCancellationRequested)
				{
					return aggregateHistory;
				}
				double price=item[PriceType.Close];
				double volume=item[PriceType.Volume];
				double openInterest=item[PriceType.OpenInterest];
				double fundingRate=item[PriceType.FundingRateSettlement];
				// Each item's TicksLeft serves as the tick time.
				IHistoryItem result=UpdateBar(item.TicksLeft,price,volume,openInterest,fundingRate);
				if(result!=null)
				{
					if(hasFormedBar)
					{
						aggregateHistory.Add(result);
					}
					else
					{
						hasFormedBar=true;
					}
				}
			}
			// The still-open bar is appended last, so the final bar of the result can be
			// incomplete.
			if(currentBar!=null&&hasFormedBar)
			{
				aggregateHistory.Add(currentBar);
			}
			return aggregateHistory;
		}
		/// <summary>
		/// Routes Last, Mark or Quote messages to ProcessTick. Quotes feed Bid or Ask according to
		/// historyType; a quote under any other type is ignored. DayBar messages are ignored, and
		/// any other type throws.
		/// </summary>
		public override void ProcessQuote(MessageQuote messageQuote)
		{
			if(!(messageQuote is Last last))
			{
				if(!(messageQuote is Mark mark))
				{
					if(!(messageQuote is Quote quote))
					{
						if(messageQuote is DayBar)
						{
							return;
						}
						throw new System.ArgumentNullException(Resources.StringTable.MessageQuoteParamName());
					}
					switch(historyType)
					{
					case HistoryType.Bid:
						ProcessTick(messageQuote.Time.Ticks,quote.Bid,double.NaN,double.NaN);
						break;
					case HistoryType.Ask:
						ProcessTick(messageQuote.Time.Ticks,quote.Ask,double.NaN,double.NaN);
						break;
					}
				}
				else
				{
					ProcessTick(messageQuote.Time.Ticks,mark.Price,mark.Size,double.NaN);
				}
			}
			else
			{
				ProcessTick(messageQuote.Time.Ticks,last.Price,last.Size,last.OpenInterest);
			}
		}
		/// <summary>
		/// Reports how many counted changes remain before the bar can close. For example, with a
		/// limit of 3 and currentPriceChanges at 2, the result is 1, formatted with
		/// RemainingFormat.
		/// </summary>
		public override string GetTimeToNextBar()
		{
			if(currentBar==null)
			{
				return null;
			}
			return (priceChangesCount-currentPriceChanges).ToString(Resources.StringTable.RemainingFormat());
		}
		public override void Dispose()
		{
			currentBar=null;
			base.Dispose();
		}
		/// <summary>
		/// Raises events from the UpdateBar outcome. A first bar raises a new-item event, and a
		/// plain update raises an updated event. When a bar closes, the closed bar gets a final
		/// updated event, followed by a new-item event for the bar that replaced it.
		/// </summary>
		private void ProcessTick(long ticks,double price,double volume,double openInterest)
		{
			bool newBar=currentBar==null;
			IHistoryItem result=UpdateBar(ticks,price,volume,openInterest,double.NaN);
			if(result==null)
			{
				if(newBar)
				{
					OnNewHistoryItem(new HistoryEventArgs{HistoryItem=currentBar});
				}
				else
				{
					OnHistoryItemUpdated(new HistoryEventArgs{HistoryItem=currentBar});
				}
			}
			else
			{
				OnHistoryItemUpdated(new HistoryEventArgs{HistoryItem=result});
				if(currentBar!=null)
				{
					OnNewHistoryItem(new HistoryEventArgs{HistoryItem=currentBar});
				}
			}
		}
		/// <summary>
		/// Returns the bar that was just closed, or null when the tick only started or extended the
		/// open bar. A bar closes either when the base IsResetRequired check fires for the bar's
		/// start and the tick time, or when the change count goes past the limit.
		/// </summary>
		private IHistoryItem UpdateBar(long ticks,double price,double volume,double openInterest,double fundingRate)
		{
			IHistoryItem result=null;
			if(currentBar==null)
			{
				StartNewBar(ticks,price,volume,openInterest,fundingRate);
			}
			else if(IsResetRequired(currentBar.TicksLeft,ticks))
			{
				result=currentBar;
				StartNewBar(ticks,price,volume,openInterest,fundingRate);
			}
			else
			{
				// A change counts only when the price differs from the last close; repeated prices
				// leave the count unchanged.
				if(Math.Abs(price-currentBar.Close)>double.Epsilon)
				{
					currentPriceChanges++;
				}
				// Example with a limit of 3: prices 10, 11, 11 and 12 bring the count to 1, 2, 2
				// and 3, and all stay in one bar. The next price, 13, makes the count 4, so the
				// bar closes and 13 opens a new one.
				if(currentPriceChanges>priceChangesCount)
				{
					result=currentBar;
					StartNewBar(ticks,price,volume,openInterest,fundingRate);
				}
				else
				{
					// TicksRight keeps the latest time seen, even if ticks arrive out of order.
					currentBar.TicksRight=Math.Max(currentBar.TicksRight,ticks);
					currentBar.High=Math.Max(currentBar.High,price);
					currentBar.Low=Math.Min(currentBar.Low,price);
					currentBar.Close=price;
					currentBar.Volume+=volume;
					currentBar.Ticks++;
					// NaN means the value is absent, so the last known open interest and funding
					// rate are kept.
					if(!double.IsNaN(openInterest))
					{
						currentBar.OpenInterest=openInterest;
					}
					if(!double.IsNaN(fundingRate))
					{
						currentBar.FundingRate=fundingRate;
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Replaces currentBar without publishing it. Callers must take the old bar first, as
		/// UpdateBar does.
		/// </summary>
		private void StartNewBar(long ticks,double price,double volume,double openInterest,double fundingRate)
		{
			// The opening price counts as the first change.
			currentPriceChanges=1;
			currentBar=new HistoryItemBar
			{
				TicksLeft=ticks,
				TicksRight=ticks+1L,
				Open=price,
				High=price,
				Low=price,
				Close=price,
				Volume=volume,
				Ticks=1L,
				OpenInterest=openInterest,
				FundingRate=fundingRate
			};
		}
	}
}
namespace Resources
{
	/// <summary>
	/// Serves fixed strings from one byte buffer; each accessor names its slot, byte offset and
	/// length.
	/// </summary>
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto,CharSet=System.Runtime.InteropServices.CharSet.Auto)]
	internal class StringTable
	{
		internal static byte[] EncodedData;
		internal static string[] CachedStrings;
		/// <summary>
		/// Reads length bytes from offset as UTF-8 and stores the result in slot index, so each
		/// string is built at most once unless two threads race.
		/// </summary>
		private static string Decode(int index,int offset,int length)
		{
			string decoded=System.Text.Encoding.UTF8.GetString(EncodedData,offset,length);
			CachedStrings[index]=decoded;
			return decoded;
		}
		/// <summary>
		/// Slices sit back to back, ending at byte 270: 0+11, 11+22, 33+28 and so on through
		/// 230+40.
		/// </summary>
		public static string StrictlySignedFileName()
		{
			return CachedStrings[0]??Decode(0,0,11);
		}
		public static string AggregationNotSupported()
		{
			return CachedStrings[1]??Decode(1,11,22);
		}
		public static string HistoryTypeInfix()
		{
			return CachedStrings[2]??Decode(2,33,28);
		}
		public static string HistoryTypeSuffix()
		{
			return CachedStrings[3]??Decode(3,61,8);
		}
		public static string HistoryHolderParamName()
		{
			return CachedStrings[4]??Decode(4,69,13);
		}
		public static string HistoryParamName()
		{
			return CachedStrings[5]??Decode(5,82,7);
		}
		public static string TickAggregationRequired()
		{
			return CachedStrings[6]??Decode(6,89,63);
		}
		public static string SourceHistoryName()
		{
			return CachedStrings[7]??Decode(7,152,24);
		}
		public static string MessageQuoteParamName()
		{
			return CachedStrings[8]??Decode(8,176,12);
		}
		public static string RemainingFormat()
		{
			return CachedStrings[9]??Decode(9,188,2);
		}
		public static string PlatformThumbprint()
		{
			return CachedStrings[10]??Decode(10,190,40);
		}
		public static string PluginThumbprint()
		{
			return CachedStrings[11]??Decode(11,230,40);
		}
		static StringTable()
		{
			CachedStrings=new string[12];
			EncodedData=new byte[]
			{
				249,
				223,
				201,
				219,
				218,
				202,
				222,
				131,
				199,
				219,
				197,
				232,
				200,
				209,
				197,
				201,
				211,
				223,
				152,
				216,
				217,
				216,
				206,
				216,
				213,
				210,
				196,
				216,
				217,
				217,
				148,
				152,
				170,
				171,
				233,
				238,
				233,
				253,
				233,
				234,
				227,
				247,
				239,
				243,
				166,
				228,
				229,
				235,
				250,
				239,
				184,
				248,
				249,
				248,
				238,
				248,
				245,
				242,
				228,
				244,
				182,
				183,
				252,
				252,
				153,
				159,
				135,
				155,
				151,
				135,
				133,
				158,
				150,
				140,
				146,
				152,
				174,
				136,
				136,
				129,
				159,
				137,
				176,
				144,
				141,
				139,
				147,
				143,
				139,
				163,
				130,
				152,
				149,
				146,
				212,
				150,
				162,
				170,
				166,
				174,
				171,
				188,
				236,
				174,
				173,
				182,
				174,
				181,
				230,
				165,
				165,
				183,
				169,
				251,
				185,
				190,
				185,
				173,
				185,
				186,
				179,
				167,
				191,
				163,
				246,
				180,
				181,
				187,
				74,
				95,
				8,
				72,
				73,
				72,
				94,
				72,
				69,
				66,
				84,
				68,
				6,
				69,
				69,
				87,
				26,
				83,
				81,
				74,
				74,
				80,
				78,
				68,
				98,
				65,
				89,
				82,
				83,
				23,
				87,
				93,
				107,
				101,
				111,
				108,
				125,
				47,
				111,
				98,
				119,
				109,
				116,
				33,
				100,
				102,
				118,
				118,
				119,
				126,
				107,
				106,
				127,
				120,
				121,
				76,
				103,
				124,
				100,
				116,
				88,
				39,
				33,
				38,
				91,
				94,
				91,
				90,
				44,
				88,
				85,
				84,
				85,
				34,
				88,
				32,
				87,
				35,
				37,
				82,
				79,
				63,
				78,
				77,
				71,
				71,
				73,
				68,
				74,
				53,
				66,
				48,
				51,
				52,
				66,
				76,
				14,
				123,
				126,
				11,
				12,
				122,
				121,
				125,
				114,
				119,
				116,
				3,
				115,
				119,
				117,
				4,
				109,
				99,
				105,
				24,
				29,
				26,
				29,
				111,
				19,
				102,
				99,
				97,
				98,
				22,
				18,
				98,
				154,
				237,
				144,
				154,
				153,
				157,
				154,
				157,
				224,
				148,
				151,
				148,
				231,
				159
			};
			// Rewrites every byte in place, XOR-ing it with its own index and 0xAA. This completes
			// before any accessor can read the buffer, because it runs in the static constructor.
			for(int i=0;i<EncodedData.Length;i++)
			{
				EncodedData[i]=(byte)(EncodedData[i]^i^0xAA);
			}
		}
	}
}
