/*
 * Mutable data for one horizontal forward line: price, start and end as UTC ticks, a closed flag,
 * and a type fixed at initialization. EndTimeTicks starts at DateTime.MaxValue.Ticks, so a new
 * line reaches indefinitely until ExtendLines gives it an end.
 */
using System;
using TradingPlatform.BusinessLayer.Abstractions;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.VolumeAnalysisRenderers.VWAPRenreder;

internal class VwapForwardLine
{
	private long startTimeTicks;

	private long endTimeTicks;

	private double price;

	private bool isClosed;

	private readonly VwapForwardLineType type;

	public long StartTimeTicks
	{
		get
		{
			return startTimeTicks;
		}
		set
		{
			startTimeTicks = value;
		}
	}

	public long EndTimeTicks
	{
		get
		{
			return endTimeTicks;
		}
		set
		{
			endTimeTicks = value;
		}
	}

	public double Price
	{
		get
		{
			return price;
		}
		set
		{
			price = value;
		}
	}

	public DateTime StartTime => new DateTime(StartTimeTicks, DateTimeKind.Utc);

	public DateTime EndTime => new DateTime(EndTimeTicks, DateTimeKind.Utc);

	/// <summary>
	/// Set by ExtendLines once a bar's high-low range covers Price. Closed lines are filtered out
	/// of later extension passes.
	/// </summary>
	public bool IsClosed
	{
		get
		{
			return isClosed;
		}
		set
		{
			isClosed = value;
		}
	}

	public VwapForwardLineType Type
	{
		get
		{
			return type;
		}
		init
		{
			type = value;
		}
	}

	public VwapForwardLine()
	{
		EndTimeTicks = DateTime.MaxValue.Ticks;
	}
}
