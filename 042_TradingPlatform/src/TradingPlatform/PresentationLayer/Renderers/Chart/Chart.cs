using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Chart;
using TradingPlatform.BusinessLayer.Native;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.View;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
	/// <summary>
	/// Main Chart Renderer class
	/// </summary>
	public partial class Chart : ChartBase, ICustomizable, IScrollableChart, ICrosshairable, IMvcView<ModelDataType>, TradingPlatform.BusinessLayer.Chart.IChart
	{
		/// <summary>
		/// Get cursor style for the specified chart area location.
		/// </summary>
		/// <param name="e">Mouse event arguments</param>
		public override NativeCursors GetCursor(ChartMouseNativeEventArgs e)
		{
			// Get cursor style for the specified renderer
			foreach (var renderer in renderers)
			{
				var cursor = renderer.GetCursor(e);

				// The first renderer returning a cursor other than None wins, so the order of
				// renderers decides priority.
				if (cursor != NativeCursors.None)
					return cursor;
			}

			// Reached when there are no renderers or none supplies a cursor.
			return base.GetCursor(e);
		}

		/// <summary>
		/// Show tooltip depending on the cursor location and currently active renderer.
		/// </summary>
		public override void UpdateTooltip(ChartMouseNativeEventArgs e = null)
		{
			string tooltipText = null;

			foreach (var renderer in renderers)
			{
				tooltipText = renderer.TryShowTooltip(e);

				// An empty string still counts as an answer and stops the search; only null passes
				// to the next renderer.
				if (tooltipText != null)
				{
					break;
				}
			}

			if (tooltipText != null)
			{
				// Skipping the assignment when the text is unchanged avoids re-setting the tooltip
				// on every mouse move.
				if (tooltipText == Tooltip)
				{
					return;
				}

				Tooltip = tooltipText;

				return;
			}

			// Return to default Tooltip
			base.UpdateTooltip(e);
		}
	}
}
