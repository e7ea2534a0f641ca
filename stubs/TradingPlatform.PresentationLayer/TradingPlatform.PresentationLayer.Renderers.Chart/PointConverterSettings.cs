// Stand-in for the trading platform's API: how a time is turned into a window's pixel column (whether times between bars
// fall on the bar that holds them).
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class PointConverterSettings
    {
        public PointConverterSettings(bool useBarTime) => this.UseBarTime = useBarTime;

        public bool UseBarTime { get; }
    }
}
