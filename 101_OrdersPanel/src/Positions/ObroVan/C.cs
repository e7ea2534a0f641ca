// The Symphony positions panel's names, parameter keys and texts: each gives its class's and its own name.
namespace OrdersPanel.Positions.ObroVan
{
    /// <summary>
    /// Each constant joins nameof(C), a dot and the member's own nameof at compile time, so
    /// BreakEvenMessage holds "C.BreakEvenMessage". Being const strings, these values can serve as
    /// switch labels and attribute arguments.
    /// </summary>
    internal static class C
    {
        public const string BreakEvenMessage = nameof(C) + "." + nameof(BreakEvenMessage);
        public const string CommandParameter = nameof(C) + "." + nameof(CommandParameter);
        public const string ConfirmationRequired = nameof(C) + "." + nameof(ConfirmationRequired);
        public const string HelpUrl = nameof(C) + "." + nameof(HelpUrl);
        /// <summary>
        /// Inside C, nameof(OrdersPanel) names this constant rather than the OrdersPanel namespace;
        /// both give "OrdersPanel", so the value is "C.OrdersPanel" either way.
        /// </summary>
        public const string OrdersPanel = nameof(C) + "." + nameof(OrdersPanel);
        public const string OrdersPanelIndicatorName = nameof(C) + "." + nameof(OrdersPanelIndicatorName);
        public const string RequiredTickSizeSourceProperty = nameof(C) + "." + nameof(RequiredTickSizeSourceProperty);
        public const string SubmitClosePositionCommand = nameof(C) + "." + nameof(SubmitClosePositionCommand);
        public const string SymphonyOrdersPanel = nameof(C) + "." + nameof(SymphonyOrdersPanel);
        public const string Type = nameof(C) + "." + nameof(Type);
    }
}
