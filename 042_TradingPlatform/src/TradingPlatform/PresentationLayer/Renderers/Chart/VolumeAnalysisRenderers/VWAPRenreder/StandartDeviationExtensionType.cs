/*
 * Two internal VWAP enums. The first sets how a standard deviation extension is drawn: none, line,
 * area, or line and area. The second sets whether its value is a standard deviation or a
 * percentage.
 */
using System.ComponentModel;
using System.Reflection;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.VolumeAnalysisRenderers.VWAPRenreder
{
	[Obfuscation(Exclude = true)]
	internal enum STDForwardExtensionsType
	{
		[Description("None")]
		None,
		[Description("Line")]
		Line,
		[Description("Area")]
		Area,
		[Description("Line + Area")]
		LineAndArea
	}

	[Obfuscation(Exclude = true)]
	internal enum STDValueType
	{
		[Description("Standard deviation")]
		STD,
		[Description("Percentage")]
		Percentage,
	}
}
