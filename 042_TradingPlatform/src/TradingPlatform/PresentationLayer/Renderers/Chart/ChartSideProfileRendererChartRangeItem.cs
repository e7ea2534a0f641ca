/*
 * Profile item whose range runs from the first bar of the chart's main history to
 * DateTime.MaxValue. It skips session correction and creates no session monitor, so TryUpdate
 * never reloads it.
 */
using System;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Misc;
using TradingPlatform.BusinessLayer.Utils;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
	public class ChartSideProfileRendererChartRangeItem : ChartSideProfileRendererItem
	{
		protected override bool IsCorrectionBySessionRequired => false;

		public ChartSideProfileRendererChartRangeItem(string id, Chart chart, bool enabled, Plugins.Renderers.Chart.Chart.Utils.VolumeProfileHistogramSettings settings)
			: base(id, chart, new DateTimeRange(), enabled, settings)
		{
		}

		internal override void UpdateRange()
		{
			DateTime dateTime = DateTime.MaxValue;
			// With no history loaded, from equals MaxValue, giving an empty range and an Index of
			// 0.
			DateTime from = ((Chart?.MainCashItemSeries?.CashItem?.historicalData != null) ? Chart.MainCashItemSeries.CashItem.historicalData[0, SeekOriginHistory.Begin].TimeLeft : dateTime);
			base.Range.SetRange(from, dateTime);
			// The span is huge whenever history exists, so CompareTo sorts this item after any
			// bounded range.
			Index = dateTime.Ticks - from.Ticks;
		}

		protected override SessionTransitionMonitor CreateSessionTransitionMonitor()
		{
			return null;
		}
	}
}
