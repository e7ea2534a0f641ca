// Stand-in for the trading platform's API: what a settings view that lays its items out itself (in columns) calls of
// its base: the texts of its items, the handling of an item's changed value, and an item's relations.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.ViewControllers
{
    public partial class SettingItemContainerViewController
    {
        public void Localize()
        {
            foreach (var controller in this.Controllers)
                controller.Localize();
        }

        protected void Controller_ValueChanged(ViewController controller) => this.OnItemValueChanged(controller);

        /// <summary>Evaluates the relations of the items that depend on the item (all of them while populating).</summary>
        protected void CheckRelation(SettingItem item, bool isPopulating) => this.UpdateRelations(isPopulating ? null : item);
    }
}
