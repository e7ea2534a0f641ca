// The panel commands that the ladder's trading hotkeys (ScalperHotkey) call: the obfuscated interface that
// LadderViewPanel implements (its trading commands in LadderViewPanel.Trading.cs), with the readable members that the
// panel implements by name.
namespace LadderViewPanelPlugins
{
    internal interface IScalperTradingCommands
    {
        string PluginShortName { get; }

        void ToggleKeyboardTrading();

        void ToggleTradingToolbar();

        /// <summary>Sell market.</summary>
        void SellMarket();
        /// <summary>Sell at the bid.</summary>
        void SellAtBid();
        /// <summary>Sell at the ask.</summary>
        void SellAtAsk();
        /// <summary>Buy market.</summary>
        void BuyMarket();
        /// <summary>Buy at the bid.</summary>
        void BuyAtBid();
        /// <summary>Buy at the ask.</summary>
        void BuyAtAsk();
        /// <summary>Cancel all orders.</summary>
        void CancelAllOrders();
        /// <summary>Cancel the buy orders.</summary>
        void CancelBuyOrders();
        /// <summary>Cancel the closest buy order.</summary>
        void CancelClosestBuyOrder();
        /// <summary>Cancel the furthest buy order.</summary>
        void CancelFurthestBuyOrder();
        /// <summary>Cancel the sell orders.</summary>
        void CancelSellOrders();
        /// <summary>Cancel the closest sell order.</summary>
        void CancelClosestSellOrder();
        /// <summary>Cancel the furthest sell order.</summary>
        void CancelFurthestSellOrder();
        /// <summary>Close all positions.</summary>
        void CloseAllPositions();
        /// <summary>Flatten: cancel the orders and close the positions.</summary>
        void Flatten();
        /// <summary>Reverse the position.</summary>
        void ReversePosition();
        /// <summary>Break-even.</summary>
        void Breakeven();
        /// <summary>Adjust SL/TP.</summary>
        void AdjustSlTp();
        /// <summary>Reverse the position and cancel the orders.</summary>
        void ReverseAndCancelOrders();
        /// <summary>Cancel the limit orders.</summary>
        void CancelLimitOrders();
        /// <summary>Cancel the stop orders.</summary>
        void CancelStopOrders();
        /// <summary>Order size to match the position size.</summary>
        void MatchOrderSizeToPosition();
    }
}
