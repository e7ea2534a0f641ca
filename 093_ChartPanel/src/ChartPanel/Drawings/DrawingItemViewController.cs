/*
 * Renders one drawing-tool entry: a name label with the tool's description, an icon filled with
 * the tool's glyph, and a star toggle that mirrors and edits the shared favourite tools. A click
 * on the entry starts creating that drawing on the chart and then raises ValueChanged, which a
 * containing group forwards. SubscribeEvents and UnsubscribeEvents attach and detach the star and
 * click handlers in matching pairs.
 */
using System;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Chart;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.Serialization;
using TradingPlatform.PresentationLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Drawings;
using ChartPanel.AdditionalScreens.FavoriteDrawingsScreen.View.ViewControllers;

namespace ChartPanel.Drawings
{
    internal class DrawingItemViewController : TemplateViewController
    {
        private const string TemplateId = "Drawing";

        private const string IconElement = "Icon";
        private const string NameElement = "Name";
        private const string StarElement = "star";

        private readonly DrawingType drawingType;

        private readonly LabelViewController nameLabel;
        private readonly DrawingButtonViewController favoriteToggle;
        private readonly TradingPlatform.PresentationLayer.Renderers.Chart.Chart chart;

        public DrawingItemViewController(IHtmlBindable bindedObject, DrawingType drawingType, TradingPlatform.PresentationLayer.Renderers.Chart.Chart chart, string elementId = null)
            : base(bindedObject, a.bj.쒁쓝(), elementId)
        {
            this.drawingType = drawingType;
            // Child ids are this entry's element id plus a suffix; the star uses the button
            // controller from the favourite-drawings screen.
            this.nameLabel = new LabelViewController(this.BindedObject, this.ElementId + a.bj.쒁쒙());
            this.favoriteToggle = new DrawingButtonViewController(this.BindedObject, this.ElementId + a.bj.쒁쓍());
            this.chart = chart;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            this.nameLabel.Initialize();
            // The description is shown untranslated until Localize replaces it.
            this.nameLabel.Text = this.drawingType.GetDescription();

            this.favoriteToggle.Initialize();
            // The star starts selected exactly when the tool is already among the favourites.
            this.favoriteToggle.IsSelected = DrawingToolsRegistry.FavoriteTools.Contains(this.drawingType);

            // The icon element's inner HTML is replaced by the glyph markup the registry returns
            // for this type.
            this.BindedObject.UpdateHtml(this.ElementId + a.bj.쒁쓞(), HtmlAction.InnerHTML, DrawingToolsRegistry.GetGlyph(this.drawingType));
        }

        protected override void OnPopulate()
        {
            base.OnPopulate();

            this.nameLabel.Populate();
            this.favoriteToggle.Populate();
        }

        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();
            this.favoriteToggle.StateChanged += this.OnFavoriteToggled;

            // The click handler sits on the entry's own element rather than on the label or icon.
            this.BindedObject.AddEventHandler(this.ElementId, a.bj.쒠(), this.OnClick, true, a.bj.쒯());
        }

        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            this.favoriteToggle.StateChanged -= this.OnFavoriteToggled;

            // Removed with the same element, event name and handler that SubscribeEvents used.
            this.BindedObject.RemoveEventHandler(this.ElementId, a.bj.쒠(), this.OnClick);
        }

        public override void Dispose()
        {
            this.nameLabel.Dispose();
            this.favoriteToggle.Dispose();

            base.Dispose();
        }

        protected override void UpdateVisibility()
        {
            // Visibility is applied straight to this entry's element.
            this.BindedObject.UpdateHtml(this.ElementId, this.Visible ? HtmlAction.Show : HtmlAction.Hide, a.bj.쓢쒍());
        }

        public override void Localize()
        {
            base.Localize();

            this.nameLabel.Text = loc._(this.drawingType.GetDescription(), null, a.bj.쒁쓐());
        }

        /// <summary>
        /// Adds or removes the tool in the shared favourites to match the star's new state (the star tells its state when
        /// it is set from the favourites too, which leaves them as they are).
        /// </summary>
        private void OnFavoriteToggled()
        {
            bool isFavorite = DrawingToolsRegistry.FavoriteTools.Contains(this.drawingType);
            // Only a mismatch acts. For example, a selected star on a tool that is already a
            // favourite calls nothing, so the tool is never added twice from here.
            if (this.favoriteToggle.IsSelected && !isFavorite)
            {
                DrawingToolsRegistry.AddFavorite(this.drawingType);
            }
            else if (!this.favoriteToggle.IsSelected && isFavorite)
            {
                DrawingToolsRegistry.RemoveFavorite(this.drawingType);
            }
        }

        private void OnClick(string _, object args)
        {
            // The drawing is started as a command on the chart's processor, and ValueChanged then
            // lets a listener such as the group react to the pick.
            this.chart.CommandProcessor.ExecuteCommand(new CreationDrawingChartCommand(this.chart, this.drawingType, null));

            this.OnValueChanged(null);
        }
    }
}
