using System;

namespace HistoryProcessorVwap.Models
{
	/// <summary>
	/// One source bar (or trade) as the VWAP calculation reads it: its time, the price it weighs, its volume and its close.
	/// </summary>
	internal sealed class VwapSourceItem : IVWAPSourceItem
	{
		public DateTime Time { get; set; }

		public double Price { get; set; }

		public double Size { get; set; }

		public double Close { get; set; }

		public object Clone()
		{
			return this.MemberwiseClone();
		}
	}
}
