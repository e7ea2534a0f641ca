using System;

namespace GlobalTimesPanel
{
    internal partial class PanelSettings
    {
        internal void SubscribeChanged(Action<PanelSettings> handler) => SettingsChanged += handler;

        internal void UnsubscribeChanged(Action<PanelSettings> handler) => SettingsChanged -= handler;
    }

    /// <summary>
    /// Where a clock's label stands: the panel's container classes for the "Labels placement" choices
    /// (Left: no class of its own, Top: label stacked over the value, Right: compact).
    /// </summary>
    internal enum ItemLabelPlacement
    {
        Digital,
        Compact,
        Stacked
    }
}
