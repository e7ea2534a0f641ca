// Stand-in for the trading platform's API: the selected item of a radio group under the name that views bind (set with an
// item of the value to pick).
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class RadioButtonSwitcherViewController
    {
        public SelectItem SelectedValue
        {
            get => this.SelectedItem;
            set => this.SelectedItem = value == null ? null : this.Items.FirstOrDefault(i => Equals(i.Value, value.Value)) ?? value;
        }
    }
}
