// Stand-in for the trading platform's API: a toolbar drop-down set to the item of a value.
using System.Linq;

namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public partial class ToolbarRendererComboBoxItem
    {
        /// <summary>Selects the item whose value this is (none when no item has it).</summary>
        public void SetValue(object value) => this.SelectedItem = this.Items.FirstOrDefault(i => Equals(i.Value, value));
    }
}
