using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;

namespace ExchangeTimesCore
{
    /// <summary>
    /// High-level plugin service, provides the interaction between service ViewModels and data
    /// </summary>
    internal sealed class
      ExchangesService : IDisposable
    {
        private const 쓺쓰 DefaultOption = 쓺쓰.쒘쒸;

        internal 쓺쒈 DefaultExchanges { get; private set; }
        internal 쓺쓊 ExchangeManager { get; private set; }
        internal 쓺쓚 ContextMenuService { get; private set; }
        internal ExchangeViewer ExchangeViewer { get; private set; }

        public ExchangesService(PluginControllerService q)
        {
            DefaultExchanges = new 쓺쒈();
            ExchangeManager = new 쓺쓊(q.TerminalTimeZone);
            ContextMenuService = new 쓺쓚(ExchangeManager.AvailableExchanges);
            ExchangeViewer = new ExchangeViewer();
        }

        internal void Initialize()
        {
            // Default exchanges are registered before the handlers are attached, so they raise no
            // view events here.
            foreach (쓺쒚 exchange in DefaultExchanges.Repository)
                ExchangeManager.쒵(exchange, 쓺쓇.쒘쒟);

            ContextMenuService.쓀(OnGroupMenuItemClick);
            ContextMenuService.쒵(OnExchangeMenuItemClick);
            ContextMenuService.쒵(OnDisplaySettingRemoved);
            ContextMenuService.쓀(OnDisplaySettingAdded);

            // Manager events are routed one-to-one into ExchangeViewer, which keeps one view model
            // per exchange.
            ExchangeManager.쒵(OnExchangeAdded);
            ExchangeManager.쓀(OnExchangeRemoved);
            ExchangeManager.쒇(OnExchangeUpdated);
            ExchangeManager.쒵(OnExchangeValueChanged);

        }

        private void OnExchangeValueChanged(쓺쓣 q, int r)
          => ExchangeViewer.Notify(q, r);

        private void OnDisplaySettingAdded(ExchangeDisplaySettings q)
        {
            var zero = 0;
            ExchangeManager.쒵(zero, q.Group, q.Name);
        }
        private void OnDisplaySettingRemoved(ExchangeDisplaySettings q)
          => ExchangeManager.쓢(q.Group, q.Name);

        private void OnExchangeUpdated(쓺쓣 q)
          => ExchangeViewer.Update(q);
        private void OnExchangeRemoved(쓺쓣 q)
          => ExchangeViewer.Remove(q);
        private void OnExchangeAdded(쓺쓣 q)
          => ExchangeViewer.Add(q);

        private void OnExchangeMenuItemClick(NativeMenuItem q)
        {
            // The group tag is read from the parent item stored in Tag; when it is missing, tag is
            // null despite the !.
            var tag = (q?.Tag as NativeMenuItem)?.Tag.ToString();
            var exchange_name = q?.Text;

            // An unchecked or null item is treated as a removal.
            var checked_ = q?.Checked ?? false;
            if (checked_)
                ExchangeManager.쒵(tag!, exchange_name);
            else
                ExchangeManager.쓢(tag!, exchange_name);
        }

        private void OnGroupMenuItemClick(NativeMenuItem q)
        {
            var menu_tag = q.Tag.ToString();
            // A group counts as selected only when its "All" child item is checked.
            var menu_checked = q.Items.Find(IsAllMenuItem)?.Checked;

            var checked_ = menu_checked ?? false;
            if (checked_)
                ExchangeManager.쒵(menu_tag!);
            else
                ExchangeManager.쓢(menu_tag!);
        }

        private bool IsAllMenuItem(NativeMenuItem q)
          => q.Text == ContextMenuService.AllMenuItemName;

        public void Dispose()
        {
            DefaultExchanges.Dispose();
            // Only the two menu-click handlers are detached here; the other subscriptions stay
            // attached.
            ContextMenuService.쓴(OnGroupMenuItemClick);
            ContextMenuService.쓢(OnExchangeMenuItemClick);
        }

        internal void SetExchanges(List<쓺쒚> q, List<쓺쒚> r)
          => ExchangeManager.쒵(q, r);

        internal void Refresh()
          => ExchangeManager.쓀();
    }
}
