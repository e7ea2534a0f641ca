/*
 * Keeps a filter menu of drawing types and turns its checked items into a selection and a status
 * text. AddItem adds each type at most once, with its description as the item key and the type
 * itself as the tag. Selected treats a menu with nothing checked as if every type were chosen.
 * UpdateFilterStatus shows one text when all or none are checked, and a text with counts
 * otherwise. Clearing unchecks every item and then raises the filtration change.
 */
namespace ObjectManagerPlugin
{
    using System.Collections.Generic;
    using System.Linq;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.Chart;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
    using obf = a.bj;
    /// <summary>
    /// Filter control for drawing types
    /// </summary>
    public class FilterDrawingTypesButtonViewController : FilterButtonViewController
    {
        /// <summary>
        /// Currently selected drawing types
        /// </summary>
        public IList<DrawingType> Selected => filterMenu.Items.Where(item => item.IsChecked).Count() == 0 ? filterMenu.Items.Select(item => (DrawingType)item.Tag).ToList() : filterMenu.Items.Where(item => item.IsChecked).Select(item => (DrawingType)item.Tag).ToList();

        /// <summary>
        /// ctor
        /// </summary>
        public FilterDrawingTypesButtonViewController(IHtmlBindable bindedObject, string elementId) : base(bindedObject, elementId)
        {
        }

        /// <summary>
        /// Adds drawing type to the filter
        /// </summary>
        public void AddItem(DrawingType drawingType)
        {
            // The duplicate check compares tags, so a second AddItem with the same type leaves the
            // menu unchanged.
            if (!filterMenu.Items.Any(x => (DrawingType)x.Tag == drawingType))
            {
                filterMenu.Items.Add(new TableStringFilterMenuItem() { Key = drawingType.GetDescription(), Tag = drawingType });
            }
        }

        /// <summary>
        /// Updates indicating and filtering status
        /// </summary>
        public override void UpdateFilterStatus()
        {
            var totalCount = filterMenu.Items.Count;
            var activeCount = filterMenu.Items.Where(item => item.IsChecked).Count();
            string description;
            // Zero checked and all checked are treated the same, matching Selected. With 5 items,
            // 0 or 5 checked takes this branch, while 2 checked goes to the else branch with "2"
            // and "5" as the format arguments.
            if (activeCount == totalCount || activeCount == 0)
            {
                description = TradingPlatform.BusinessLayer.loc._(obf.쓙(), null, obf.쒔());
            }
            else
            {
                description = string.Format(TradingPlatform.BusinessLayer.loc._(obf.쒾(), null, obf.쒔()), activeCount.ToString(), totalCount.ToString());
            }
            BindedObject.UpdateHtml(ValueId, HtmlAction.SetText1, description);
        }

        /// <summary>
        /// On clear filter event handler
        /// </summary>
        protected override void OnClearFilter()
        {
            base.OnClearFilter();
            // Items are unchecked after the base clear and before OnFiltrationChanged, so
            // listeners see nothing checked, which Selected reads as all types.
            filterMenu.Items.ForEach(item => { item.IsChecked = false; }); 
            OnFiltrationChanged();
        }
    }
}
