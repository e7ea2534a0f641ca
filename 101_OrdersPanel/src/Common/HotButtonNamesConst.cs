// The positions hot buttons' ids (the keys of their descriptions): each gives its own name.
namespace OrdersPanel.Common
{
    internal static class HotButtonNamesConst
    {
        public const string CancelAll = nameof(CancelAll);
        public const string CancelLong = nameof(CancelLong);
        public const string CancelLosing = nameof(CancelLosing);
        public const string CancelProfitable = nameof(CancelProfitable);
        public const string CancelSelected = nameof(CancelSelected);
        public const string CancelShort = nameof(CancelShort);
        public const string CloseAll = nameof(CloseAll);
        public const string CloseSelected = nameof(CloseSelected);
        public const string ReverseSelected = nameof(ReverseSelected);
        public const string ShowNetPnl = nameof(ShowNetPnl);
    }
}
