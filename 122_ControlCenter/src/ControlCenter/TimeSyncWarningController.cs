/*
 * Shows a clickable warning element while the core's time synchronisation has failed. Refresh
 * compares the current failure flag with the cached one and changes visibility only when it
 * differs. UpdateVisibility then adds the class when hidden and removes it when visible. Clicking
 * while failed opens an OK message box built from the core's sync error message and the localised
 * text prepared by UpdateLocalization.
 */
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace ControlCenter
{
    internal class TimeSyncWarningController : ViewController
    {
        /// <summary>
        /// Null until the first Refresh, so the first call always sets visibility, whatever the
        /// flag is.
        /// </summary>
        private bool? isSyncFailed;
        private string syncFailedMessage;

        public TimeSyncWarningController(IHtmlBindable bindable, string elementId) : base(bindable, elementId)
        {
        }

        protected override void SubscribeEvents()
        {
            base.BindedObject.AddEventHandler(base.ElementId, a.n.쓂(), OnClick, true, a.n.쒫());
        }

        protected override void UnsubscribeEvents()
        {
            base.BindedObject.RemoveEventHandler(base.ElementId, a.n.쓂(), OnClick);
        }

        protected override void UpdateVisibility()
        {
            base.BindedObject.UpdateHtml(base.ElementId, base.Visible ? HtmlAction.RemoveClass : HtmlAction.AddClass, a.n.쓧());
        }

        internal void Refresh()
        {
            bool? previous = isSyncFailed;
            bool syncFailed = Core.Instance.TimeUtils.IsSyncFailed;
            if ((!(previous.GetValueOrDefault() == syncFailed)) || !previous.HasValue)
            {
                isSyncFailed = Core.Instance.TimeUtils.IsSyncFailed;
                base.Visible = (isSyncFailed ?? false);
            }
        }

        internal void UpdateLocalization()
        {
            syncFailedMessage = string.Format(loc._(a.n.쓢쓩(), null, a.n.쓢쒅()), a.n.쓢쓭());
        }

        private void OnClick(string elementId, object args)
        {
            if (!isSyncFailed.HasValue || !isSyncFailed.Value)
            {
                return;
            }
            MessageBoxParameters parameters = new MessageBoxParameters
            {
                Buttons = MessageBoxButton.OK
            };
            // Without a core error message the localised text is shown alone; otherwise the core
            // message leads and the localised text is passed as an additional error string.
            // UpdateLocalization must have run first, or the localised text is null.
            if (string.IsNullOrEmpty(Core.Instance.TimeUtils.SyncErrorMessage))
            {
                parameters.Message = syncFailedMessage;
            }
            else
            {
                parameters.Message = Core.Instance.TimeUtils.SyncErrorMessage;
                parameters.AdditionalErrorStrings = new List<string> { syncFailedMessage };
            }
            Application.Instance.Notifications.ShowMessageBox(parameters, base.ElementId);
        }
    }
}
