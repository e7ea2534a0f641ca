// Stand-in for the trading platform's API: the keys of the chart's trading tools: their settings' names, the
// suffixes of their brackets' ids, the confirmation plug-in and its parameter (each its own name).
namespace TradingPlatform.PresentationLayer.Renderers
{
    public static partial class Constants
    {
        public const string Combined = nameof(Combined);
        public const string Confirm = nameof(Confirm);
        public const string ConfirmOrderPlacement = nameof(ConfirmOrderPlacement);
        public const string ConfirmPlacementParameters = nameof(ConfirmPlacementParameters);
        public const string Left = nameof(Left);
        public const string Limit = nameof(Limit);
        public const string None = nameof(None);
        public const string Order = nameof(Order);
        public const string Quick = nameof(Quick);
        public const string ReduceOnly = nameof(ReduceOnly);
        public const string RendererOCO = nameof(RendererOCO);
        public const string RendererPosition = nameof(RendererPosition);
        public const string RendererTrade = nameof(RendererTrade);
        public const string RendererTrading = nameof(RendererTrading);
        public const string Right = nameof(Right);
        public const string ShowEditPanel = nameof(ShowEditPanel);
        public const string Stack = nameof(Stack);
        public const string Stop = nameof(Stop);
        public const string Take = nameof(Take);
        public const string TickSizeFactor = nameof(TickSizeFactor);
        public const string TradingOperations = nameof(TradingOperations);
        public const string TradingToolsAlignment = nameof(TradingToolsAlignment);
        public const string TradingToolsGroupingMode = nameof(TradingToolsGroupingMode);
    }
}
