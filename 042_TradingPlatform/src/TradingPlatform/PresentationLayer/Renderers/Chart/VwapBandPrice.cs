using TradingPlatform.BusinessLayer.Abstractions;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
	/// <summary>
	/// Prices of a VWAP item's bands: at a deviation from its value, or at a multiple of a percentage of it (the
	/// permissible deviation, given in % of the price).
	/// </summary>
	internal static class VwapBandPrice
	{
		internal static double GetPrice(IVwapHistoryItem item, double deviation)
		{
			return item.GetDeviationPrice(deviation);
		}

		internal static double GetPrice(IVwapHistoryItem item, double percent, int multiplier)
		{
			return item.GetDeviationPrice(item.Value / 100.0 * percent * multiplier);
		}
	}
}
