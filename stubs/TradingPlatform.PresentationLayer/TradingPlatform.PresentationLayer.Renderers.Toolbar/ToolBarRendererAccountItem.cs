// Stand-in for the trading platform's API: a toolbar drop-down of the platform's accounts; it shows the selected
// account's name and tells when another account is chosen.
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public partial class ToolBarRendererAccountItem : ToolbarRendererComboBoxItem
    {
        public Account SelectedAccount
        {
            get => this.SelectedItem?.Value as Account;
            set => this.SelectedItem = value == null ? null : this.Items.FirstOrDefault(i => i.Value == value) ?? new ComboItem(value.Name, value);
        }

        /// <summary>Lists the accounts of the platform's connections.</summary>
        public void Populate() => this.Items = Core.Instance.Accounts.Select(a => new ComboItem(a.Name, a)).ToList();
    }
}
