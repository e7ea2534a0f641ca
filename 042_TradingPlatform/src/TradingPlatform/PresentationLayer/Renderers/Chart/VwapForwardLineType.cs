namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
	/// <summary>
	/// What a VWAP forward line extends: the VWAP itself, a standard deviation band or a permissible deviation band.
	/// </summary>
	internal enum VwapForwardLineType
	{
		쓸쓸,
		쓸쒄,
		쓸쒓
	}
}
