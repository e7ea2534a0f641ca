// Stand-in for the trading platform's API: the chart's day high/low lines (042's renderer), made with the chart when first
// asked for (its main window draws it among its renderers); hidden until its commands or settings show them.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class Chart
    {
        private ChartDayHighLowRenderer dayHighLowRenderer;

        public ChartDayHighLowRenderer DayHighLowRenderer => this.dayHighLowRenderer ??= new ChartDayHighLowRenderer(this);
    }
}
