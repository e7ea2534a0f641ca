/*
 * Renders one notification card from a template, inserted after the end of its target element in
 * the popup's browser. The constructor builds child element ids by suffixing ElementId. OnPopulate
 * fills the title, message, local time and category, then applies the category's background and
 * text colours. Clicking the card runs the ticket's custom action or opens a plugin with the
 * ticket text. The close button hands the card to the owner's onRemove callback, and the owner
 * removes and disposes it.
 */
using System;
using System.Globalization;
using NotificationCenter;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace NotificationCenterPlugin
{
    internal sealed class NotificationView : TemplateViewController
    {
        /// <summary>
        /// The child ids are ElementId plus fixed suffixes, so they must match the element ids
        /// produced by the template.
        /// </summary>
        private readonly string _titleId;

        private readonly string _messageId;

        private readonly string _timeId;

        private readonly string _categoryId;

        private readonly string _closeBtnId;

        private readonly ColoredNotification notificationViewState;

        /// <summary>
        /// The owner's removal callback; the card never removes or disposes itself.
        /// </summary>
        private readonly Action<ViewController> onRemove;

        protected override HtmlInsertPosition HtmlInsertPosition => HtmlInsertPosition.AfterEnd;

        public NotificationView(IHtmlBindable bindedObject, ColoredNotification notificationViewState, Action<ViewController> onRemove) : base(bindedObject, a.j.쓸())
        {
            this.notificationViewState = notificationViewState;
            this.onRemove = onRemove;
            _titleId = ElementId + a.j.쒄();
            _messageId = ElementId + a.j.쒓();
            _timeId = ElementId + a.j.쒦();
            _categoryId = ElementId + a.j.쓧();
            _closeBtnId = ElementId + a.j.쓗();
        }

        protected override void OnPopulate()
        {
            base.OnPopulate();
            BindedObject.UpdateHtml(_titleId, HtmlAction.SetHtml, notificationViewState.Title);
            BindedObject.UpdateHtml(_messageId, HtmlAction.SetHtml, notificationViewState.Message);
            var timeFormat = TimeExtension.DefaultTimeFormat();
            // The ticket time is treated as UTC, converted to the user's selected time zone and
            // formatted with the default time format in the current UI culture.
            BindedObject.UpdateHtml(_timeId, HtmlAction.SetHtml, Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(notificationViewState.Time).ToString(timeFormat, CultureInfo.CurrentUICulture));
            BindedObject.UpdateHtml(_categoryId, HtmlAction.SetHtml, notificationViewState.CategoryName);
            var backgroundColour = notificationViewState.BackgroundColour;
            // Alpha is scaled from 0–255 to 0–1 as a decimal (255 gives 1, 0 gives 0). Invariant
            // culture keeps a '.' decimal separator regardless of the user's locale.
            BindedObject.UpdateHtml(ElementId, HtmlAction.SetBackgroundColor, $"{a.j.쒷()}{backgroundColour.R}{a.j.쓝()}{backgroundColour.G}{a.j.쓝()}{backgroundColour.B}{a.j.쓝()}{(backgroundColour.A / 255m).ToString(CultureInfo.InvariantCulture)}{a.j.쒙()}");
            var textColour = notificationViewState.TextColour;
            BindedObject.UpdateHtml(ElementId, HtmlAction.SetColor, $"{a.j.쒷()}{textColour.R}{a.j.쓝()}{textColour.G}{a.j.쓝()}{textColour.B}{a.j.쓝()}{(textColour.A / 255m).ToString(CultureInfo.InvariantCulture)}{a.j.쒙()}");
        }

        protected override void SubscribeEvents()
        {
            base.SubscribeEvents();
            // Both the whole card and its close button get click handlers; UnsubscribeEvents
            // removes exactly the same pair.
            BindedObject.AddEventHandler(ElementId, a.j.쓍(), OnDivClick, true, a.j.쒏());
            BindedObject.AddEventHandler(_closeBtnId, a.j.쓍(), OnCloseBtnClicked, true, a.j.쒏());
        }

        protected override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            BindedObject.RemoveEventHandler(ElementId, a.j.쓍(), OnDivClick);
            BindedObject.RemoveEventHandler(_closeBtnId, a.j.쓍(), OnCloseBtnClicked);
        }

        private void OnDivClick(string elementId, object eventParameters)
        {
            // A ticket's own custom action takes precedence; only tickets without one fall back to
            // opening a plugin.
            if (notificationViewState.DealTicket.CustomAction != null)
            {
                notificationViewState.DealTicket.CustomAction();
            }
            else
            {
                // The ticket's header and description are passed as the plugin's parameters.
                var args = new PluginParameters(a.j.쓖(), notificationViewState.DealTicket.Header).Add(a.j.쓐(), notificationViewState.DealTicket.Description);
                Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
                {
                    Name = a.j.쓞(),
                    Parameters = args
                });
            }
        }

        private void OnCloseBtnClicked(string elementId, object eventParameters)
        {
            // The null check makes closing a no-op when no callback was supplied.
            onRemove?.Invoke(this);
        }
    }
}
