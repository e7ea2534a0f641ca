// The external-source trades panel's help link and the mark that follows a P/L in ticks: each its own name (the panel's
// text table is not in the repo).
namespace TradesPanel.SourceCode.Constants
{
    internal static class Other
    {
        public const string PluginHelpLink = nameof(Other) + "." + nameof(PluginHelpLink);
        public const string TicksSymbol = nameof(TicksSymbol);
    }
}
