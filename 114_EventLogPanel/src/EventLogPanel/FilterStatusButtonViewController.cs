/*
 * Writes the filter summary into the bound HTML element's ValueId as text. It shows the "all" text
 * when no items or every item is checked, and otherwise the localized checked-and-total format;
 * for example, 2 of 5 checked formats "2" and "5".
 */
using System;
using System.Linq;

using EncodedStrings;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace EventLogPanel
{
    internal class FilterStatusButtonViewController : FilterButtonViewController
    {
        public FilterStatusButtonViewController(IHtmlBindable bindedObject, string elementId)
            : base(bindedObject, elementId)
        {
        }

        public override void UpdateFilterStatus()
        {
            int itemsCount = filterMenu.Items.Count;
            int CheckedItemsCount = filterMenu.Items.Where(x => x.IsChecked).Count();
            string text = (CheckedItemsCount == itemsCount || CheckedItemsCount == 0) ? loc._(StringResources.AllItemsKey(), null, StringResources.FilterButtonLocalizationContext()) : string.Format(loc._(StringResources.CheckedCountFormatKey(), null, StringResources.FilterButtonLocalizationContext()), CheckedItemsCount.ToString(), itemsCount.ToString());
            this.BindedObject.UpdateHtml(this.ValueId, HtmlAction.Text, text);
        }
    }
}
