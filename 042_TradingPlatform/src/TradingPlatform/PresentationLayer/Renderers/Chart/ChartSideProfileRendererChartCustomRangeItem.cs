/*
 * Delays and merges reloads of a volume profile over a caller-supplied date range, and clips that
 * range to the chart's session time frames. Each Reload call cancels the delay started by any
 * earlier call, then starts a background task. That task waits 500 ms and runs the base reload
 * only if no newer call has cancelled it. So a burst of calls within half a second ends in a
 * single calculation.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
	public class ChartSideProfileRendererChartCustomRangeItem : ChartSideProfileRendererItem
	{
		private CancellationTokenSource reloadDelayTokenSource;

		public ChartSideProfileRendererChartCustomRangeItem(string id, Chart chart, DateTimeRange rangeSelector, bool enabled, Plugins.Renderers.Chart.Chart.Utils.VolumeProfileHistogramSettings settings)
			: base(id, chart, rangeSelector, enabled, settings)
		{
		}

		public override void Reload(bool forceReload)
		{
			// Cancelling the earlier token source stops its pending delay, so only the latest
			// call's task can reach base.Reload.
			if (reloadDelayTokenSource != null)
			{
				reloadDelayTokenSource.Cancel();
				reloadDelayTokenSource.Dispose();
				reloadDelayTokenSource = null;
			}
			if (!IsLoadingAllowed)
			{
				return;
			}
			reloadDelayTokenSource = new CancellationTokenSource();
			CancellationToken cancellationToken = reloadDelayTokenSource.Token;
			Task.Factory.StartNew(delegate
			{
				// A cancelled token makes the wait throw, which ends the task early; the check
				// below covers a cancel that lands just after the delay ends.
				Task.Delay(500, cancellationToken).Wait(cancellationToken);
				if (!cancellationToken.IsCancellationRequested)
				{
					base.Reload(forceReload);
				}
			}, cancellationToken);
		}

		protected override void ApplySessionTimeFrames(Interval<DateTime>[] timeframes, ref DateTime from, ref DateTime to)
		{
			// Takes the intersection instead of replacing the range: a 09:00–17:00 range with
			// sessions 09:30–16:00 becomes 09:30–16:00, while a 10:00 start stays 10:00.
			from = new DateTime(Math.Max(from.Ticks, timeframes[0].From.Ticks), DateTimeKind.Utc);
			to = new DateTime(Math.Min(to.Ticks, timeframes[timeframes.Length - 1].To.Ticks), DateTimeKind.Utc);
		}
	}
}
