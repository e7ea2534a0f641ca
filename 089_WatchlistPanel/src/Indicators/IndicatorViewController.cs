/*
 * Binds one indicator entry of an HTML list to two button controllers. A click on the entry's own
 * element raises an edit request carrying this controller. A click on the element with the delete
 * suffix raises a delete request carrying the indicator's data. Listeners attach through the
 * AddHandler overloads, which choose the event by delegate type. The base class drives the
 * initialize, populate, subscribe and unsubscribe hooks, and each one forwards to both buttons.
 */
using System;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace WatchlistPanel.Indicators
{
    /// <summary>
    /// One indicator of the indicator manager screen, made as the folder's SymbolViewController is: the entry's template
    /// with the indicator's short name; a click on the entry asks to edit it, its delete button asks to delete it.
    /// </summary>
    internal class IndicatorViewController : TemplateViewController
    {
        internal readonly IndicatorData indicatorData;
        internal readonly ButtonViewController view;
        internal readonly ButtonViewController deleteButton;
        /// <summary>
        /// Edit and delete listeners are held in separate delegates. Overload resolution on the
        /// handler type decides which one AddHandler and RemoveHandler change.
        /// </summary>
        private Action<ViewController> editRequested;
        private Action<IndicatorData> deleteRequested;

        public IndicatorViewController(IHtmlBindable container, string id, IndicatorData value, string template = null)
            : base(container, id, template)
        {
            this.indicatorData = value;
            // The whole entry element acts as the edit button. The delete button is the element
            // whose id adds the delete suffix.
            this.view = new ButtonViewController(container, this.ElementId);
            this.deleteButton = new ButtonViewController(container, this.ElementId + ElementNames.DeleteSuffix());
        }

        public void AddHandler(Action<ViewController> handler) => this.editRequested += handler;

        public void RemoveHandler(Action<ViewController> handler) => this.editRequested -= handler;

        public void AddHandler(Action<IndicatorData> handler) => this.deleteRequested += handler;

        public void RemoveHandler(Action<IndicatorData> handler) => this.deleteRequested -= handler;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            this.view.Initialize();
            this.deleteButton.Initialize();
        }

        protected override void OnPopulate()
        {
            base.OnPopulate();
            this.view.Populate();
            this.deleteButton.Populate();
            // The short name is written as plain text, not HTML, into the element whose id adds
            // the name suffix.
            this.BindedObject.UpdateHtml(this.ElementId + ElementNames.NameSuffix(), HtmlAction.SetInnerText, this.indicatorData.ShortName);
        }

        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();
            this.view.Click += this.OnEditClick;
            this.deleteButton.Click += this.OnDeleteClick;
        }

        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            this.view.Click -= this.OnEditClick;
            this.deleteButton.Click -= this.OnDeleteClick;
        }

        public override void Dispose()
        {
            base.Dispose();
            this.view.Dispose();
            this.deleteButton.Dispose();
            // After the buttons are disposed, the entry's inner HTML is emptied, which removes its
            // markup from the page.
            this.BindedObject.UpdateHtml(this.ElementId, HtmlAction.SetInnerHtml, string.Empty);
        }

        /// <summary>
        /// Passes this controller, so the listener can tell which entry was clicked.
        /// </summary>
        private void OnEditClick(object sender, EventArgs e) => this.editRequested?.Invoke(this);

        /// <summary>
        /// Passes only the indicator data, not the controller.
        /// </summary>
        private void OnDeleteClick(object sender, EventArgs e) => this.deleteRequested?.Invoke(this.indicatorData);
    }
}
