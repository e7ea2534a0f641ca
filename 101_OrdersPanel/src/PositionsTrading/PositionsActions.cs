// The positions hot buttons' and hotkeys' actions under the names they call them by: the folder's PositionActions
// holds them; showing the selection's net P/L is the hot buttons' own.
using System.Collections.Generic;
using System.Linq;
using OrdersPanel.Positions.Extensions;
using PositionOperations;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace PositionsTrading
{
    /// <summary>
    /// Each action forwards straight to PositionActions, and several pairs share a target. For
    /// example, CloseAll and CloseAllPositions both call CloseAllPositions, and CloseAllLosing and
    /// CloseNegativePositions both call CloseNegativePositions, so either name behaves the same.
    /// </summary>
    internal static class PositionsActions
    {
        public static void CloseAll() => PositionActions.CloseAllPositions();
        public static void CloseAllPositions() => PositionActions.CloseAllPositions();
        public static void CloseAllLosing() => PositionActions.CloseNegativePositions();
        public static void CloseNegativePositions() => PositionActions.CloseNegativePositions();
        public static void CloseAllProfitable() => PositionActions.ClosePositivePositions();
        public static void ClosePositivePositions() => PositionActions.ClosePositivePositions();
        public static void CloseAllLong() => PositionActions.CloseBuyPositions();
        public static void CloseLongPositions() => PositionActions.CloseBuyPositions();
        public static void CloseAllShort() => PositionActions.CloseSellPositions();
        public static void CloseShortPositions() => PositionActions.CloseSellPositions();
        /// <summary>
        /// The table's selection is read when the action runs, not when the button or hotkey is set
        /// up.
        /// </summary>
        public static void CloseSelected(Table table) => PositionActions.ClosePositions(table.GetSelectedPositions());
        public static void ClosePositions(List<Position> positions) => PositionActions.ClosePositions(positions);
        public static void CloseSymbolPositions(Table table) => PositionActions.CloseSymbolPositions(table);
        /// <summary>
        /// Unlike the table-based actions, this one takes the positions list from its caller.
        /// </summary>
        public static void ReverseSelected(List<Position> positions) => PositionActions.ReversePositions(positions);
        public static void CancelAll() => PositionActions.CancelAllOrders();
        public static void CancelSelected(Table table) => PositionActions.CancelOrders(table.GetSelectedPositions());
        public static void BreakEven(Table table) => PositionActions.Breakeven(table);
        public static void FlattenAll() => PositionActions.Flatten();
        public static void Flatten(Table table) => PositionActions.FlattenSelected(table);

        /// <summary>The selected positions have a net P/L to show.</summary>
        public static bool ShowNetPnLEnabled(Table table) => table.GetSelectedPositions().Any(p => p.NetPnL != null);

        /// <summary>Shows the selected positions' summed net P/L in a notification.</summary>
        public static void ShowNetPnL(Table table)
        {
            // Positions without a NetPnL are dropped first, so they neither add to a sum nor reach
            // the AssetID lookup below with a null value.
            var positions = table.GetSelectedPositions().Where(p => p.NetPnL != null).ToList();
            // This guards direct calls: ShowNetPnLEnabled reports false in this same case, but the
            // selection can change between that check and this call.
            if (positions.Count == 0)
                return;
            // Sums per asset and joins the groups with "; " in the order each asset first appears.
            // For net P/L of 10 and -4 in USD and 3 in EUR, the text is "6 USD; 3 EUR".
            string text = string.Join("; ", positions.GroupBy(p => p.NetPnL.AssetID).Select(g => $"{g.Sum(p => p.NetPnL.Value)} {g.Key}"));
            // The notification's title is the method name, "ShowNetPnL", and it opens at the
            // absolute centre.
            Application.Instance.Notifications.ShowNotification(nameof(ShowNetPnL), text, null, NativeWindowDefaultPositionType.AbsoluteCenter);
        }
    }
}
