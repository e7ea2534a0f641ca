/*
 * Holds the horizontal forward lines drawn from one VWAP history item: the VWAP line, an upper and
 * lower pair per enabled deviation band, and up and down MPD lists. Initialize must run first,
 * because it stores the item from which CreateDeviationLines and CreateMpdLines read prices and
 * start ticks. Update later moves the existing lines to a new item's prices in place rather than
 * rebuilding them. Lines flattens them for the calculator's extension pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer.Abstractions;
using TradingPlatform.PresentationLayer.Plugins;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.VolumeAnalysisRenderers.VWAPRenreder;

internal class VwapForwardArea : IDisposable
{
	private IVwapHistoryItem vwapItem;

	private VwapForwardLine vwapLine;

	/// <summary>
	/// Holds upper lines only. Each lower partner is reached through LowerLine, so Lines does not
	/// yield it.
	/// </summary>
	public IList<VwapDeviationForwardLine> DeviationLines;

	private IList<VwapForwardLine> upMpd;

	private IList<VwapForwardLine> downMpd;

	public VwapForwardLine VwapLine
	{
		get
		{
			return vwapLine;
		}
		private set
		{
			vwapLine = value;
		}
	}

	public IList<VwapForwardLine> UpMpd
	{
		get
		{
			return upMpd;
		}
		set
		{
			upMpd = value;
		}
	}

	public IList<VwapForwardLine> DownMpd
	{
		get
		{
			return downMpd;
		}
		set
		{
			downMpd = value;
		}
	}

	/// <summary>
	/// Yields in order: the VWAP line, the deviation upper lines, the up MPD lines, then the down
	/// MPD lines. Null or empty parts are skipped.
	/// </summary>
	public IEnumerable<VwapForwardLine> Lines
	{
		get
		{
			if (VwapLine != null)
			{
				yield return VwapLine;
			}
			if (DeviationLines != null)
			{
				foreach (VwapDeviationForwardLine line in DeviationLines)
				{
					yield return line;
				}
			}
			if (UpMpd != null && UpMpd.Count > 0)
			{
				foreach (VwapForwardLine line in UpMpd)
				{
					yield return line;
				}
			}
			if (DownMpd == null || DownMpd.Count <= 0)
			{
				yield break;
			}
			foreach (VwapForwardLine line in DownMpd)
			{
				yield return line;
			}
		}
	}

	public void Initialize(IVwapHistoryItem item)
	{
		UpdateVwapLine(item);
	}

	/// <summary>
	/// Each band gets an upper line at +offset and a lower line at -offset from the stored item.
	/// The first band has no previous lines and IsLimited false. For bands A then B,
	/// B.PreviousUpperLine is A, B.PreviousLowerLine is A.LowerLine, and B.IsLimited is true.
	/// </summary>
	public void CreateDeviationLines(List<VwapStdBand> enabledDeviation)
	{
		List<VwapDeviationForwardLine> list = new List<VwapDeviationForwardLine>();
		VwapDeviationForwardLine previousUpperLine = null;
		VwapForwardLine previousLowerLine = null;
		foreach (VwapStdBand item in enabledDeviation)
		{
			VwapDeviationForwardLine upperLine = new VwapDeviationForwardLine(item.Id)
			{
				Price = VwapBandPrice.GetPrice(vwapItem, item.GetOffset(vwapItem)),
				StartTimeTicks = vwapItem.TicksLeft,
				Type = VwapForwardLineType.쓸쒄,
				PreviousUpperLine = previousUpperLine,
				PreviousLowerLine = previousLowerLine,
				IsLimited = (previousUpperLine != null)
			};
			VwapForwardLine lowerLine = new VwapForwardLine
			{
				Price = VwapBandPrice.GetPrice(vwapItem, -item.GetOffset(vwapItem)),
				StartTimeTicks = vwapItem.TicksLeft,
				Type = VwapForwardLineType.쓸쒄
			};
			upperLine.LowerLine = lowerLine;
			list.Add(upperLine);
			previousUpperLine = upperLine;
			previousLowerLine = lowerLine;
		}
		// Replaces any earlier list wholesale rather than merging into it.
		DeviationLines = list;
	}

	/// <summary>
	/// Builds count up and down pairs, passing i + 1 as the level. The calculator calls this with
	/// count 1, so each list gets one line at level 1.
	/// </summary>
	public void CreateMpdLines(int count, double deviationValue)
	{
		List<VwapForwardLine> upLines = new List<VwapForwardLine>();
		List<VwapForwardLine> downLines = new List<VwapForwardLine>();
		for (int i = 0; i < count; i++)
		{
			upLines.Add(new VwapForwardLine
			{
				Price = VwapBandPrice.GetPrice(vwapItem, deviationValue, i + 1),
				StartTimeTicks = vwapItem.TicksLeft,
				Type = VwapForwardLineType.쓸쒓
			});
			downLines.Add(new VwapForwardLine
			{
				Price = VwapBandPrice.GetPrice(vwapItem, -deviationValue, i + 1),
				StartTimeTicks = vwapItem.TicksLeft,
				Type = VwapForwardLineType.쓸쒓
			});
		}
		UpMpd = upLines;
		DownMpd = downLines;
	}

	/// <summary>
	/// Moves the lines to the new item without creating any. First throws InvalidOperationException
	/// if a band in deviations has no line with its Id, for example a band enabled after
	/// CreateDeviationLines ran.
	/// </summary>
	internal void Update(IVwapHistoryItem item, List<VwapStdBand> deviations, double mpdValue)
	{
		UpdateVwapLine(item);
		if (DeviationLines != null)
		{
			foreach (VwapStdBand deviation in deviations)
			{
				VwapDeviationForwardLine upperLine = DeviationLines.First((VwapDeviationForwardLine s) => s.DeviationId == deviation.Id);
				upperLine.Price = VwapBandPrice.GetPrice(item, deviation.GetOffset(item));
				upperLine.StartTimeTicks = item.TicksLeft;
				VwapForwardLine lowerLine = upperLine.LowerLine;
				lowerLine.Price = VwapBandPrice.GetPrice(item, -deviation.GetOffset(item));
				lowerLine.StartTimeTicks = item.TicksLeft;
			}
		}
		if (UpMpd != null && DownMpd != null)
		{
			// The bound comes from UpMpd alone. CreateMpdLines fills both lists to the same
			// length.
			int count = UpMpd.Count;
			for (int i = 0; i < count; i++)
			{
				VwapForwardLine set = UpMpd[i];
				set.Price = VwapBandPrice.GetPrice(item, mpdValue, i + 1);
				set.StartTimeTicks = item.TicksLeft;
				VwapForwardLine set2 = DownMpd[i];
				set2.Price = VwapBandPrice.GetPrice(item, -mpdValue, i + 1);
				set2.StartTimeTicks = item.TicksLeft;
			}
		}
	}

	/// <summary>
	/// Stores the item so that later Create calls price from it. The VWAP line is created once and
	/// afterwards only has its price and start ticks moved.
	/// </summary>
	private void UpdateVwapLine(IVwapHistoryItem item)
	{
		vwapItem = item;
		if (VwapLine == null)
		{
			VwapForwardLine line = new VwapForwardLine
			{
				Type = VwapForwardLineType.쓸쓸
			};
			VwapLine = line;
		}
		VwapLine.Price = item.Value;
		VwapLine.StartTimeTicks = item.TicksLeft;
	}

	/// <summary>
	/// Lists are cleared in place, so any holder of the same list instance sees it empty.
	/// </summary>
	public void Dispose()
	{
		vwapItem = null;
		VwapLine = null;
		DeviationLines?.Clear();
		UpMpd?.Clear();
		DownMpd?.Clear();
	}
}
