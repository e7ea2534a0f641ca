/*
 * Defines the positions panel's hot buttons and keeps their enabled state in step with the
 * account. The constructor fills a dictionary of button descriptions whose confirmation and action
 * delegates call PositionsConfirmations and PositionsActions, capturing the table so the selection
 * is read at click time. UpdateHotButtons then recomputes each button's Enabled flag from
 * Core.Instance positions and orders, the table selection and the trading status. It also writes
 * the first selected symbol into the Info of the selected-position buttons.
 */
using System.Linq;
using OrdersPanel.Common;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Table;
using OrdersPanel.Positions.Extensions;
using PositionsTrading;

namespace OrdersPanel.Positions
{
    /// <summary>
    /// Exposes its button set to the HotButtonsDescription base through the HotButtons override.
    /// </summary>
    public class PositionsHotButtonsDescription : HotButtonsDescription
    {
        /// <summary>
        /// The table whose selection feeds the selected-position actions, confirmations and enabled
        /// checks; it is fixed at construction.
        /// </summary>
        private readonly Table tableRef;
        /// <summary>
        /// Keyed by each button's ID string; the HotButtonNamesConst values used in
        /// UpdateHotButtons must be keys here, because the dictionary indexer throws
        /// KeyNotFoundException for a missing key.
        /// </summary>
        private readonly Dictionary<string, HotButtonDescription> hotButtons;

        public override Dictionary<string, HotButtonDescription> HotButtons => hotButtons;

        public PositionsHotButtonsDescription(Table table)
        {
            tableRef = table;
            // Every button starts with Enabled false and only becomes usable once UpdateHotButtons
            // runs. Visible is fixed here: close all, close losing, close profitable and reverse
            // selected are shown, and the rest are hidden. The delegates capture tableRef, so
            // selection and counts are read when the button is confirmed or clicked, not now.
            hotButtons = new Dictionary<string, HotButtonDescription>
            {
                {   "show_net_pnlButton", new HotButtonDescription
                    {
                        ID = "show_net_pnlButton",
                        Text = loc.key(LocalizationKeys.SHOW_NETPNL),
                        ToolTip = loc.key(LocalizationKeys.SHOW_NETPNL_BUTTON_TOOLTIP),
                        Visible = false,
                        Enabled = false,
                        BuildConfirmation = () => PositionsConfirmations.GetInfoText(tableRef),
                        Action = () => PositionsActions.ShowNetPnL(tableRef)
                    }
                },
                {   "closeAll_button", new HotButtonDescription
                    {
                        ID = "closeAll_button",
                        Text = loc.key(LocalizationKeys.CLOSE_ALL),
                        ToolTip = loc.key(LocalizationKeys.CLOSE_ALL_BUTTON_TOOLTIP),
                        Visible = true,
                        Enabled = false,
                        BuildConfirmation = () => PositionsConfirmations.CloseAll(),
                        Action = () => PositionsActions.CloseAll(),
                    }
                },
                {   "cancelAll_button", new HotButtonDescription
                    {
                        ID = "cancelAll_button",
                        Text = loc.key(LocalizationKeys.CANCEL_ALL),
                        ToolTip = loc.key(LocalizationKeys.CANCEL_ALL_BUTTON_TOOLTIP),
                        Visible = false,
                        Enabled = false,
                        BuildConfirmation = () => PositionsConfirmations.CancelAll(),
                        Action = () => PositionsActions.CancelAll()
                    }
                },
                {   "close_all_losingButton", new HotButtonDescription
                    {
                        ID = "close_all_losingButton",
                        Text = loc.key(LocalizationKeys.CLOSE_LOSING),
                        ToolTip = loc.key(LocalizationKeys.CLOSE_LOSING_BUTTON_TOOLTIP),
                        Visible = true,
                        Enabled = false,
                        BuildConfirmation = () => PositionsConfirmations.CloseLosing(),
                        Action = () => PositionsActions.CloseAllLosing()
                    }
                },
                {   "close_all_profitableButton", new HotButtonDescription
                    {
                        ID = "close_all_profitableButton",
                        Text = loc.key(LocalizationKeys.CLOSE_PROFITABLE),
                        ToolTip = loc.key(LocalizationKeys.CLOSE_PROFITABLE_BUTTON_TOOLTIP),
                        Visible = true,
                        Enabled = false,
                        BuildConfirmation = () => PositionsConfirmations.CloseProfitable(),
                        Action = () => PositionsActions.CloseAllProfitable()
                    }
                },
                {   "close_all_longButton", new HotButtonDescription
                    {
                        ID = "close_all_longButton",
                        Text = loc.key(LocalizationKeys.CLOSE_LONG),
                        ToolTip = loc.key(LocalizationKeys.CLOSE_LONG_BUTTON_TOOLTIP),
                        Visible = false,
                        Enabled = false,
                        BuildConfirmation = () => PositionsConfirmations.CloseLong(),
                        Action = () => PositionsActions.CloseAllLong()
                    }
                },
                {   "close_all_shortButton", new HotButtonDescription
                    {
                        ID = "close_all_shortButton",
                        Text = loc.key(LocalizationKeys.CLOSE_SHORT),
                        ToolTip = loc.key(LocalizationKeys.CLOSE_SHORT_BUTTON_TOOLTIP),
                        Visible = false,
                        Enabled = false,
                        BuildConfirmation = () => PositionsConfirmations.CloseShort(),
                        Action = () => PositionsActions.CloseAllShort()
                    }
                },
                {   "cancel_selectedButton", new HotButtonDescription
                    {
                        ID = "cancel_selectedButton",
                        Text = loc.key(LocalizationKeys.CANCEL_SELECTED),
                        ToolTip = loc.key(LocalizationKeys.CANCEL_SELECTED_BUTTON_TOOLTIP),
                        Visible = false,
                        Enabled = false,
                        BuildConfirmation = () => PositionsConfirmations.CancelSelected(),
                        Action = () => PositionsActions.CancelSelected(tableRef)
                    }
                },
                {   "reverse_selectedButton", new HotButtonDescription
                    {
                        ID = "reverse_selectedButton",
                        Text = loc.key(LocalizationKeys.REVERSE_SELECTED),
                        ToolTip = loc.key(LocalizationKeys.REVERSE_SELECTED_BUTTON_TOOLTIP),
                        Visible = true,
                        Enabled = false,
                        BuildConfirmation = () => PositionsConfirmations.GetReverseInfoText(tableRef),
                        Action = () => PositionsActions.ReverseSelected(tableRef.GetSelectedPositions())
                    }
                },
                {   "close_selectedButton", new HotButtonDescription
                    {
                        ID = "close_selectedButton",
                        Text = loc.key(LocalizationKeys.CLOSE_SELECTED),
                        ToolTip = loc.key(LocalizationKeys.CLOSE_SELECTED_BUTTON_TOOLTIP),
                        Visible = false,
                        Enabled = false,
                        BuildConfirmation = () => PositionsConfirmations.CloseSelected(),
                        Action = () => PositionsActions.CloseSelected(tableRef)
                    }
                }
            };
        }

        /// <summary>
        /// Recomputes all button states from current data; it calls the base implementation first,
        /// so that runs even when trading is not allowed.
        /// </summary>
        public override void UpdateHotButtons()
        {
            base.UpdateHotButtons();

            // When trading is not allowed, every button is disabled and the method returns early,
            // leaving the Info values as they were.
            if (Core.Instance.TradingStatus != TradingStatus.Allowed)
            {
                changeHotButtonsVisibility(false);
                return;
            }

            var positions = Core.Instance.Positions;
            var selectedPositions = tableRef.GetSelectedPositions();

            // These are lifted comparisons: a null NetPnL or GrossPnL compares as false, so a
            // position counts as losing only if a present value is below zero. For example, NetPnL
            // -5 with GrossPnL null counts, while both null does not. A position with net -2 and
            // gross +3 counts as both losing and profitable.
            bool anyPosCloseEnabled = positions.Any(position => position.NetPnL?.Value < 0 || position.GrossPnL?.Value < 0);
            bool anyPosCancelEnabled = positions.Any(position => position.NetPnL?.Value > 0 || position.GrossPnL?.Value > 0);
            // Short means Side.Sell and long means Side.Buy; with no positions both flags are
            // false.
            bool anyShortPosEnabled = positions.Any(position => position.Side == Side.Sell);
            bool anyLongPosEnabled = positions.Any(position => position.Side == Side.Buy);
            bool closeAllEnabled = positions.Any();
            // Cancel all is also enabled when there are orders but no positions, unlike close all.
            bool cancelAllEnabled = positions.Any() || Core.Instance.Orders.Any();
            // All three selected-position buttons share one rule: at least one selected row is a
            // Position, so a selection made up only of non-Position rows leaves them disabled.
            bool canCloseSelected = selectedPositions.Count > 0;
            bool canCancelSelected = selectedPositions.Count > 0;
            bool canReverseSelected = selectedPositions.Count > 0;
            // Delegates the net PnL decision to PositionsActions, which reads the same table.
            bool canShowNetPnl = PositionsActions.ShowNetPnLEnabled(tableRef);

            // Info is written only while something is selected, and only from the first Position
            // in the selection; with no selection the previous Info stays.
            if (selectedPositions.Count > 0)
            {
                var firstSelectedPosition = selectedPositions.First();
                if (canCancelSelected)
                    hotButtons[HotButtonNamesConst.CancelSelected].Info = firstSelectedPosition.Symbol.Name;

                if (canCloseSelected)
                    hotButtons[HotButtonNamesConst.CloseSelected].Info = firstSelectedPosition.Symbol.Name;
            }

            // Each flag computed above is written to the button under a HotButtonNamesConst key;
            // which dictionary entry each constant reaches depends on that constant's value.
            hotButtons[HotButtonNamesConst.CloseAll].Enabled = closeAllEnabled;
            hotButtons[HotButtonNamesConst.CancelAll].Enabled = cancelAllEnabled;
            hotButtons[HotButtonNamesConst.CancelLosing].Enabled = anyPosCloseEnabled;
            hotButtons[HotButtonNamesConst.CancelProfitable].Enabled = anyPosCancelEnabled;
            hotButtons[HotButtonNamesConst.CancelLong].Enabled = anyLongPosEnabled;
            hotButtons[HotButtonNamesConst.CancelShort].Enabled = anyShortPosEnabled;
            hotButtons[HotButtonNamesConst.CloseSelected].Enabled = canCloseSelected;
            hotButtons[HotButtonNamesConst.CancelSelected].Enabled = canCancelSelected;
            hotButtons[HotButtonNamesConst.ReverseSelected].Enabled = canReverseSelected;
            hotButtons[HotButtonNamesConst.ShowNetPnl].Enabled = canShowNetPnl;
        }

        /// <summary>
        /// Writes the given value to Enabled on every button and leaves Visible untouched; the only
        /// call passes false.
        /// </summary>
        private void changeHotButtonsVisibility(bool visibility)
        {
            foreach (var button in HotButtons)
                button.Value.Enabled = visibility;
        }
    }
}
