// The positions hot buttons' ids, the keys under which PositionsHotButtonsDescription holds them (the close-losing,
// close-profitable, close-long and close-short buttons go by Cancel* names).
namespace OrdersPanel.Common
{
    internal static class HotButtonNamesConst
    {
        public const string ShowNetPnl = "show_net_pnlButton";
        public const string CloseAll = "closeAll_button";
        public const string CancelAll = "cancelAll_button";
        public const string CancelLosing = "close_all_losingButton";
        public const string CancelProfitable = "close_all_profitableButton";
        public const string CancelLong = "close_all_longButton";
        public const string CancelShort = "close_all_shortButton";
        public const string CancelSelected = "cancel_selectedButton";
        public const string ReverseSelected = "reverse_selectedButton";
        public const string CloseSelected = "close_selectedButton";
    }
}
