/*
 * Drives one alert popup inside an HTML-bound plugin view. It writes the item's text into a
 * message element and wires a flatten button and a cancel button, whose element ids are this
 * controller's ElementId plus fixed suffixes. Initialization, population, event subscription and
 * disposal are passed on to both buttons after the base class runs. A click invokes the matching
 * handler on the AlertMessageItem and then raises Completed with this controller, so the owner can
 * close the popup. MessageItem must be non-null, because initialization, localization and both
 * click paths dereference it.
 */
using System;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace Zalvimex.PNL_Alert_FREE
{
    internal class AlertMessageViewController : TradingPlatform.PresentationLayer.Plugins.ViewControllers.TemplateViewController
    {
        private const string MessageElement = "message";

        private const string FlattenElement = "flatten";

        private const string CancelElement = "cancel";

        private readonly TradingPlatform.PresentationLayer.Plugins.ViewControllers.ButtonViewController flattenButton;

        private readonly TradingPlatform.PresentationLayer.Plugins.ViewControllers.ButtonViewController cancelButton;

        private string messageText;

        private AlertMessageItem messageItem;

        /// <summary>
        /// Raised after either button is clicked, once the item's handler has returned.
        /// </summary>
        public event Action<AlertMessageViewController> Completed;

        public string MessageText
        {
            get
            {
                return messageText;
            }
            // Storing the text is not enough to update the view, so the setter also replaces the
            // inner HTML of the message element, whose id is ElementId plus a suffix.
            private set
            {
                messageText = value;
                base.BindedObject.UpdateHtml(base.ElementId + Resources.StringTable.쓖(), HtmlAction.SetInnerHtml, value);
            }
        }

        public AlertMessageItem MessageItem
        {
            get
            {
                return messageItem;
            }
            private set
            {
                messageItem = value;
            }
        }

        public AlertMessageViewController(TradingPlatform.PresentationLayer.Plugins.IHtmlBindable bindable, AlertMessageItem item, string elementId = null)
            : base(bindable, Resources.StringTable.쓯(), elementId)
        {
            MessageItem = item;
            flattenButton = new TradingPlatform.PresentationLayer.Plugins.ViewControllers.ButtonViewController(bindable, base.ElementId + Resources.StringTable.쒉());
            cancelButton = new TradingPlatform.PresentationLayer.Plugins.ViewControllers.ButtonViewController(bindable, base.ElementId + Resources.StringTable.쒊());
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            flattenButton?.Initialize();
            cancelButton?.Initialize();
            // Assigning through the property pushes the item's text into the page.
            MessageText = MessageItem.Text;
        }

        protected override void OnPopulate()
        {
            base.OnPopulate();
            flattenButton?.Populate();
            cancelButton?.Populate();
        }

        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();
            flattenButton.Click += OnFlattenClick;
            cancelButton.Click += OnCancelClick;
        }

        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            flattenButton.Click -= OnFlattenClick;
            cancelButton.Click -= OnCancelClick;
        }

        public override void Dispose()
        {
            base.Dispose();
            flattenButton?.Dispose();
            cancelButton?.Dispose();
            // After the buttons are disposed, this controller's own element is removed from the
            // page.
            base.BindedObject.UpdateHtml(base.ElementId, HtmlAction.Remove, null);
        }

        public override void Localize()
        {
            if (flattenButton != null)
            {
                flattenButton.Text = TradingPlatform.BusinessLayer.loc._(Resources.StringTable.쓏(), null, Resources.StringTable.쒹());
            }
            if (cancelButton != null)
            {
                // A non-empty CustomCancelButtonText is used as the localization key. Otherwise a
                // fixed default key is looked up. Both lookups pass the same third argument as the
                // flatten label.
                cancelButton.Text = string.IsNullOrEmpty(MessageItem.CustomCancelButtonText) ? TradingPlatform.BusinessLayer.loc._(Resources.StringTable.쒜(), null, Resources.StringTable.쒹()) : TradingPlatform.BusinessLayer.loc._(MessageItem.CustomCancelButtonText, null, Resources.StringTable.쒹());
            }
        }

        private void OnCancelClick(object sender, EventArgs e)
        {
            // The item's handler runs before Completed is raised, so its action is issued before
            // any listener reacts to completion.
            MessageItem.OnCancelHandler?.Invoke();
            Completed?.Invoke(this);
        }

        private void OnFlattenClick(object sender, EventArgs e)
        {
            MessageItem.OnFlattenHandler?.Invoke();
            Completed?.Invoke(this);
        }
    }
}
