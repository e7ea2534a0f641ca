// Stand-in for the trading platform's API: shows a drop-down's items in the user's language (their texts are
// localization keys of the group given).
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class DropDownViewController
    {
        public void Localize(string group) =>
            this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.SetInnerHtml, string.Join("|", this.items.Select(i => loc._(i.Text, null, group))));
    }
}
