/*
 * Renders one favourite as a tile and hands its clicks to whichever callbacks the owner registers
 * through OnTileClick and OnDeleteItemClick. SubscribeEvents binds both the tile element and its
 * delete button to private relays that read the delegate fields only when a click arrives, so
 * callbacks may be set before or after subscription. IsActive drives the tile's CSS class.
 */
using System;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace ChartPanel.AdditionalScreens.HtmlResources
{
    /// <summary>
    /// One favourite's tile on the time-frame screen, added to its favourites panel: it shows the aggregation and its
    /// range, is marked while it is the active one, and tells the screen of a click on it (pick it) or on its delete
    /// button (remove it).
    /// </summary>
    internal class FavoriteTile : TemplateViewController
    {
        private const string ActiveCssClass = "ActiveFavoriteTile";

        private readonly string deleteButtonId;
        /// <summary>
        /// Each field holds at most one handler: a second On...Click call replaces the first, and
        /// while a field is null a click on that element does nothing.
        /// </summary>
        private Action<HistoryAggregation> deleteItemClick;
        private Action<HistoryAggregation> tileClick;
        private bool isActive;

        /// <summary>
        /// A null parentId places the tile under Resources.FavoritePanelId.
        /// </summary>
        public FavoriteTile(HistoryAggregation aggregation, DateTimeRange range, IHtmlBindable bindedObject, string deleteButtonId, string parentId)
            : base(bindedObject, nameof(FavoriteTile), parentId ?? Resources.FavoritePanelId)
        {
            this.Aggregation = aggregation;
            this.Range = range;
            // The button id is derived from the tile's own id, e.g. tile "T1" with "Del" gives
            // "T1_Del", so tiles with distinct ids get distinct button ids.
            this.deleteButtonId = this.ElementId + "_" + deleteButtonId;
        }

        public HistoryAggregation Aggregation { get; }

        public DateTimeRange Range { get; }

        public bool IsActive
        {
            get => this.isActive;
            set
            {
                // The CSS class is only added or removed when SetValue returns true.
                if (this.SetValue(ref this.isActive, value))
                    this.BindedObject.UpdateHtml(this.ElementId, value ? HtmlAction.AddClass : HtmlAction.RemoveClass, ActiveCssClass);
            }
        }

        public void OnDeleteItemClick(Action<HistoryAggregation> handler) => this.deleteItemClick = handler;

        public void OnTileClick(Action<HistoryAggregation> handler) => this.tileClick = handler;

        protected override void OnPopulate()
        {
            base.OnPopulate();
            this.BindedObject.UpdateHtml(this.ElementId, HtmlAction.SetText, this.Aggregation + " " + this.Range);
        }

        protected override void SubscribeEvents()
        {
            this.BindedObject.AddEventHandler(this.ElementId, JavaScriptEvent.Click, this.OnClick, true);
            // If the button sits inside the tile, stopPropagation keeps a delete click from
            // bubbling up to OnClick, so removing a favourite does not also pick it.
            this.BindedObject.AddEventHandler(this.deleteButtonId, JavaScriptEvent.Click, this.OnDeleteClick, true, stopPropagation: true);
        }

        protected override void UnsubscribeEvents()
        {
            // These pass the same method groups as SubscribeEvents, and delegates built from the
            // same method on the same instance compare equal, so both bindings are found and
            // detached.
            this.BindedObject.RemoveEventHandler(this.ElementId, JavaScriptEvent.Click, this.OnClick);
            this.BindedObject.RemoveEventHandler(this.deleteButtonId, JavaScriptEvent.Click, this.OnDeleteClick);
        }

        private void OnClick(string elementId, object args) => this.tileClick?.Invoke(this.Aggregation);

        private void OnDeleteClick(string elementId, object args) => this.deleteItemClick?.Invoke(this.Aggregation);
    }
}
