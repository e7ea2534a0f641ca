// Stand-in for the trading platform's API: the text key of the volume analysis' "not for this aggregation" warning.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public static partial class VolumeAnalysisExtensions
    {
        public const string VALUES_NOT_SUPPORTED_FOR_AGGREGATION = nameof(VALUES_NOT_SUPPORTED_FOR_AGGREGATION);
    }
}
