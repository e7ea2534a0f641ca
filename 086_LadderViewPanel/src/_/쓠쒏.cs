// The panel commands that the ladder's trading hotkeys (ScalperHotkey) call: the obfuscated interface that
// LadderViewPanel implements (its trading commands in LadderViewPanel.Trading.cs), with the readable members that the
// panel implements by name.
namespace 쓠
{
    internal interface 쓠쒏
    {
        string PluginShortName { get; }

        void ToggleKeyboardTrading();

        void ToggleTradingToolbar();

        /// <summary>Sell market.</summary>
        void 쒵();
        /// <summary>Sell at the bid.</summary>
        void 쓢();
        /// <summary>Sell at the ask.</summary>
        void 쓀();
        /// <summary>Buy market.</summary>
        void 쓴();
        /// <summary>Buy at the bid.</summary>
        void 쒇();
        /// <summary>Buy at the ask.</summary>
        void 쑻();
        /// <summary>Cancel all orders.</summary>
        void 쒁();
        /// <summary>Cancel the buy orders.</summary>
        void 쓏();
        /// <summary>Cancel the closest buy order.</summary>
        void 쒹();
        /// <summary>Cancel the furthest buy order.</summary>
        void 쒜();
        /// <summary>Cancel the sell orders.</summary>
        void 쒌();
        /// <summary>Cancel the closest sell order.</summary>
        void 쒿();
        /// <summary>Cancel the furthest sell order.</summary>
        void 쓮();
        /// <summary>Close all positions.</summary>
        void 쓺();
        /// <summary>Flatten: cancel the orders and close the positions.</summary>
        void 쓠();
        /// <summary>Reverse the position.</summary>
        void 쒤();
        /// <summary>Break-even.</summary>
        void 쓖();
        /// <summary>Adjust SL/TP.</summary>
        void 쓯();
        /// <summary>Reverse the position and cancel the orders.</summary>
        void 쑾();
        /// <summary>Cancel the limit orders.</summary>
        void 쒉();
        /// <summary>Cancel the stop orders.</summary>
        void 쒊();
        /// <summary>Order size to match the position size.</summary>
        void 쓎();
    }
}
