/*
 * One timed price and size sample, with its close, fed into VWAP ranges.
 */
using System;

namespace HistoryProcessorVwap.Models
{
	public interface IVWAPSourceItem : ICloneable
	{
		DateTime Time { get; }

		double Price { get; }

		double Size { get; }

		double Close { get; set; }
	}
}
