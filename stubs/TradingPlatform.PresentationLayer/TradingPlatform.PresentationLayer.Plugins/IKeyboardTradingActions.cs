// Stand-in for the trading platform's API: the keyboard-trading keys that the platform hands to a trading panel
// (its key bindings' settings name them), each a method of the panel.
namespace TradingPlatform.PresentationLayer.Plugins
{
    public interface IKeyboardTradingActions
    {
        void LOnRightArrowKeyDown();
        void LOnRightArrowKeyDown_ControlKeyDown();
        void LOnLeftArrowKeyDown();
        void LOnLeftArrowKeyDown_ControlKeyDown();
        void LOnClosePositionKeyDown();
        void LPredefinedQtyButton1KeyDown();
        void LPredefinedQtyButton2KeyDown();
        void LPredefinedQtyButton3KeyDown();
        void LPredefinedQtyButton4KeyDown();
        void LPredefinedQtyButton5KeyDown();
        void LPredefinedQtyButton6KeyDown();
        void LPredefinedQtyButton7KeyDown();
        void LPredefinedQtyButton8KeyDown();
        void LPredefinedQtyButton9KeyDown();
        void LPredefinedQtyButton10KeyDown();
        void LOnUpArrowKeyDown();
        void LOnQuantityDecrementKeyDown();
        void LOnSendOrderKeyDown();
        void LOnPlus_KeyDown();
        void LOnMinus_KeyDown();
        void LOnSellKeyDown();
        void LOnBuyKeyDown();
    }
}
