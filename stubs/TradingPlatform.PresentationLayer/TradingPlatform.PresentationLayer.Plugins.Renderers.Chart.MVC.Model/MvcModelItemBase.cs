// Stand-in for the trading platform's API: a change of the chart's model, told to the model's listeners with its kind.
namespace TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.MVC.Model
{
    public partial class MvcModelItemBase<T>
    {
        public MvcModelItemBase(T itemType, object value)
        {
            this.ItemType = itemType;
            this.Value = value;
        }

        public T ItemType { get; }

        public object Value { get; }
    }
}
