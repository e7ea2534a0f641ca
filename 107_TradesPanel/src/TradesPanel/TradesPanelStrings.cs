// The trades panel's plug-in identity and the localization group of its actions: the plug-in is named after its class,
// the others are each their own name (the panel's text table is not in the repo).
namespace TradesPanel
{
    internal static class TradesPanelStrings
    {
        public const string PluginName = nameof(TradesPanel);
        public const string Title = nameof(TradesPanelStrings) + "." + nameof(Title);
        public const string ShortName = nameof(TradesPanelStrings) + "." + nameof(ShortName);
        public const string Documentation = nameof(TradesPanelStrings) + "." + nameof(Documentation);
        public const string ActionsLocKey = nameof(TradesPanelStrings) + "." + nameof(ActionsLocKey);
    }
}
