using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;

namespace ExchangeTimesCore
{
    /// <summary>
    /// The obfuscated member names that the engine (ExchangesService, ExchangeTimesViewModel) calls, joined to the
    /// readable members of the exchange manager, the menu helper and the time-zone tracker that hold them.
    /// </summary>
    internal static class EngineNames
    {
        // The exchange manager (ExchangeTimesViewModel).
        internal static bool 쒵(this ExchangeTimesViewModel manager, ExchangeTimesPanel.ExchangeTimeInfo info, ExchangeTimesPanel.ExchangeTimeCreationType creationType) => manager.AddAvailable(info, creationType);

        internal static void 쒵(this ExchangeTimesViewModel manager, List<ExchangeTimesPanel.ExchangeTimeInfo> selected, List<ExchangeTimesPanel.ExchangeTimeInfo> available) => manager.Initialize(selected, available);

        internal static void 쒵(this ExchangeTimesViewModel manager, int index, string group, string name) => manager.Move(index, group, name);

        internal static void 쒵(this ExchangeTimesViewModel manager, string group, string name) => manager.Select(group, name);

        internal static void 쓢(this ExchangeTimesViewModel manager, string group, string name) => manager.Unselect(group, name);

        internal static void 쒵(this ExchangeTimesViewModel manager, string group) => manager.SelectGroup(group);

        internal static void 쓢(this ExchangeTimesViewModel manager, string group) => manager.UnselectGroup(group);

        internal static void 쓀(this ExchangeTimesViewModel manager) => manager.RecalculateSelected();

        internal static void 쒵(this ExchangeTimesViewModel manager, Action<ExchangeTimesPanel.ExchangeTime> added) => manager.Added += added;

        internal static void 쓀(this ExchangeTimesViewModel manager, Action<ExchangeTimesPanel.ExchangeTime> removed) => manager.Removed += removed;

        internal static void 쒇(this ExchangeTimesViewModel manager, Action<ExchangeTimesPanel.ExchangeTime> updated) => manager.UpdatedState += updated;

        internal static void 쒵(this ExchangeTimesViewModel manager, Action<ExchangeTimesPanel.ExchangeTime, int> moved) => manager.Moved += moved;

        // The context menu service (ExchangeTimesMenuHelper): a hidden exchange is removed, a moved one goes to the top.
        internal static void 쓀(this ExchangeTimesPanel.ExchangeTimesMenuHelper menu, Action<NativeMenuItem> groupClick) => menu.GroupCheckedChanged += groupClick;

        internal static void 쓴(this ExchangeTimesPanel.ExchangeTimesMenuHelper menu, Action<NativeMenuItem> groupClick) => menu.GroupCheckedChanged -= groupClick;

        internal static void 쒵(this ExchangeTimesPanel.ExchangeTimesMenuHelper menu, Action<NativeMenuItem> itemClick) => menu.ItemCheckedChanged += itemClick;

        internal static void 쓢(this ExchangeTimesPanel.ExchangeTimesMenuHelper menu, Action<NativeMenuItem> itemClick) => menu.ItemCheckedChanged -= itemClick;

        internal static void 쒵(this ExchangeTimesPanel.ExchangeTimesMenuHelper menu, Action<ExchangeDisplaySettings> removed) => menu.HideRequested += removed;

        internal static void 쓀(this ExchangeTimesPanel.ExchangeTimesMenuHelper menu, Action<ExchangeDisplaySettings> added) => menu.MoveRequested += added;

        // The terminal's time provider.
        internal static DateTime 쓢(this TerminalTimeZoneTracker tracker) => tracker.GetCurrentTime();

        internal static TradingPlatform.BusinessLayer.TimeZone 쒵(this TerminalTimeZoneTracker tracker) => tracker.GetSelectedTimeZone();
    }
}
