// Stand-in for the trading platform's API: a toolbar drop-down shows its items' texts in the user's language.
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public partial class ToolbarRendererComboBoxItem
    {
        /// <summary>Translates the items' texts (their keys in the plug-in's folder <paramref name="caption"/>).</summary>
        public void Localize(string caption)
        {
            this.Items = this.Items.Select(i => new ComboItem(loc._(i.Text, caption: caption), i.Value)).ToList();
            var selected = this.Items.FirstOrDefault(i => Equals(i.Value, this.selectedItem?.Value));
            if (selected != null)
            {
                this.selectedItem = selected;
                this.Text = selected.Text;
            }
        }
    }
}
