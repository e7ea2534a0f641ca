// Stand-in for the trading platform's API: selecting a drop-down's item by the value that it stands for.
namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class DropDownViewController
    {
        public void SetValue(object value) => this.SelectedItem = this.Items.Find(i => Equals(i.Value, value));
    }
}
