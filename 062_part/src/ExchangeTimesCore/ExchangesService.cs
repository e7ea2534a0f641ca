/*
 * Wires the plugin's data, menu and display objects together. The constructor builds the default
 * repository, the exchange manager on the terminal time zone tracker, a menu helper over the
 * manager's available exchanges and an ExchangeViewer. Initialize then loads the repository into
 * the manager and connects the handlers. Menu actions become Select, Unselect, group and Move
 * calls on the manager, and the manager's Added, Removed, UpdatedState and Moved events are
 * forwarded to the viewer, so a menu click reaches the view only through the manager. Initialize
 * must run before any of these handlers take effect.
 */
using System;
using ExchangeTimesPanel;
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
        private const PanelMode DefaultOption = PanelMode.Default;

        internal CommonExchangeRepository DefaultExchanges { get; private set; }
        internal ExchangeTimesViewModel ExchangeManager { get; private set; }
        internal ExchangeTimesMenuHelper ContextMenuService { get; private set; }
        internal ExchangeViewer ExchangeViewer { get; private set; }

        public ExchangesService(PluginControllerService clock)
        {
            DefaultExchanges = new CommonExchangeRepository();
            ExchangeManager = new ExchangeTimesViewModel(clock.TerminalTimeZone);
            // The menu helper receives the manager's AvailableExchanges, so the manager has to be
            // built first.
            ContextMenuService = new ExchangeTimesMenuHelper(ExchangeManager.AvailableExchanges);
            ExchangeViewer = new ExchangeViewer();
        }

        internal void Initialize()
        {
            // Each repository entry is added as available with the Default creation type before
            // any handler is attached.
            foreach (ExchangeTimeInfo exchange in DefaultExchanges.Repository)
                ExchangeManager.AddAvailable(exchange, ExchangeTimeCreationType.Default);

            ContextMenuService.GroupCheckedChanged += OnGroupMenuItemClick;
            ContextMenuService.ItemCheckedChanged += OnExchangeMenuItemClick;
            ContextMenuService.HideRequested += OnDisplaySettingRemoved;
            ContextMenuService.MoveRequested += OnDisplaySettingAdded;

            ExchangeManager.Added += OnExchangeAdded;
            ExchangeManager.Removed += OnExchangeRemoved;
            ExchangeManager.UpdatedState += OnExchangeUpdated;
            ExchangeManager.Moved += OnExchangeValueChanged;

        }

        private void OnExchangeValueChanged(ExchangeTime exchange, int index)
          => ExchangeViewer.Notify(exchange, index);

        private void OnDisplaySettingAdded(ExchangeDisplaySettings settings)
        {
            // A move request becomes a Move to index 0 for the given group and name.
            ExchangeManager.Move(0, settings.Group, settings.Name);
        }
        private void OnDisplaySettingRemoved(ExchangeDisplaySettings settings)
          => ExchangeManager.Unselect(settings.Group, settings.Name);

        private void OnExchangeUpdated(ExchangeTime exchange)
          => ExchangeViewer.Update(exchange);
        private void OnExchangeRemoved(ExchangeTime exchange)
          => ExchangeViewer.Remove(exchange);
        private void OnExchangeAdded(ExchangeTime exchange)
          => ExchangeViewer.Add(exchange);

        private void OnExchangeMenuItemClick(NativeMenuItem item)
        {
            // The group name comes from the Tag of the menu item held in this item's Tag, and the
            // exchange name is the item's Text.
            var tag = (item?.Tag as NativeMenuItem)?.Tag.ToString();
            var exchange_name = item?.Text;

            // A null item counts as unchecked.
            var checked_ = item?.Checked ?? false;
            if (checked_)
                ExchangeManager.Select(tag!, exchange_name);
            else
                ExchangeManager.Unselect(tag!, exchange_name);
        }

        private void OnGroupMenuItemClick(NativeMenuItem item)
        {
            var menu_tag = item.Tag.ToString();
            // The group's state is read from its child whose Text equals AllMenuItemName; with no
            // such child the group is unselected.
            var menu_checked = item.Items.Find(IsAllMenuItem)?.Checked;

            var checked_ = menu_checked ?? false;
            if (checked_)
                ExchangeManager.SelectGroup(menu_tag!);
            else
                ExchangeManager.UnselectGroup(menu_tag!);
        }

        private bool IsAllMenuItem(NativeMenuItem item)
          => item.Text == ContextMenuService.AllMenuItemName;

        public void Dispose()
        {
            DefaultExchanges.Dispose();
            ContextMenuService.GroupCheckedChanged -= OnGroupMenuItemClick;
            ContextMenuService.ItemCheckedChanged -= OnExchangeMenuItemClick;
        }

        internal void SetExchanges(List<ExchangeTimeInfo> selected, List<ExchangeTimeInfo> available)
          => ExchangeManager.Initialize(selected, available);

        internal void Refresh()
          => ExchangeManager.RecalculateSelected();
    }
}
