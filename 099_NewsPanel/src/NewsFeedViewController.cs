/*
 * Binds one news feed to an HTML template row. A checkbox toggles the feed's Enabled flag, a
 * button raises ButtonClicked with the feed name, and the feed's status changes are written back
 * into the element's markup and CSS class. The constructor subscribes to the feed, OnInitialize
 * wires the child controls and OnPopulate fills them. Dispose removes the feed subscription, so it
 * must run to detach the view from a feed that outlives it.
 */
namespace NewsPanel
{
    using System;
    using TradingPlatform.PresentationLayer.Plugins;
    using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

    internal sealed class NewsFeedViewController : TemplateViewController
    {
        private readonly NewsFeed feed;
        private readonly CheckBoxViewController checkBox;
        private readonly ButtonViewController button;

        public event Action<string> ButtonClicked;

        public NewsFeedViewController(IHtmlBindable htmlControl, NewsFeed feed, string elementId)
            : base(htmlControl, StringTable.FeedTemplateName(), elementId)
        {
            this.feed = feed;

            // The checkbox uses the row's element id and the button uses that id plus a suffix, so
            // the two controls address separate elements.
            checkBox = new CheckBoxViewController(BindedObject, ElementId);
            button = new ButtonViewController(BindedObject, ElementId + StringTable.FeedButtonSuffix());

            // Subscribing in the constructor, before OnInitialize, lets status updates reach the
            // HTML before the child controls are wired.
            feed.StatusChanged += OnFeedStatusChanged;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            checkBox.Initialize();
            checkBox.ValueChanged += OnCheckBoxValueChanged;

            button.Initialize();
            button.Click += OnButtonClick;
        }

        protected override void OnPopulate()
        {
            base.OnPopulate();

            checkBox.Populate();
            // Label and Checked are set after Populate so the checkbox shows the feed's current
            // name and state.
            checkBox.Label = feed.Name;
            checkBox.Checked = feed.Enabled;
        }

        public override void Dispose()
        {
            checkBox.Dispose();
            button.Dispose();

            feed.StatusChanged -= OnFeedStatusChanged;

            base.Dispose();
        }

        private void OnCheckBoxValueChanged(ViewController _)
        {
            feed.Enabled = checkBox.Checked;
        }

        private void OnButtonClick(object obj, EventArgs arg)
        {
            ButtonClicked?.Invoke(feed.Name);
        }

        private void OnFeedStatusChanged(FeedLoadingStaus status)
        {
            // The message is rewritten on every status change, and an empty string replaces text
            // left over from an earlier status.
            BindedObject.UpdateHtml(ElementId, HtmlAction.Jump, feed.Message ?? string.Empty);

            // Loading and Error each get their own class, and every other status falls back to the
            // default class.
            switch (status)
            {
                case FeedLoadingStaus.Loading:
                    BindedObject.UpdateHtml(ElementId, HtmlAction.SetClass, StringTable.LoadingCssClass());
                    break;
                case FeedLoadingStaus.Error:
                    BindedObject.UpdateHtml(ElementId, HtmlAction.SetClass, StringTable.ErrorCssClass());
                    break;
                default:
                    BindedObject.UpdateHtml(ElementId, HtmlAction.SetClass, StringTable.DefaultCssClass());
                    break;
            }
        }
    }
}
