// Stand-in for the trading platform's API: a change of one kind of the chart's model data.
using TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.View;

namespace TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.Controller
{
    public partial class ChartMvcCommand
    {
        public ChartMvcCommand(ModelDataType dataType) => this.DataType = dataType;

        public ModelDataType DataType { get; }
    }
}
