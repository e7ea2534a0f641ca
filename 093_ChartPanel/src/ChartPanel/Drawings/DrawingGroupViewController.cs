/*
 * Shows one named, collapsible group of drawing tools. Its template holds a name label and a
 * collapse button, and AddDrawing appends one item controller per drawing type. The collapse
 * button flips IsCollapsed, which updates the group's HTML to hide or show and raises
 * CollapsedChanged. A click on any item comes back through that item's ValueChanged and is raised
 * again as this group's own value change, so one listener on the group hears about every item.
 */
using System;
using System.Collections.Generic;
using TradingPlatform.PresentationLayer;
using TradingPlatform.BusinessLayer.DataBinding;
using TradingPlatform.BusinessLayer.Chart;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;
using TradingPlatform.PresentationLayer.Renderers.Chart;
using TradingPlatform.BusinessLayer;

namespace ChartPanel.Drawings
{
    internal class DrawingGroupViewController : TemplateViewController
    {
        private const string TemplateId = "DrawingGroup";

        private const string GroupNameElement = "groupName";
        private const string CollapserElement = "collapser";
        private const string GroupListElement = "groupList";

        private readonly LabelViewController groupNameLabel;
        private readonly ButtonViewController collapseButton;
        private readonly List<DrawingItemViewController> drawingItems;
        private readonly TradingPlatform.PresentationLayer.Renderers.Chart.Chart chart;

        /// <summary>
        /// This is a public field. The constructor adds an empty handler, so invoking it from the
        /// IsCollapsed setter does not fail when nobody else has subscribed.
        /// </summary>
        public Action<string, bool> CollapsedChanged;

        public bool IsCollapsed
        {
            get => this.isCollapsed;
            set
            {
                this.isCollapsed = value;

                // When there is no element id, a default id is used for the update.
                this.BindedObject.UpdateHtml(this.ElementId ?? a.bj.쓑(), this.IsCollapsed ? HtmlAction.Hide : HtmlAction.Show, a.bj.쒁쒄());

                // Passes Name, which is the label's current text, rather than GroupName, so after
                // Localize listeners receive the translated text.
                this.CollapsedChanged(this.Name, this.isCollapsed);
            }
        }

        /// <summary>
        /// GroupName holds the untranslated key; Localize turns it into the label text that Name
        /// reads back.
        /// </summary>
        public string GroupName
        {
            get => this.groupName;
            set => this.groupName = value;
        }

        public string Name
        {
            get => this.groupNameLabel.Text;
            set => this.groupNameLabel.Text = value;
        }

        private bool isCollapsed;
        private string groupName;

        public DrawingGroupViewController(IHtmlBindable bindedObject, TradingPlatform.PresentationLayer.Renderers.Chart.Chart chart, string elementId = null)
            : base(bindedObject, a.bj.쒁쒓(), elementId)
        {
            // Child ids are built from this group's element id plus a suffix.
            this.groupNameLabel = new LabelViewController(this.BindedObject, this.ElementId + a.bj.쒁쒦());
            this.collapseButton = new ButtonViewController(this.BindedObject, this.ElementId + a.bj.쒁쓧());
            this.drawingItems = [];
            this.chart = chart;

            this.CollapsedChanged += (name, collapsed) =>
            {
            };
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            this.groupNameLabel.Initialize();
            this.collapseButton.Initialize();
        }

        protected override void OnPopulate()
        {
            base.OnPopulate();

            this.groupNameLabel.Populate();
            this.collapseButton.Populate();
        }

        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();

            this.collapseButton.Click += this.OnCollapseButtonClick;
        }

        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();

            this.collapseButton.Click -= this.OnCollapseButtonClick;
        }

        public override void Dispose()
        {
            base.Dispose();

            this.groupNameLabel.Dispose();
            this.collapseButton.Dispose();
        }

        public override void Localize()
        {
            base.Localize();

            // Items are localized after the group name, and only items added through AddDrawing
            // are reached.
            this.groupNameLabel.Text = loc._(this.GroupName, null, a.bj.쒁쓗());

            foreach (var item in this.drawingItems)
                item.Localize();
        }

        /// <summary>
        /// Each item is initialized and populated at once, wired to forward its value changes, and
        /// kept in the list so Localize reaches it.
        /// </summary>
        public void AddDrawing(DrawingType drawingType)
        {
            var item = new DrawingItemViewController(this.BindedObject, drawingType, this.chart, this.ElementId + a.bj.쒁쒷());
            item.Initialize();
            item.Populate();

            item.ValueChanged += this.OnDrawingValueChanged;

            this.drawingItems.Add(item);
        }

        /// <summary>
        /// Going through the property keeps the HTML update and the event together.
        /// </summary>
        private void OnCollapseButtonClick(object sender, EventArgs e)
        {
            this.IsCollapsed = !this.IsCollapsed;
        }

        private void OnDrawingValueChanged(ViewController sender)
        {
            // The sending item is dropped, and the change is raised again with null.
            this.OnValueChanged(null);
        }
    }
}
