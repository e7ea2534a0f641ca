// The external-source trades panel's plug-in name (its class's) and the parameter that hands it its trades (its own name).
namespace TradesPanel.SourceCode.Constants
{
    internal static class Names
    {
        public const string PluginName = nameof(TradesPanelExternalSource);
        public const string TradesParamName = nameof(Names) + "." + nameof(TradesParamName);
    }
}
