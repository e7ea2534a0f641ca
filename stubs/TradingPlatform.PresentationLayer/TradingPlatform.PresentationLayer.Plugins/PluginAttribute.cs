// Stand-in for the trading platform's API: the keys of the parameters that a plug-in hands to a symbol selection
// plug-in that it opens (each its own name).
namespace TradingPlatform.PresentationLayer.Plugins
{
    public static class PluginAttribute
    {
        public const string SymbolSelectedAction = nameof(SymbolSelectedAction);
        public const string Position = nameof(Position);
        public const string PositionCoordinates = nameof(PositionCoordinates);
        public const string SelectionPanelText = nameof(SelectionPanelText);
        public const string SelectionMode = nameof(SelectionMode);
    }
}
