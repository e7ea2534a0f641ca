/*
 * Upper line of one standard-deviation band. It links to its own lower line and to the previous
 * band's upper and lower lines, and IsLimited marks bands after the first.
 */
using TradingPlatform.BusinessLayer.Abstractions;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.VolumeAnalysisRenderers.VWAPRenreder;

internal class VwapDeviationForwardLine : VwapForwardLine
{
	/// <summary>
	/// VwapForwardArea.Update matches this against a band Id to find the line to move.
	/// </summary>
	public readonly int DeviationId;

	public VwapForwardLine PreviousUpperLine;

	public VwapForwardLine LowerLine;

	public VwapForwardLine PreviousLowerLine;

	private bool isLimited;

	public bool IsLimited
	{
		get
		{
			return isLimited;
		}
		set
		{
			isLimited = value;
		}
	}

	public VwapDeviationForwardLine(int deviationId)
	{
		DeviationId = deviationId;
	}
}
