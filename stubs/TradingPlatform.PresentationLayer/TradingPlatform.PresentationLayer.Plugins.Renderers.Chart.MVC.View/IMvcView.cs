// Stand-in for the trading platform's API: the view side of the chart's model-view-controller (told of the model's
// changes by the kind of data that changed).
namespace TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.View
{
    public partial interface IMvcView<T>
    {
    }
}
